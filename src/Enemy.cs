/*
 * Base for hostile characters. Awake caches the Animator. Start takes the target from Player, or
 * from Dragon if no Player instance exists. TakeDamage plays a hit sound before the base damage
 * logic. StartDeathEvents spawns the death effect (or logs an error when none is assigned), awards
 * points and energy, counts the kill and destroys the object.
 */
using UnityEngine;

public class Enemy : Character
{
    public Transform deathGFX;
    public AudioClip attackSFX, hitSFX;
    protected Transform playerTransform;
    protected Character playerScript;
    protected Animator animator;

    /// <summary>
    /// Distance, in world units, within which the subclasses begin their attack on the target.
    /// </summary>
    public float attackFov = 3f;

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
    }

    protected virtual void Start()
    {
        if (Player.instance)
        {
            playerScript = Player.instance;
            playerTransform = Player.instance.transform;
        }
        else if (Dragon.instance)
        {
            playerScript = Dragon.instance;
            playerTransform = Dragon.instance.transform;
        }
    }

    public override void TakeDamage(int value)
    {
        AudioManager.instance.PlayOneShot(hitSFX);
        base.TakeDamage(value);
    }

    public override void StartDeathEvents()
    {
        if(deathGFX) Instantiate(deathGFX, cachedTransform.position, deathGFX.rotation);
        else Debug.LogError("Não foi atachado um GFX de morte para objeto " + gameObject.name);

        CounterController.Instance.PumpPointsText(3);
        MatchController.instance.energyBar.IncrementValue(6);
        MatchController.instance.enemiesKillCount++;
        Destroy(gameObject);
    }
}
