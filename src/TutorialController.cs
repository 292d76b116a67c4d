/*
 * Shows tutorial panels by part number, freezing time and music while a panel is open and flagging
 * MatchController so the pause input is ignored meanwhile. Opening a part marks the matching
 * player actions as learned, closing parts 2 to 5 re-locks all of them shortly after, and closing
 * part 6 unlocks them all. Skipping sets every flag and records the skip on GameManager, which
 * Start reads to set the flags when a scene loads.
 */
using UnityEngine;

/// <summary>
/// Controls player's tutorial panels. Open tutorial parts, close tutorial part, skip tutorial and reset tutorial
/// </summary>
public class TutorialController : MonoBehaviour 
{
	public static TutorialController instance;
	public GameObject tutorialPanelAutoRun;
	public GameObject tutorialPanelAttack;
	public GameObject tutorialPanelJump;
	public GameObject tutorialPanelAttackJump;
	public GameObject tutorialPanelDoubleJump;
	public GameObject tutorialPanelSpecial;
	public GameObject tutorialPanelFinalMsg;
	// Use this for initialization
	void Awake () 
	{
		instance = this;
	}

	void Start()
	{
		// All four flags get the skip state: true if the tutorial was skipped, otherwise false, so
		// each action stays locked until its part opens.
		bool setActive = GameManager.instance.hasSkippedTutorial;
		if( Player.instance )
		{
			Player.instance.tutorialAttackLearned = setActive;
			Player.instance.tutorialJumpLearned = setActive;
			Player.instance.tutorialDoubleJumpLearned = setActive;
			Player.instance.tutorialSpecialLearned = setActive;
		}
	}

	/// <summary>
	/// Must pair with CloseTutorialPanel, because timeScale 0 freezes gameplay until that method
	/// sets it back to 1.
	/// </summary>
	private void OpenTutorialPanel(GameObject tutorialPartPanel)
	{
		tutorialPartPanel.SetActive(true);
		Time.timeScale = 0;
        AudioManager.instance.PauseMusic();
		MatchController.instance.isTutorialPanelOpen = true;
	}

	public void CloseTutorialPanel(GameObject panelToClose)
	{
		Time.timeScale = 1;
        AudioManager.instance.ResumeMusic();
		panelToClose.SetActive(false);
		MatchController.instance.isTutorialPanelOpen = false;
	}

	/// <summary>
	/// Called by TutorialTrigger with its partID; numbers outside 1 to 7 only log an error and open
	/// nothing.
	/// </summary>
	public void OpenTutorialPanel(int tutorialPartID)
	{
		switch( tutorialPartID )
		{
		case 1:
			OpenTutorialPanel( tutorialPanelAutoRun );
			break;
		case 2:
			Player.instance.tutorialAttackLearned = true;
			OpenTutorialPanel( tutorialPanelAttack );
			break;
		case 3:
			Player.instance.tutorialJumpLearned = true;
			OpenTutorialPanel( tutorialPanelJump );
			break;
		case 4:
			Player.instance.tutorialAttackLearned = true;
			OpenTutorialPanel( tutorialPanelAttackJump );
			break;
		case 5:
			Player.instance.tutorialJumpLearned = true;
			Player.instance.tutorialDoubleJumpLearned = true;
			OpenTutorialPanel( tutorialPanelDoubleJump );
			break;
		case 6:
			Player.instance.tutorialSpecialLearned = true;
			OpenTutorialPanel( tutorialPanelSpecial );
			break;
		case 7:
			OpenTutorialPanel( tutorialPanelFinalMsg );
			break;
		default:
			Debug.LogError ("Openning panel from tutorial part " + tutorialPartID + " failed.");
			break;
		}
	}

	public void CloseTutorialPanel(int tutorialPartID)
	{
		switch( tutorialPartID )
		{
		case 1:
			CloseTutorialPanel( tutorialPanelAutoRun );
			break;
		case 2:
			// Invoke uses scaled time, so this 0.1 s delay only starts counting once the next line
			// sets timeScale back to 1.
			Invoke("DisableActionButtons", 0.1f);
			CloseTutorialPanel ( tutorialPanelAttack );
			break;
		case 3:
			Invoke("DisableActionButtons", 0.1f);
			CloseTutorialPanel ( tutorialPanelJump );
			break;
		case 4:
			Invoke("DisableActionButtons", 0.1f);
			CloseTutorialPanel ( tutorialPanelAttackJump );
			break;
		case 5:
			Invoke("DisableActionButtons", 0.1f);
			CloseTutorialPanel ( tutorialPanelDoubleJump );
			break;
		case 6:
			// Part 6 unlocks every action at once instead of re-locking them.
			EnableActionButtons();
			CloseTutorialPanel ( tutorialPanelSpecial );
			break;
		case 7:
			CloseTutorialPanel ( tutorialPanelFinalMsg );
			break;
		default:
			Debug.LogError ("Closing panel from tutorial part " + tutorialPartID + " failed.");
			break;
		}
	}

	private void EnableActionButtons()
	{
		Player.instance.tutorialJumpLearned = true;
		Player.instance.tutorialAttackLearned = true;
		Player.instance.tutorialDoubleJumpLearned = true;
		Player.instance.tutorialSpecialLearned = true;
	}
	
	private void DisableActionButtons()
	{
		Player.instance.tutorialJumpLearned = false;
		Player.instance.tutorialAttackLearned = false;
		Player.instance.tutorialDoubleJumpLearned = false;
		Player.instance.tutorialSpecialLearned = false;
	}

	/// <summary>
	/// Also works without a player in the scene; Start then sets the flags from hasSkippedTutorial
	/// when the next scene loads.
	/// </summary>
	public void SkipTutorial()
	{
		if( Player.instance )
		{
			EnableActionButtons();
		}
		
		GameManager.instance.hasSkippedTutorial = true;
	}
}
