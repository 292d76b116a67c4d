using UnityEngine;

/// <summary>
/// Base for everything that can be hit: it caches its own transform, rigidbody and box collider,
/// and a hit ends in its death events.
/// </summary>
public abstract class Entity : MonoBehaviour
{
    protected Transform cachedTransform;
    protected Rigidbody2D cachedRigidbody;
    protected BoxCollider2D cachedBoxCollider;

    protected virtual void Awake()
    {
        cachedTransform = transform;
        cachedRigidbody = GetComponent<Rigidbody2D>();
        cachedBoxCollider = GetComponent<BoxCollider2D>();
    }

    public virtual void TakeDamage(int value)
    {
        StartDeathEvents();
    }

    public abstract void StartDeathEvents();
}
