/*
 * Tutorial buttons that set the Player's touch flag for one action, then ask TutorialController to
 * close the panel with tutorialPanelId.
 */
using UnityEngine;

public class ControlActionButton : MonoBehaviour {

    public int tutorialPanelId;

    public void TutorialJumpAction()
    {
        Player.instance.touchJumpButton = true;
        TutorialController.instance.CloseTutorialPanel(tutorialPanelId);
    }

    public void TutorialAttackAction()
    {
        Player.instance.touchAttackButton = true;
        TutorialController.instance.CloseTutorialPanel(tutorialPanelId);
    }   
        
    /// <summary>
    /// Double jump reuses the jump flag; only the panel id set on the component distinguishes it
    /// from TutorialJumpAction.
    /// </summary>
    public void TutorialDoubleJumpAction()
    {
        Player.instance.touchJumpButton = true;
        TutorialController.instance.CloseTutorialPanel(tutorialPanelId);
    }

    public void TutorialSpecialAction()
    {
        Player.instance.touchSpecialButton = true;
        TutorialController.instance.CloseTutorialPanel(tutorialPanelId);
    }

}
