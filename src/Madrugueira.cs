/*
 * Ranged enemy that attacks only once, because hasAttacked is never cleared. The first time the
 * living target comes within attackFov, it plays the attack sound and animation, then spawns the
 * projectile timeToSpawnProjectile seconds later.
 */
using UnityEngine;

public class Madrugueira : Enemy
{
	public GameObject projectileGO;
	public Transform projectileSpawnPoint;
    public float timeToSpawnProjectile;
    bool hasAttacked;

    private void Update()
    {
        if (health > 0 && playerScript.health > 0)
		{
			float distance = Vector2.Distance(cachedTransform.position, playerTransform.position);
			if (distance <= attackFov && !hasAttacked)
				StartAttack();
		}
    }

	void StartAttack()
	{
        AudioManager.instance.PlayOneShot(attackSFX);
        animator.Play("Attack");
        hasAttacked = true;

        // Invoke looks the method up by name, so renaming CreateProjectile means changing this
        // string as well.
        Invoke("CreateProjectile", timeToSpawnProjectile);
	}

	void CreateProjectile()
	{
        Instantiate(projectileGO, projectileSpawnPoint.position, projectileSpawnPoint.rotation);
	}

	public override void StartDeathEvents()
	{
		base.StartDeathEvents();
	}
}
