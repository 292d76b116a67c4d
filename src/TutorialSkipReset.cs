/*
 * Clears GameManager's skipped-tutorial flag on Start, so tutorial triggers fire again.
 */
using UnityEngine;

public class TutorialSkipReset : MonoBehaviour 
{
	void Start()
	{
		GameManager.instance.hasSkippedTutorial = false;
	}
}
