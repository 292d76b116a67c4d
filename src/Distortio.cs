/*
 * A boss enemy that reacts to tagged trigger zones by playing an attack animation and sound, then
 * schedules a projectile with Invoke after a delay. Up and down attacks reuse a fixed pool of
 * inactive projectiles built in Start, while the middle attack creates a new big projectile and
 * sets the match as over. Taking damage cancels pending projectile spawns and lowers the life bar
 * before deferring to the base implementation. Death schedules a sound and the match finish with
 * timed invokes, and other scripts reach the boss through the static instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Distortio : Enemy
{
    /// <summary>
    /// Assigned in Awake; if several exist, it holds whichever ran Awake last.
    /// </summary>
    public static Distortio instance;

    public AudioClip deathSFX;
    public AudioClip leftHandSFX;
    public AudioClip rightHandSFX;
    public AudioClip bothHandsSFX;

    public DistortioLifeBarController lifeBarController;

    public GameObject projectileGO;
    public GameObject projectileBigGO;

    public Transform projectileSpawnPointUP;
    public Transform projectileSpawnPointDOWN;
    public Transform projectileSpawnPointMIDDLE;

    public float timeToSpawnProjectile;
    public float timeToSpawnProjectileBig;

    /// <summary>
    /// Filled once in Start and never grows, so at most numberOfProjectilesPooled small projectiles
    /// can be active at the same time.
    /// </summary>
    private List<GameObject> projectiles; //object pool for the projectiles
    /// <summary>
    /// With zero, the pool stays empty and up and down attacks fire nothing.
    /// </summary>
    public int numberOfProjectilesPooled = 10;

    protected override void Awake()
    {
        base.Awake();

        instance = this;
    }

    protected override void Start()
    {
        base.Start();

        projectiles = new List<GameObject>();
        //creates an object pool for projectiles
        for (var i = 0; i < numberOfProjectilesPooled; i++)
        {
            GameObject tmp = Instantiate(projectileGO);
            tmp.SetActive(false);
            projectiles.Add(tmp);
        }
    } //Start

    private void OnTriggerEnter2D(Collider2D col)
    {
        //checks if distortio is alive
        if (health <= 0)
        {
            return;
        }

        //checks if dragon is alive
        if (Dragon.instance.health <= 0)
        {
            // CancelInvoke with no arguments drops every pending invoke on this behaviour, so
            // projectiles already scheduled never appear.
            CancelInvoke();
            animator.CrossFade("Idle", 0.5f);
            return;
        }

        //checks if distortio is taking damage
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("TakeDamage"))
        {
            return;
        }

        if (col.CompareTag("DistortioUpAttack"))
        {
            animator.Play("AttackUp");
            AudioManager.instance.PlayOneShot(rightHandSFX);
            Invoke("CreateUpProjectile", timeToSpawnProjectile);
        }
        else if (col.CompareTag("DistortioDownAttack"))
        {
            animator.Play("AttackDown");
            AudioManager.instance.PlayOneShot(leftHandSFX);
            Invoke("CreateDownProjectile", timeToSpawnProjectile);
        }
        else if (col.CompareTag("DistortioMiddleAttack"))
        {
            animator.Play("AttackMiddle");
            AudioManager.instance.PlayOneShot(bothHandsSFX);
            // Uses its own delay, and sets matchOver here just as the death sequence does.
            Invoke("CreateMiddleProjectile", timeToSpawnProjectileBig);
            HudElementsFader.instance.StartFadingElements(0.5f);
            MatchController.instance.ShowCinematicBars();
            MatchController.instance.matchOver = true;
        }
    } //OnTriggerEnter2D

    private void CreateUpProjectile()
    {
        // Code changed to enable object pooling to desired amount of projectiles.
        for (int i = 0; i < projectiles.Count; i++)
        {
            // Takes the first inactive pooled object; with the default 10 all in flight, the
            // eleventh attack finds none and fires nothing.
            if (!projectiles[i].activeInHierarchy)
            {
                projectiles[i].transform.position = projectileSpawnPointUP.position;
                projectiles[i].transform.rotation = projectileSpawnPointUP.rotation;
                projectiles[i].SetActive(true);
                break;
            }
        }
    } //CreateUpProjectile

    private void CreateDownProjectile()
    {
        // Code changed to enable object pooling to desired amount of projectiles.
        for (int i = 0; i < projectiles.Count; i++)
        {
            if (!projectiles[i].activeInHierarchy)
            {
                projectiles[i].transform.position = projectileSpawnPointDOWN.position;
                projectiles[i].transform.rotation = projectileSpawnPointDOWN.rotation;
                projectiles[i].SetActive(true);
                break;
            }
        }
    } //CreateDownProjectile

    private void CreateMiddleProjectile()
    {
        // Not pooled: each middle attack instantiates a new object.
        Instantiate(projectileBigGO, projectileSpawnPointMIDDLE.position, projectileSpawnPointMIDDLE.rotation);
    } //CreateMiddleProjectile

    /// 
    /// External methods to use in other scripts - START
    /// 
    public override void TakeDamage(int value)
    {
        animator.Play("TakeDamage");

        // Cancelled by name, so a hit that lands before the spawn delay elapses stops the pending
        // projectile.
        CancelInvoke("CreateUpProjectile");
        CancelInvoke("CreateDownProjectile");
        CancelInvoke("CreateMiddleProjectile");

        AudioManager.instance.StopPlayOneShot();

        lifeBarController.lifeBar.DecrementValue(value);

        base.TakeDamage(value);
    } //TakeDamage

    public override void StartDeathEvents()
    {
        animator.Play("Death");
        HudElementsFader.instance.StartFadingElements(0.5f);
        MatchController.instance.ShowCinematicBars();
        MatchController.instance.matchOver = true;

        // The sound plays at 3.5 s and the finish at 4.5 s, one second apart.
        Invoke("PlayDeathSFX", 3.5f);
        Invoke("InvokeFinishMatch", 4.5f);
    }//DeathEvents

    private void PlayDeathSFX()
    {
        AudioManager.instance.PlayOneShot(deathSFX);
    } //DeathSFX

    private void InvokeFinishMatch()
    {
        // Moves the finish object to the dragon's current position before finishing the match.
        MatchController.instance.finishObject.transform.position = Dragon.instance.transform.position;
        MatchController.instance.FinishMatch();
    } //InvokeFinishMatch

    /// 
    /// External methods to use in other scripts - END
    ///
}
