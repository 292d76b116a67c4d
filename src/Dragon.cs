/*
 * Player-controlled flyer that moves horizontally at moveSpeed while input steers it up or down.
 * Each Update runs OnRun to turn input into goUp and goDown flags, then sets the Rigidbody
 * velocity from the fly speed chosen in the previous frame. LateUpdate turns those flags into a
 * vertical speed and tilt, unless contact with a limiter-tagged collider blocks that direction.
 * Fire and special attacks toggle effects and end through timed Invoke calls, and death hands off
 * to MatchController to reset the stage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Dragon : Character
{
    //Fire
    public ParticleSystem fireParticles;
    public float spitFireDuration = 0.5f;
    public AudioClip specialSFX;

    //Special Attack
    public GameObject lightningBoltsControllerGO;
    public GameObject specialFx;
    public ParticleSystem electricityParticles;
	public AudioClip specialActivationSFX;
	public AudioClip specialDeactivationSFX;
	public float specialDuration;
    public bool specialIsActive = false;

    //Death
    public AudioClip deathSFX;
    public Transform deathGFX;
    public GameObject deathMarkerGO;

    //Utils
	public bool isDragonDistortio = false;
	private Animator animator;

    /// <summary>
    /// Overwritten by each Dragon's Awake, so the last one awakened is the one referenced.
    /// </summary>
    public static Dragon instance;
    private Renderer cachedRenderer;
    public bool isDead = false;

    private Action actionMethod;

    private float currentFlySpeed;
    public float flySpeed = 0;
    public float rotateSpeed = 10;
    private bool goUp;
    private bool goDown;
    private bool upLimited;
    private bool downLimited;
    
    #region Basic Methods

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        actionMethod = OnRun;
        animator = GetComponent<Animator>();
        cachedRenderer = GetComponent<Renderer>();
    }

    void Update()
    {
        actionMethod();
        // Replaces the velocity every frame, so vertical motion follows currentFlySpeed rather
        // than accumulated physics forces.
        cachedRigidbody.velocity = new Vector2(moveSpeed, currentFlySpeed); 
    }

    void LateUpdate()
    {
        if (isDead)
            return;
        
        // Both flags set, or neither, means level flight: speed 0 and the tilt easing back to 0
        // degrees.
        if (goUp && !goDown)
        {
            // While touching the upper limiter, neither speed nor tilt changes, so currentFlySpeed
            // keeps its last value.
            if (!upLimited)
            {
                currentFlySpeed = flySpeed;
                // Lerp with t = rotateSpeed * deltaTime eases toward a 10-degree nose-up tilt; at
                // rotateSpeed 10 and 60 fps, t is about 0.17 per frame.
                cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.Euler(0f, 0f, 10f), rotateSpeed * Time.deltaTime);
            }
        }
        else if (goDown && !goUp)
        {
            if (!downLimited)
            {
                currentFlySpeed = -flySpeed;
                cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.Euler(0f, 0f, -10f), rotateSpeed * Time.deltaTime);
            }
        }
        else
        {
            currentFlySpeed = 0;
            cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.Euler(0f, 0f, 0f), rotateSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Limiter flags are set on contact and cleared in OnCollisionExit2D, so they track whether
    /// each limiter is currently touched.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.transform.CompareTag("DragonUpLimiter"))
        {
            upLimited = true;
        }
        else if (col.transform.CompareTag("DragonDownLimiter"))
        {
            downLimited = true;
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.transform.CompareTag("DragonUpLimiter"))
        {
            upLimited = false;
        }
        else if (col.transform.CompareTag("DragonDownLimiter"))
        {
            downLimited = false;
        }
    }

    #endregion

    /// <summary>
    /// The distortion variant uses the narrower down band so the right edge is left to
    /// inputSpecial, and it is the only path that calls StartSpecial.
    /// </summary>
    private void OnRun() 
	{
        if (isDragonDistortio)
        {
            goUp = inputDragonUp() ? true : false;
            goDown = inputDragonDistortioDown() ? true : false;

            if (inputSpecial())
            {
                StartSpecial();
            }
        }
        else
        {
            goUp = inputDragonUp() ? true : false;
            goDown = inputDragonDown() ? true : false;
        }
		
    }

    /// <summary>
    /// Enables the trigger and fire for spitFireDuration seconds. Calling it again before then
    /// queues another StopSpittingFire, and the earlier one still ends the fire first.
    /// </summary>
    public void SpitFire()
	{
		attackTrigger.enabled = true;
		fireParticles.enableEmission = true;

		AudioManager.instance.PlayOneShot (specialSFX);

        Invoke("StopSpittingFire", spitFireDuration);
		animator.Play ("Attack");
	}

	public void StopSpittingFire()
	{	
		attackTrigger.enabled = false;
		fireParticles.enableEmission = false;
	}

	private void StartSpecial()
	{
		// Needs energyBar.isDone and no special in progress; it spends 100 energy, and StopSpecial
		// undoes each change after specialDuration seconds.
		if (MatchController.instance.energyBar.isDone && !specialIsActive)
		{
            specialIsActive = true;
            lightningBoltsControllerGO.SetActive(true);
            electricityParticles.enableEmission = true;
            specialFx.SetActive(true);
            AudioManager.instance.PlayOneShot(specialActivationSFX);
            Invoke("StopSpecial", specialDuration);
            MatchController.instance.energyBar.DecrementValue(100f);
		}
	}

	private void StopSpecial()
	{
        specialIsActive = false;
        lightningBoltsControllerGO.SetActive(false);
        electricityParticles.enableEmission = false;
        specialFx.SetActive(false);
        AudioManager.instance.PlayOneShot(specialDeactivationSFX);
	}

	/// <summary>
	/// Spawns the death effect and a marker 2 units ahead under DeathMarkersController. It then
	/// disables physics and rendering, counts the death, and cancels pending Invokes before asking
	/// MatchController to reset from this position.
	/// </summary>
	public override void StartDeathEvents()
	{
        Instantiate(deathGFX, cachedTransform.position, deathGFX.rotation);

        GameObject deathMarker = Instantiate(deathMarkerGO, new Vector2(cachedTransform.position.x + 2f, cachedTransform.position.y), cachedTransform.rotation);
        deathMarker.transform.SetParent(DeathMarkersController.instance.transform);

        cachedRigidbody.simulated = false;
        GameManager.instance.playerDeathsCount++;
        AudioManager.instance.PlayOneShot(deathSFX);
        isDead = true;
        cachedRenderer.enabled = false;
        // Drops any pending StopSpittingFire or StopSpecial call, which is why the fire is stopped
        // directly on the next line.
        CancelInvoke();
        StopSpittingFire();
        MatchController.instance.ResetStage(cachedTransform.position);
    }


}
