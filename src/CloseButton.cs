/*
 * Routes UI presses to TutorialController: either closes the assigned panel, or skips the tutorial
 * and then closes that panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseButton : MonoBehaviour {
    public GameObject panelToClose;

	public void CloseTutorialPanel()
    {
        TutorialController.instance.CloseTutorialPanel(panelToClose);

    }

    public void SkipTutorial()
    {
        TutorialController.instance.SkipTutorial();
        CloseTutorialPanel();
    }

}
