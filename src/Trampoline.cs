/*
 * On a collision with the player, plays the bounce animation and sound, then makes the player jump
 * with this force.
 */
using UnityEngine;

public class Trampoline : MonoBehaviour
{
	public AudioClip trampolineSFX;
	private Animator animator;
	public float force = 25;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}
    
	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			animator.Play("Animation");

			AudioManager.instance.PlayOneShot(trampolineSFX);

			Player.instance.TrampolineJump(force);
		}
	}
}
