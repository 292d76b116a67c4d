using UnityEngine;

/// <summary>
/// Runner hero: it runs right at moveSpeed once the match starts, jumps and double-jumps, attacks,
/// uses the special on a full energy bar, bounces on trampolines and rides zip lines.
/// </summary>
public class Player : Character
{
    //Tutorial
    public bool tutorialAttackLearned;
    public bool tutorialJumpLearned;
    public bool tutorialDoubleJumpLearned;
    public bool tutorialSpecialLearned;

    //Actions
    public float jumpForce = 15f;
    public float attackDuration = 0.3f;
    public float specialDuration = 2f;

    //Death
    public AudioClip deathSFX;
    public Transform deathGFX;
    public GameObject deathMarkerGO;

    //Utils
    public static Player instance;
    private Animator animator;
    private Renderer cachedRenderer;

    private bool isGrounded = true;
    private bool hasDoubleJumped;
    private bool isSliding;
    private Vector3 slide;

    #region Basic Methods

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        animator = GetComponent<Animator>();
        cachedRenderer = GetComponent<Renderer>();
    }

    void Update()
    {
        if (health <= 0)
            return;

        if (!MatchController.instance.matchStarted)
        {
            animator.Play(PlayerAnimatorParameterMap.IDLE);
            return;
        }

        // On a zip line the player is carried along it, neither running nor steered.
        if (isSliding)
        {
            cachedRigidbody.velocity = Quaternion.Euler(0f, 0f, slide.z) * Vector3.right * slide.x;
            return;
        }

        // Each touch flag is one press, cleared once read.
        if (inputJump() || touchJumpButton)
        {
            Jump();
        }
        if (inputAttack() || touchAttackButton)
        {
            Attack();
        }
        if (inputSpecial() || touchSpecialButton)
        {
            StartSpecial();
        }
        touchJumpButton = touchAttackButton = touchSpecialButton = false;

        cachedRigidbody.velocity = new Vector2(moveSpeed, cachedRigidbody.velocity.y);

        if (isGrounded)
        {
            if (!attackTrigger.enabled)
                animator.Play(PlayerAnimatorParameterMap.RUN);
        }
        else if (cachedRigidbody.velocity.y < 0)
        {
            animator.Play(PlayerAnimatorParameterMap.FALLING);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.CompareTag("Ground"))
        {
            isGrounded = true;
            hasDoubleJumped = false;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // The finish line ends the match once.
        if (col.CompareTag("Finish") && !MatchController.instance.matchOver)
        {
            MatchController.instance.FinishMatch();
        }
    }

    #endregion

    private void Jump()
    {
        if (isGrounded)
        {
            isGrounded = false;
            cachedRigidbody.velocity = new Vector2(moveSpeed, jumpForce);
            animator.Play(PlayerAnimatorParameterMap.JUMP);
        }
        else if (tutorialDoubleJumpLearned && !hasDoubleJumped)
        {
            hasDoubleJumped = true;
            cachedRigidbody.velocity = new Vector2(moveSpeed, jumpForce);
            animator.Play(PlayerAnimatorParameterMap.DOUBLE_JUMP);
        }
    }

    /// <summary>
    /// Enables the damage trigger for attackDuration seconds, then turns it off by Invoke.
    /// </summary>
    private void Attack()
    {
        attackTrigger.enabled = true;
        animator.Play(isGrounded ? PlayerAnimatorParameterMap.ATTACK : PlayerAnimatorParameterMap.AIR_ATTACK);
        Invoke("StopAttack", attackDuration);
    }

    private void StopAttack()
    {
        attackTrigger.enabled = false;
    }

    private void StartSpecial()
    {
        // Runs only when the energy bar is full, then spends 100 energy.
        if (MatchController.instance.energyBar.isDone)
        {
            MatchController.instance.energyBar.DecrementValue(100f);
            attackTrigger.enabled = true;
            animator.Play(PlayerAnimatorParameterMap.SPECIAL);
            CancelInvoke("StopAttack");
            Invoke("StopAttack", specialDuration);
        }
    }

    public void TrampolineJump(float force)
    {
        isGrounded = false;
        cachedRigidbody.velocity = new Vector2(moveSpeed, force);
        animator.Play(PlayerAnimatorParameterMap.JUMP);
    }

    /// <summary>
    /// x is the zip line's speed, y the line's height under the player, z its inclination in
    /// degrees.
    /// </summary>
    public void EnterSlide(Vector3 slide)
    {
        this.slide = slide;
        isSliding = true;
        isGrounded = false;
        cachedTransform.position = new Vector3(cachedTransform.position.x, slide.y, cachedTransform.position.z);
        animator.Play(PlayerAnimatorParameterMap.TYROLEAN);
    }

    public void ExitSlide()
    {
        isSliding = false;
    }

    public override void StartDeathEvents()
    {
        // Effects and the marker are spawned before the renderer is hidden. The marker is left
        // where the player fell, under DeathMarkersController.
        Instantiate(deathGFX, cachedTransform.position, deathGFX.rotation);

        GameObject deathMarker = Instantiate(deathMarkerGO, cachedTransform.position, cachedTransform.rotation);
        deathMarker.transform.SetParent(DeathMarkersController.instance.transform);

        cachedRigidbody.simulated = false;
        GameManager.instance.playerDeathsCount++;
        AudioManager.instance.PlayOneShot(deathSFX);
        cachedRenderer.enabled = false;
        CancelInvoke();
        StopAttack();
        MatchController.instance.ResetStage(cachedTransform.position);
    }
}
