using UnityEngine;

/// <summary>
/// All possible interactions between the player and traps
/// If you wylll create more traps please take a look at the maximum
///  vertical and horizontal amount of game objects on screen at a time
/// </summary>
public class Barrier : Entity
{
	private FadeObjectInOut fadeScript;

	public AudioClip hitSFX;										// Sound when receiving an attack
	public AudioClip explosionSFX;									// Sound to play when it is destroyed
	public float DamageOnHit;                                       // Damage value to player when hitted

	public Rigidbody2D[] rigidbodies;

	public float minHitForceX = 200;								// Minimum X axis magintude applied in an object of the barrier on death
	public float maxHitForceX = 1200;								// Maximum X axis magintude applied in an object of the barrier on death
	public float minHitForceY = 200;								// Minimum Y axis magintude applied in an object of the barrier on death
	public float maxHitForceY = 1200;								// Maximum Y axis magintude applied in an object of the barrier on death

	protected override void Awake()
	{
		base.Awake();
        
		rigidbodies = GetComponentsInChildren<Rigidbody2D>();
        fadeScript = GetComponent<FadeObjectInOut>();
	}
    
	/// <summary>
	/// Any hit destroys the barrier whatever its value, because value is not used.
	/// </summary>
	public override void TakeDamage(int value)
	{
		AudioManager.instance.PlayOneShot(hitSFX);

		StartDeathEvents();
	}
    
	public override void StartDeathEvents()
	{
		AudioManager.instance.PlayOneShot(explosionSFX);

        // Disabling the box collider stops the barrier from blocking as a whole while its pieces
        // fly apart.
        cachedBoxCollider.enabled = false;

		for(int i = 0; i < rigidbodies.Length; i++)
		{
			// Each piece gets an impulse of 200–1200 on each axis. It is applied 0.1–10 units left
			// of the barrier and 1–4 units above it, since int Random.Range excludes 5. Off-centre
			// impulses make the pieces spin.
			rigidbodies[i].AddForceAtPosition  ( new Vector2( Random.Range( minHitForceX, maxHitForceX), Random.Range(minHitForceY, maxHitForceY)), new Vector2(cachedTransform.position.x - Random.Range(0.1f, 10), cachedTransform.position.y + Random.Range(1, 5) ), ForceMode2D.Impulse  );
		}

		fadeScript.FadeOut();
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		// Damage the player if it hits him
		if(col.collider.CompareTag("Player"))
		{
			// Sends a float, so the receiver's TakeDamage must accept a float.
			col.collider.SendMessage("TakeDamage", DamageOnHit);
		}
	}		
}
