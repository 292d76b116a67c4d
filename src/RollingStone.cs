using UnityEngine;

/// <summary>
/// Rolling stone: Enables the stone's rigidbody when the player get close to it
/// Position it outside the ground so it won't fall without the player watching it
/// </summary>
public class RollingStone : MonoBehaviour
{
	private Rigidbody2D cachedRigidbody;
	private Transform cachedTransform;
	private Transform cachedPlayerTransform;
	private bool isRolling;
	public float startRollingDistance = 25;

	void Awake()
	{
		cachedRigidbody = GetComponent<Rigidbody2D>();
		cachedTransform = GetComponent<Transform>();
	}

	void Start()
	{
		cachedPlayerTransform = Player.instance.transform;
		// Physics stays off until the player comes within range, so the stone keeps its placed
		// position.
		cachedRigidbody.simulated = false;
	}

	void Update()
	{
		// Enables rigidbody when player is on rolling distance
		// Disables rigidbody when player is not on rolling distance
		if ( Player.instance.health > 0)
		{
			var distance = Vector2.Distance(cachedTransform.position, cachedPlayerTransform.position);

			// The range check is inclusive, 25 units by default.
			if (distance <= startRollingDistance)
			{
				if (!isRolling)
					StartRolling();
			}
			else
			{
				if (isRolling)
					StopRolling();
			}
		}
	}

	private void StartRolling()
	{
		isRolling = true;
		cachedRigidbody.simulated = true;
	}

	private void StopRolling()
	{
		// Only a stone that started rolling is deactivated when the player leaves range.
		// Deactivation stops Update, so it never rolls again.
		gameObject.SetActive(false);
	}
}
