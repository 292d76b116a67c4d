/*
 * Ends a slide by sending ExitSlide to any collider tagged Player that enters this trigger.
 */
using UnityEngine;

public class SlideExitCollider : MonoBehaviour {

	private void OnTriggerEnter2D(Collider2D coll){
		if(coll.tag=="Player"){
			coll.SendMessage("ExitSlide");
		}
	}
}
