using System.Collections;
using UnityEngine;

public class TutorialTrigger : MonoBehaviour 
{
	/// <summary>
	/// This must match with the TutorialController OpenTutorialPanel method cases
	/// </summary>
	public int partID = 0;					// The part it will trigger on tutorial's OpenTutorial method

	/// <summary>
	/// Unity allows this callback to be a coroutine. The skip flag is read after the wait, and the
	/// default partID 0 hits the error case.
	/// </summary>
	private IEnumerator OnTriggerEnter2D(Collider2D col)
	{
		yield return new WaitForEndOfFrame(); // we need to wait 1 frame because tutorial on devices are executed more fast because of the pixel amount

		if( col.CompareTag("Player") && !GameManager.instance.hasSkippedTutorial )
			TutorialController.instance.OpenTutorialPanel( partID );		
	}
}
