using UnityEngine;

/// <summary>
/// All possible interactions between the player and traps
/// If you will create more traps please take a look at the maximum
/// vertical and horizontal amount of game objects on screen at a time
/// </summary>
public class Projectile : MonoBehaviour
{
	public float moveSpeed;                                  // Objects speed across the world
	public float damage;                                     // Damage value to player when hit
	private Rigidbody2D cachedRigidbody;                     // Used to optimize the call because Projected objects are static

	void Start()
	{
		cachedRigidbody = GetComponent<Rigidbody2D>();
	}

	void Update()
	{
		// If the projected object has a rigidbody it will move through it
		// Otherwise it will move without rigidbody because it is performatic
		if (cachedRigidbody)
		{
			// Velocity is overwritten every frame, so gravity and collisions never change the
			// path. The sign of moveSpeed sets the world X direction.
			cachedRigidbody.velocity = new Vector2(moveSpeed, 0);
		}
		else
		{
			// Space.Self follows the object's rotation, unlike the rigidbody branch, which moves
			// along world X.
			transform.Translate((new Vector2(1f, 0) * moveSpeed * Time.deltaTime), Space.Self);
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Damage the player if it hits him
		if (col.CompareTag("Player"))
		{
			col.SendMessage("TakeDamage", damage);
		}
	}
}
