/*
 * Once the player enters its trigger, this object starts tweening upward by moveQuantity and
 * repeats as loopType sets.
 */
using UnityEngine;

public class LavaViva : MonoBehaviour 
{
	public LeanTweenType easeType;
	public LeanTweenType loopType;
	public float moveQuantity = 10;
	public float timeMoving = 1;

	void OnTriggerEnter2D(Collider2D col)
	{
		if( col.CompareTag("Player") )
		{
			LeanTween.moveY(this.gameObject, (this.transform.position.y + moveQuantity), timeMoving).setEase(easeType).setLoopType(loopType);
		}
	}
}
