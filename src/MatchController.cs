using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System;
using ProgressBar;

/// <summary>
/// Controls general stage elements, such as win and lose conditions, music playback, UI, start point etc.
/// </summary>
public class MatchController : MonoBehaviour 
{
	/// <summary>
	/// Assigned unconditionally in Awake, so after each scene reload the newly loaded controller
	/// replaces the old one.
	/// </summary>
	public static MatchController instance = null;		// Singleton object used to allow other objects to interact with its funcionalities

	public float timeToStartStage = 3;					// Time elapsed between SceneManager.loadScene() call and the game start
	public float delayInitialTransition = 0.1f;			// Delay before the first transition starts
	public float transitionTime = 0.5f;					// Transition time define between transition at the stage start and stage end
	public GameObject pausePanel;						// Game object that macthes that the game is paused
	public GameObject victoryPanel;						// Game object that indicates to the player that he has won
	public GameObject tutorialPanel;					// Game object that shows the tutorial
	public GameObject finishObject;						// Game object used to move the camera through the level at the match victory
	public GameObject collectiblesContainer;			// Game object that hold all orbs in the scene
	private float energyIncrementValue;					// Amount of energy player will win at each killed enemy
	private int stageScoreStars;						// StageScore

    public int orbsTo3Stars = 200;
    public int orbsTo2Stars = 100;	

	public int stageId = 0;								// Id number of the stage

	[HideInInspector]									// Hide on the inspector so you can change the value without destroying the prefab
	public int enemiesKillCount;						// Amount of enemies killed on the stage played
    
	public bool matchStarted;							// true: stage has started; false: the game is not running
	public bool isPaused;								// true: game is paused; false: game is playing
	public bool matchOver;							    // true: stage is over, player has won; false: player his playing
	public bool isTutorialPanelOpen;					// true: tutorial panel is open; false: tutorial panel is closed
    public GameObject deathMarkerController;
    public ProgressBarBehaviour energyBar;

    public float EnergyIncrementValue
    {
        get { return this.energyIncrementValue; }
    }

    float initialMaskValue;
    public float finalMaskValue;
    ScreenTransitionImageEffect screenTrans;

    

	void Awake()
	{
        instance = this;

        // A DeathMarkersController is created only when none exists, so reloading the stage never
        // adds a second one.
        if (DeathMarkersController.instance == null)
        {
            Instantiate(deathMarkerController);
        }
	}

	void Start()
	{
		Time.timeScale = 1; // so we can start playing again if we paused the game and went back to the level
		

		SmoothFollow2D.instance.followTarget = false; // so we can follow player on the start

		screenTrans = SmoothFollow2D.instance.GetComponent<ScreenTransitionImageEffect>();
		// Stores the starting mask so ShowCinematicBars can tween back to it later.
		initialMaskValue = screenTrans.maskValue;
		HudElementsFader.instance.StartFadingElements(0);

		StartCoroutine(DelayStageStart());
	}
    
	void Update()
	{
		// Pause toggles only while the match is running and no tutorial panel is open. The
		// tutorial panel also holds timeScale at 0, and resuming here would undo that.
		if(Input.GetButtonDown("Cancel") || TouchInputPause())
		{
			if( !matchOver && !isTutorialPanelOpen )
			{
				if( isPaused)
					ResumeMatch();
				else
					PauseMatch();
			}
		}
	}

    public int StageScoreStars
    {
        get { return stageScoreStars; }
    }

	public void StopStageMusic()
	{
        AudioManager.instance.StopMusic();
	}

	private IEnumerator DelayStageStart()
	{ 
		// Uses scaled time. With the defaults, the bars start moving 3.1 s after Start and finish
		// at 3.6 s.
		yield return new WaitForSeconds(timeToStartStage);

		LeanTween.value(initialMaskValue, finalMaskValue, transitionTime).setDelay(delayInitialTransition).setOnUpdate( (float val) => { screenTrans.maskValue = val; });

		HudElementsFader.instance.BackFromFadingElements(.5f);
		SmoothFollow2D.instance.followTarget = true;
		matchStarted = true;
	}

	public void ResetStage(Vector2 playerPosition)
	{
		StopStageMusic();
		StartCoroutine(WaitForStageReset(playerPosition));
	}

