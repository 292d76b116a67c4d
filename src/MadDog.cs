/*
 * Jumping enemy that, on entering attackFov, plays a jump sound and animation once. OnEnterAttack
 * then performs the leap with its own sound, enables the trigger and plays the attack animation.
 * Leaving range, or either side dying, resets the flag and disables the trigger.
 */
using UnityEngine;

public class MadDog : Enemy
{
    public AudioClip attackOnAirSFX;
    bool isAttacking;

    public float jumpForce = 15f;

    void OnEnterAttack()
    {
        AudioManager.instance.PlayOneShot(attackOnAirSFX);
		// Horizontal speed becomes -moveSpeed, and jumpForce is added to the current vertical
		// speed; for example, a vertical speed of 0 with the default 15 gives 15.
		cachedRigidbody.velocity = new Vector2(-moveSpeed, cachedRigidbody.velocity.y + jumpForce);
		attackTrigger.enabled = true;
		animator.Play("MadDogAttack");
	}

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
        if(!isAttacking)
        {
            isAttacking = true;
            AudioManager.instance.PlayOneShot(attackSFX);
            animator.Play("MadDogJump");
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
