/*
 * Base for combat characters: holds move speed, health and damage, finds the child AttackTrigger
 * collider and starts it disabled, and calls StartDeathEvents when damage first drops health to
 * zero. Its input methods check a named Input button first, then scan every touch against regions
 * of the screen's lower half. Each returns false while MatchController reports the match over, and
 * jump, attack and special also depend on Player's tutorial flags.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class Character : Entity
{
    //STATUS
    public float moveSpeed;
    public float health = 100f;
    public float damage = 100f;

    /// <summary>
    /// Collider on the child that carries AttackTrigger; AttackTrigger only reacts to overlaps
    /// while this collider is enabled.
    /// </summary>
    protected Collider2D attackTrigger;

    //Mobile buttons variables
    [HideInInspector]
    public bool touchJumpButton;
    [HideInInspector]
    public bool touchAttackButton;
    [HideInInspector]
    public bool touchSpecialButton;
    [HideInInspector]
    public bool touchDragonUpButton;
    [HideInInspector]
    public bool touchDragonDownButton;

    #region Basic Methods

    protected override void Awake()
    {
        base.Awake();
        // Requires this object or a child to have AttackTrigger, with a Collider2D on that same
        // object.
        attackTrigger = GetComponentInChildren<AttackTrigger>().GetComponent<Collider2D>();
        attackTrigger.enabled = false;
    }

    #endregion

    /// <summary>
    /// The int value is subtracted from float health. Example: 100 hit by 40 three times goes 60,
    /// 20, -20, and StartDeathEvents runs once, on the third hit; later hits are ignored because
    /// health is no longer above zero.
    /// </summary>
    public override void TakeDamage(int value)
    {
        if (health > 0)
        {
            health -= value;

            if (health <= 0)
            {
                StartDeathEvents();
            }
        }
    }



    #region Input and Touch Screen functions

    /// <summary>
    /// True while Jump is held, or while any touch that is down (began, moved or stationary) lies
    /// in the bottom-left quarter. Unlike inputJump, this reports held input, not only the frame of
    /// the press.
    /// </summary>
    public bool inputDragonUp()
    {
        if (MatchController.instance.matchOver)
            return false;

        if (Input.GetButton("Jump"))
        {
            return true;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch[] myTouches = Input.touches;
                    if (myTouches[i].phase == TouchPhase.Began || myTouches[i].phase == TouchPhase.Moved || myTouches[i].phase == TouchPhase.Stationary)
                    {
                        // Example on a 1920x1080 screen: a touch at (400, 300) passes, since 400 <
                        // 960 and 300 < 540; screen coordinates start at the bottom-left corner.
                        if (myTouches[i].position.x < Screen.width / 2)
                        {
                            if (myTouches[i].position.y < Screen.height / 2)
                            {
                                //dragon up here
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of inputDragonUp: the bottom-right quarter, or the Attack button held.
    /// </summary>
    public bool inputDragonDown()
    {
        if (MatchController.instance.matchOver)
            return false;

        if (Input.GetButton("Attack"))
        {
            return true;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch[] myTouches = Input.touches;
                    if (myTouches[i].phase == TouchPhase.Began || myTouches[i].phase == TouchPhase.Moved || myTouches[i].phase == TouchPhase.Stationary)
                    {
                        if (myTouches[i].position.x > Screen.width / 2)
                        {
                            if (myTouches[i].position.y < Screen.height / 2)
                            {
                                return true;
                            }
                        }

                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Like inputDragonDown, but the touch band stops short of the right edge, leaving the strip at
    /// width/1.15 and beyond to inputSpecial.
    /// </summary>
    public bool inputDragonDistortioDown()
    {
        if (MatchController.instance.matchOver)
            return false;

        if (Input.GetButton("Attack"))
        {
            return true;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch[] myTouches = Input.touches;
                    if (myTouches[i].phase == TouchPhase.Began || myTouches[i].phase == TouchPhase.Moved || myTouches[i].phase == TouchPhase.Stationary)
                    {
                        if (myTouches[i].position.x > Screen.width / 2)
                        {
                            // Example at width 1920: 1920 / 1.15 ≈ 1669.6, so touches with x above
                            // 960 and below about 1669.6 count here.
                            if (myTouches[i].position.x < Screen.width / 1.15f)
                            {
                                if (myTouches[i].position.y < Screen.height / 2)
                                {
                                    return true;
                                }
                            }
                        }

                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// One-frame check: Attack pressed this frame, or a touch that began this frame in the same
    /// band as inputDragonDistortioDown. It stays false until tutorialAttackLearned is set.
    /// </summary>
    public bool inputAttack()
    {
        if (MatchController.instance.matchOver)
            return false;

        if (!Player.instance.tutorialAttackLearned)
            return false;

        if (Input.GetButtonDown("Attack"))
        {
            return true;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch[] myTouches = Input.touches;
                    if (myTouches[i].phase == TouchPhase.Began)
                    {
                        if (myTouches[i].position.x > Screen.width / 2)
                        {
                            if (myTouches[i].position.x < Screen.width / 1.15f)
                            {
                                if (myTouches[i].position.y < Screen.height / 2)
                                {
                                    //Attack call here
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }


    public bool inputSpecial()
    {
        if (MatchController.instance.matchOver)
            return false;

        // Unlike inputAttack and inputJump, a missing Player does not block the special; only a
        // present Player without tutorialSpecialLearned does.
        if (Player.instance)
        {
            if (!Player.instance.tutorialSpecialLearned)
                return false;
        }

        if (Input.GetButtonDown("Special"))
        {
            return true;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch[] myTouches = Input.touches;
                    if (myTouches[i].phase == TouchPhase.Began)
                    {
                        // Uses >= so the boundary x = Screen.width / 1.15 belongs to the special
                        // region and not to the attack band.
                        if (myTouches[i].position.x >= Screen.width / 1.15f)
                        {
                            if (myTouches[i].position.y < Screen.height / 2)
                            {
                                //Special call here

                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Press-only form of the up region: Jump pressed this frame, or a touch beginning in the
    /// bottom-left quarter, once the jump tutorial is learned.
    /// </summary>
    public bool inputJump()
    {
        if (MatchController.instance.matchOver)
            return false;

        if (!Player.instance.tutorialJumpLearned)
            return false;

        if (Input.GetButtonDown("Jump"))
        {
            return true;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch[] myTouches = Input.touches;
                    if (myTouches[i].phase == TouchPhase.Began)
                    {
                        if (myTouches[i].position.x < Screen.width / 2)
                        {
                            if (myTouches[i].position.y < Screen.height / 2)
                            {
                                //Jump call here
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    #endregion
}