	private IEnumerator WaitForStageReset(Vector2 playerPosition)
	{
		// This temporary object keeps the camera at the death position. It goes away with the
		// scene reload two seconds later.
		GameObject cameraTarget = new GameObject();
		cameraTarget.transform.position = playerPosition;
		SmoothFollow2D.instance.target = cameraTarget.transform;
		yield return new WaitForSeconds(2);
		// Restart stage
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void ShowCinematicBars()
	{
		// Plays the start tween in reverse, from finalMaskValue back to the stored initial value.
		LeanTween.value(finalMaskValue, initialMaskValue, transitionTime).setDelay(delayInitialTransition).setOnUpdate( (float val) => { screenTrans.maskValue = val; });
	}

	public bool TouchInputPause()
	{
		
		if( Input.touchCount > 0 )
		{
			for( int i = 0; i < Input.touchCount; i++)
			{
				Touch thisTouch = Input.GetTouch(i);
				if(thisTouch.phase == TouchPhase.Began)
				{
					// The pause hot zone is the right ~13% of the screen, upper half only. On
					// 1920x1080 that means x >= 1669.6 and y > 540, and Screen.height / 2 is
					// integer division.
					if(thisTouch.position.x >= Screen.width / 1.15f)
					{
						if(thisTouch.position.y > Screen.height / 2)
						{
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}

	#region Match Actions

	/// <summary>
	/// Puts the game on pause. Called in the UI
	/// </summary>
	public void PauseMatch()
	{
		// A timeScale of 0 also freezes every WaitForSeconds and Invoke until ResumeMatch sets it
		// back to 1.
		Time.timeScale = 0;
        AudioManager.instance.PauseMusic();
        AudioManager.instance.PausePlayOneShot();
		
		pausePanel.SetActive(true);
		isPaused = true;

		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		GameManager.instance.ShowInterstitialAd();
	}

	/// <summary>
	/// Resumes the game when it's paused. Called in the UI
	/// </summary>
	public void ResumeMatch()
	{
		Time.timeScale = 1;
        AudioManager.instance.ResumeMusic();
        AudioManager.instance.ResumePlayOneShot();
		
		pausePanel.SetActive(false);
		isPaused = false;
	}

	/// <summary>
	/// Retry the current stage. Called in the UI
	/// </summary>
	public void RetryMatch()
	{
		StopStageMusic();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	private int CalculateStarsScore()
	{
        var orbsCount = CounterController.Instance.getPoints();
        
        // With the defaults, 250 orbs give 3 stars, 150 give 2, and 99 give 1. Every finished
        // stage scores at least 1 star, even with 0 orbs.
        if (orbsCount >= orbsTo3Stars)
        {
            return 3;
        }
        else if (orbsCount >= orbsTo2Stars && orbsCount < orbsTo3Stars)
        {
            return 2;
        }
        else
        {
            return 1;
        }
	}

	/// <summary>
	/// All the actions near the player and enemies are over
	/// All we need to start the player where he won and play his victory
	/// animation before we put the victory panel on screen
	/// </summary>
	public void FinishMatch()
	{
		SmoothFollow2D.instance.target = finishObject.transform;
        
		// Set before saving, so pause input is ignored from here on.
		matchOver = true;
				
		// Best orbs and best stars are compared and stored separately, so one run can raise one
		// without the other.
		if(CounterController.Instance.getPoints() > GameManager.instance.stagesOrbs[stageId])
        {
			SaveMatchOrbs();
        }            
				
		stageScoreStars = CalculateStarsScore();
		if(stageScoreStars > GameManager.instance.stagesScores[stageId])
        {
			SaveMatchScoreStars();
        }
        
		StartCoroutine(WaitForVictoryPanel());
	}

	private void SaveMatchOrbs()
	{
		// With stageId 2 the key is "StageOrbs2".
		string prefsKey = "StageOrbs" + stageId;
        GameManager.instance.stagesOrbs[stageId] = CounterController.Instance.getPoints();
        PlayerPrefs.SetInt(prefsKey, CounterController.Instance.getPoints());
		PlayerPrefs.Save();
	}

	private void SaveMatchScoreStars()
	{
		// Always positive here, because this runs only when the new score is higher. For example,
		// stored 1 and new 3 add 2 to totalStars.
		var starDiff = stageScoreStars - GameManager.instance.stagesScores[stageId];

		GameManager.instance.totalStars += starDiff;

		var prefsKey = "StageScore" + stageId;
		GameManager.instance.stagesScores[stageId] = stageScoreStars;
        PlayerPrefs.SetInt(prefsKey, GameManager.instance.stagesScores[stageId]);

        var stageNextId = stageId+1;
        // A negative score on the next stage is raised to 0 and a value already >= 0 is kept. The
        // last stage has no next entry.
        if(stageNextId < GameManager.instance.stagesScores.Length)
        {
            if(GameManager.instance.stagesScores[stageNextId] < 0)
                GameManager.instance.stagesScores[stageNextId] = 0;
        }
        
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Wait until the player has finished his victory animation
	/// before we put the victory panel on screen
	/// </summary>
	private IEnumerator WaitForVictoryPanel()
	{
        // Scaled time, so this wait stops while timeScale is 0.
        yield return new WaitForSeconds(2.5f);
        screenTrans.maskValue = 0;
        
		StopStageMusic();

		victoryPanel.SetActive(true);
		GameManager.instance.RequestInterstitialAds();
	}
	#endregion
}
