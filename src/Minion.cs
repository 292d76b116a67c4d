/*
 * Melee enemy that enables its attack trigger and plays the attack sound and animation once when
 * the living target enters attackFov, and disables the trigger otherwise.
 */
using UnityEngine;

public class Minion : Enemy
{
    /// <summary>
    /// Stays true from the first in-range frame until the target leaves range or either side dies,
    /// so the attack does not restart every frame.
    /// </summary>
    public bool isAttacking;

    private void Update()
    {
        if (health > 0 && playerScript.health > 0)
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
