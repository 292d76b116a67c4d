/*
 * Raises the parent object by moveQuantity when the player enters this trigger, emitting particles
 * and playing a sound during the rise.
 */
using UnityEngine;

public class GroundThatGoesUp : MonoBehaviour {

	public AudioClip groundUpSFX;
	public ParticleSystem particles;
	public LeanTweenType tweenType;
	
	public float moveQuantity = 10;
	public float timeMoving = 1;

	void OnTriggerEnter2D(Collider2D col)
	{
		if( col.CompareTag("Player") )
		{
			LeanTween.moveY( this.transform.parent.gameObject, (this.transform.parent.position.y + moveQuantity), timeMoving).setEase(tweenType);
			particles.enableEmission = true;
			AudioManager.instance.PlayOneShot(groundUpSFX);
			// Example: timeMoving 1 stops emission after about 0.67 s, before the rise ends.
			Invoke("StopParticles", timeMoving / 1.5f);
		}
	}

	void StopParticles()
	{
		particles.enableEmission = false;
	}
}
