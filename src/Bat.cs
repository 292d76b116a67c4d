/*
 * Enemy that drifts left at moveSpeed once the player is within moveFov units, but only while its
 * health is above zero.
 */
using UnityEngine;

public class Bat : Enemy {

    public float moveFov = 20;
    private float dist;

    protected override void Awake()
    {
        base.Awake();
        // Enabled after the base setup, so the bat's contact trigger is active from the start.
        attackTrigger.enabled = true;
    }

    void Update()
    {
        if (health > 0)
        {
            dist = Vector2.Distance(cachedTransform.position, playerTransform.position);

            if (dist <= moveFov)
            {
                StartMoving();
            }
        }
    }

    private void StartMoving()
    {
        cachedTransform.Translate(-Vector2.right * moveSpeed * Time.deltaTime);
    }

    public override void StartDeathEvents()
    {
        base.StartDeathEvents();
    }


}
