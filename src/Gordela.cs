/*
 * Melee enemy that checks every frame, while it and the target are alive, whether the target is
 * within attackFov, attacking if so and otherwise disabling its attack trigger.
 */
using UnityEngine;

public class Gordela : Enemy
{
	bool isAttacking;
    private void Update()
    {
		if(health > 0 && playerScript.health > 0)
		{
			float distance = Vector2.Distance(cachedTransform.position, playerTransform.position);
			if (distance <= attackFov)
				StartAttack();
			else
				StopAttack();
		}
		else
		{
			StopAttack();
		}
    }

	void StartAttack()
	{
		// The flag makes the sound and animation start once per approach instead of every frame.
		if(!isAttacking)
		{
			isAttacking = true;
			AudioManager.instance.PlayOneShot(attackSFX);
			attackTrigger.enabled = true;
			animator.Play("Attack");
		}
	}

	void StopAttack()
	{
		isAttacking = false;
		attackTrigger.enabled = false;
	}

	public override void StartDeathEvents()
	{
		base.StartDeathEvents();
	}
}
