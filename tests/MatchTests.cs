/*
 * Covers the runner stage's match flow: music, the delayed start, pausing, finishing and scoring,
 * player death, tutorial panels and HUD notes. Each test builds a scene through Stage, drives it
 * with Host.Frame, Host.Run, Host.Hold and Host.Contact, and checks components, PlayerPrefs and
 * the GameManager and AudioManager singletons. Reloads use SceneManager.LoadScene(Name). After a
 * reload, Assert.Same confirms that a singleton carried over, and Assert.NotSame on
 * RunnerStage.current confirms that the stage itself was rebuilt.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static RunnerStage;
using static Scenes;

public class MatchTests
{
    [Fact]
    public void SceneMusicStartsWithTheHackOffsetCarriesOnAcrossReloadsPausesAndStops()
    {
        var stage = Stage(false);
        Host.Frame();
        var audio = AudioManager.instance;
        Assert.True(audio.IsPlayingMusic("World01Music"));
        // The test expects stage music to begin two seconds into the track, looping and playing.
        Assert.Equal(2f, stage.music.time);
        Assert.True(stage.music.loop && stage.music.isPlaying);

        // A position of 7 seconds set before the reload is still there afterwards, with the same
        // AudioManager, so the music carries on rather than restarting.
        stage.music.time = 7f;
        SceneManager.LoadScene(Name);
        Host.Frame(2);
        Assert.Same(audio, AudioManager.instance);
        Assert.Equal(7f, stage.music.time);

        audio.PauseMusic();
        Assert.True(stage.music.isPaused);
        audio.ResumeMusic();
        Assert.True(stage.music.isPlaying);
        audio.StopMusic();
        Assert.False(audio.IsPlayingMusic("World01Music"));

        // PlaySingle sets the effects source's clip, while PlayOneShot appends to oneShots.
        // PlayRandomSfx with a one-element array can only pick miss, so miss appears twice.
        AudioClip hit = new AudioClip("Hit"), miss = new AudioClip("Miss");
        audio.PlaySingle(hit);
        Assert.Same(hit, stage.effects.clip);
        audio.PlayOneShot(miss);
        Assert.Same(miss, stage.effects.oneShots.Last());
        audio.PlayRandomSfx(new[] { miss });
        Assert.Equal(2, stage.effects.oneShots.Count(c => c == miss));
    }

    [Fact]
    public void TheMatchStartsLatePausesAndResumesAndRetryClearsTheDeaths()
    {
        var stage = Stage(false);
        Host.Frame();
        var hud = stage.pointsText.GetComponentInParent<CanvasGroup>();
        // Before the start delay, the match has not started, the camera does not follow and the
        // HUD is transparent. After 3.7 seconds all three have flipped, and the transition mask is
        // at 0.
        Assert.False(stage.match.matchStarted);
        Assert.False(stage.cameraFollow.followTarget);
        Assert.Equal(0f, hud.alpha);

        Host.Run(3.7f);
        Assert.True(stage.match.matchStarted);
        Assert.True(stage.cameraFollow.followTarget);
        Assert.Equal(1f, hud.alpha);
        Assert.Equal(0f, stage.cameraFollow.GetComponent<ScreenTransitionImageEffect>().maskValue);

        // Cancel pauses the match. The player's x stays the same over a whole second, and one
        // interstitial is shown. A second Cancel resumes with timeScale back at 1.
        Host.Hold("Cancel");
        Host.Frame();
        var x = stage.player.transform.position.x;
        Host.Run(1f);
        Assert.True(stage.match.isPaused && stage.match.pausePanel.activeSelf);
        Assert.Equal(x, stage.player.transform.position.x);
        Assert.Equal(1, InterstitialAd.shows);
        Host.Hold("Cancel");
        Host.Frame();
        Assert.False(stage.match.isPaused || stage.match.pausePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // The pause and resume buttons reach the same states through their methods.
        Add<PauseButton>("Pause").Pause();
        Assert.True(stage.match.isPaused);
        Add<ResumeMatchButton>("Resume").Resume();
        Assert.False(stage.match.isPaused);

        GameManager.instance.playerDeathsCount = 2;
        var markers = DeathMarkersController.instance;
        // Retry rebuilds the stage. The old DeathMarkersController compares false with Unity's
        // destroyed-object check, a new one exists, and the death count is back to 0.
        Add<RetryMatchButton>("Retry").Retry();
        Host.Frame();
        Assert.False(markers);
        Assert.True(DeathMarkersController.instance);
        Assert.Equal(0, GameManager.instance.playerDeathsCount);
        Assert.NotSame(stage, RunnerStage.current);
    }

    [Fact]
    public void PauseIsBlockedByAnOpenTutorialPanelOrAnOverMatchAndItsTouchZoneIsTheUpperRight()
    {
        var stage = Stage();
        // Cancel does nothing while a tutorial panel is open or the match is over. Both cases are
        // checked before isPaused is asserted false.
        stage.match.isTutorialPanelOpen = true;
        Host.Hold("Cancel");
        Host.Frame();
        stage.match.isTutorialPanelOpen = false;
        stage.match.matchOver = true;
        Host.Hold("Cancel");
        Host.Frame();
        Assert.False(stage.match.isPaused);
        stage.match.matchOver = false;

        // Touches at (1900, 540) and (1669, 1000) do not pause, but (1670, 541) does. So the pause
        // zone needs x above 1669 and y above 540.
        foreach (var (x, y) in new[] { (1900f, 540f), (1669f, 1000f) })
        {
            Host.SetTouches(Host.NewTouch(x, y));
            Host.Frame();
        }
        Assert.False(stage.match.isPaused);
        Host.SetTouches(Host.NewTouch(1670f, 541f));
        Host.Frame();
        Assert.True(stage.match.isPaused);
    }

    [Fact]
    public void FinishingSavesTheRunUnlocksTheNextStageAndShowsTheVictoryPanel()
    {
        var stage = Stage();
        // 200 orbs with one death earns 3 stars. Stage 0 saves score 3 and 200 orbs, stage 1
        // unlocks with 0, stage 2 stays locked at -1, and the total is 3.
        CounterController.Instance.PumpPointsText(200);
        GameManager.instance.playerDeathsCount = 1;

        Host.Contact(stage.playerBody, stage.finish);
        Assert.True(stage.match.matchOver);
        // On finishing, the camera switches its target to the finish object.
        Assert.Same(stage.finish.transform, stage.cameraFollow.target);
        Assert.Equal(3, stage.match.StageScoreStars);
        Assert.Equal(3, PlayerPrefs.GetInt("StageScore0"));
        Assert.Equal(200, PlayerPrefs.GetInt("StageOrbs0"));
        Assert.Equal(new[] { 3, 0, -1 }, GameManager.instance.stagesScores);
        Assert.Equal(3, GameManager.instance.totalStars);

        // The victory panel appears between 2.4 and 2.6 seconds after the finish.
        Host.Run(2.4f);
        Assert.False(stage.match.victoryPanel.activeSelf);
        Host.Run(0.2f);
        Assert.True(stage.match.victoryPanel.activeSelf);
        var statistics = stage.match.victoryPanel.GetComponentInChildren<StatisticsController>();
        // The statistics read 200 orbs, 0 enemies killed and 1 player death.
        Assert.Equal(new[] { "200", "0", "1" }, new[] { statistics.orbsCountText.text, statistics.enemiesKillCountText.text, statistics.playerDeathsCountText.text });
        var button = stage.match.victoryPanel.GetComponentInChildren<VictoryPanelButton>();
        // The button accepts clicks only from between 8.3 seconds (2.4 + 0.2 + 5.7) and 8.7
        // seconds after the finish.
        Host.Run(5.7f);
        Assert.False(button.GetComponent<Image>().raycastTarget);
        Host.Run(0.4f);
        Assert.True(button.GetComponent<Image>().raycastTarget);

        // Continuing from stage 0 loads the world stage select scene and shows an interstitial.
        button.LoadWithoutLoadingPanel();
        Host.Frame();
        Assert.Equal("3.World01StagesSelect", SceneManager.GetActiveScene().name);
        Assert.Equal(1, InterstitialAd.shows);
    }

    /// <summary>
    /// 99 orbs give 1 star and 100 give 2, so 100 orbs is a star threshold.
    /// </summary>
    [Theory]
    [InlineData(99, 1)]
    [InlineData(100, 2)]
    public void StarsComeFromOrbsAtTheThresholds(int orbs, int stars)
    {
        var stage = Stage();
        CounterController.Instance.PumpPointsText(orbs);
        stage.match.FinishMatch();
        Assert.Equal(stars, stage.match.StageScoreStars);
    }

    [Fact]
    public void BestOrbsAndStarsAreSavedEachOnlyWhenBetter()
    {
        // The saved values are score 2 and 300 orbs. A 200-orb finish raises the score to 3 but
        // keeps 300 orbs, because each value is compared separately.
        var stage = Stage(true, () => { PlayerPrefs.SetInt("StageScore0", 2); PlayerPrefs.SetInt("StageOrbs0", 300); });
        CounterController.Instance.PumpPointsText(200);
        stage.match.FinishMatch();

        Assert.Equal(3, PlayerPrefs.GetInt("StageScore0"));
        Assert.Equal(300, PlayerPrefs.GetInt("StageOrbs0"));
        Assert.Equal(3, GameManager.instance.totalStars);
    }

    [Fact]
    public void AfterTheDemosLastStageVictoryGoesToTheBuyGameScene()
    {
        var stage = Stage();
        // Continuing from stage id 2 goes to the buy scene instead of stage select.
        stage.match.stageId = 2;
        Add<VictoryPanelButton>("Continue").LoadWithoutLoadingPanel();
        Host.Frame();
        Assert.Equal("8.BuyGameScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayerDeathLeavesAMarkerHoldsTheCameraAndReloadsTheStageKeepingTheMarkers()
    {
        var stage = Stage();
        var enemyAttack = stage.enemy.GetComponentInChildren<AttackTrigger>().GetComponent<Collider2D>();
        // The enemy's attack collider is enabled by hand so that touching the player counts as a
        // hit.
        enemyAttack.enabled = true;
        Host.Contact(enemyAttack, stage.playerBody);

        Assert.Equal(1, GameManager.instance.playerDeathsCount);
        var marker = DeathMarkersController.instance.GetComponentsInChildren<Transform>().Last();
        // The marker and the camera's target are both placed at the player's position. The target
        // is a separate Transform, so the camera stays put while the player is hidden.
        Assert.Equal(stage.player.transform.position, marker.position);
        Assert.Equal(stage.player.transform.position, stage.cameraFollow.target.position);
        Assert.NotSame(stage.player.transform, stage.cameraFollow.target);
        Assert.False(stage.player.GetComponent<Renderer>().enabled);
        Assert.Contains(stage.player.deathSFX, stage.effects.oneShots);

        // The stage reloads between 1.9 and 2.1 seconds after the death. The marker survives (two
        // Transforms: the controller plus the marker), and the death count stays at 1.
        Host.Run(1.9f);
        Assert.Same(stage, RunnerStage.current);
        Host.Run(0.2f);
        Assert.NotSame(stage, RunnerStage.current);
        Assert.Equal(2, DeathMarkersController.instance.GetComponentsInChildren<Transform>().Length);
        Assert.Equal(1, GameManager.instance.playerDeathsCount);
    }

    [Fact]
    public void ATutorialTriggerOpensItsPanelAndItsActionButtonActsAndClosesIt()
    {
        var stage = Stage();
        var panel = stage.tutorial.tutorialPanelJump;
        // The jump tutorial panel opens one frame after the contact, not during it. While it is
        // open, time and music are paused and jump is allowed.
        Host.Contact(stage.playerBody, stage.jumpTrigger);
        Assert.False(panel.activeSelf);
        Host.Frame();
        Assert.True(panel.activeSelf && stage.match.isTutorialPanelOpen && stage.music.isPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(stage.player.tutorialJumpLearned);

        // The action button closes the panel and resumes the music. The jump animation plays on
        // the next frame, and 0.1 seconds later jump is locked again.
        stage.jumpButton.TutorialJumpAction();
        Assert.False(panel.activeSelf || stage.match.isTutorialPanelOpen);
        Assert.True(stage.music.isPlaying);
        Host.Frame();
        Assert.True(Playing(stage.player, PlayerAnimatorParameterMap.JUMP));
        Host.Run(0.1f);
        Assert.False(stage.player.tutorialJumpLearned);
    }

    [Fact]
    public void ActionsRelockAfterATenthOfASecondOfPlayAndPartSixUnlocksThemAll()
    {
        var stage = Stage();
        // After part 5, opening part 1 allows jump and double jump but not attack. 0.1 seconds
        // after closing part 1, both are locked again. Part 6 unlocks all four actions.
        stage.tutorial.OpenTutorialPanel(5);
        stage.tutorial.CloseTutorialPanel(5);
        stage.tutorial.OpenTutorialPanel(1);
        Host.Run(1f);
        Assert.True(stage.player.tutorialDoubleJumpLearned && stage.player.tutorialJumpLearned);
        Assert.False(stage.player.tutorialAttackLearned);
        stage.tutorial.CloseTutorialPanel(1);
        Host.Run(0.1f);
        Assert.False(stage.player.tutorialDoubleJumpLearned || stage.player.tutorialJumpLearned);

        stage.tutorial.OpenTutorialPanel(6);
        stage.tutorial.CloseTutorialPanel(6);
        Host.Run(1f);
        var player = stage.player;
        Assert.True(player.tutorialAttackLearned && player.tutorialJumpLearned && player.tutorialDoubleJumpLearned && player.tutorialSpecialLearned);
    }

    [Fact]
    public void SkippingUnlocksEveryActionForLaterStagesUntilTheResetBringsTheTutorialBack()
    {
        var stage = Stage();
        // Skipping closes the panel, restores timeScale to 1, unlocks every action and records the
        // skip on GameManager. After a reload, attack is still unlocked and the jump trigger opens
        // no panel.
        var close = Add<CloseButton>("Skip");
        close.panelToClose = stage.tutorial.tutorialPanelAutoRun;
        stage.tutorial.OpenTutorialPanel(1);
        close.SkipTutorial();
        Assert.False(close.panelToClose.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(stage.player.tutorialSpecialLearned && GameManager.instance.hasSkippedTutorial);

        SceneManager.LoadScene(Name);
        Host.Frame(2);
        stage = RunnerStage.current;
        Assert.True(stage.player.tutorialAttackLearned);
        Host.Contact(stage.playerBody, stage.jumpTrigger);
        Host.Frame();
        Assert.False(stage.tutorial.tutorialPanelJump.activeSelf);

        // A TutorialSkipReset clears the skip flag within one frame.
        Add<TutorialSkipReset>("Reset");
        Host.Frame();
        Assert.False(GameManager.instance.hasSkippedTutorial);
    }

    [Fact]
    public void AMusicalNoteFliesToItsHudTargetAndIsGoneWhenClose()
    {
        Stage();
        // The note starts at (200, 100) and moves toward the target at (1600, 1000). Its distance
        // shrinks over ten frames, and it is destroyed within two seconds.
        var target = new GameObject("NotesCounter").transform;
        target.position = new Vector3(1600f, 1000f);
        var note = Add<HUDMusicalNote>("Note", 200f, 100f);
        note.targetPosition = target;
        Host.Frame();
        var first = Vector2.Distance(note.transform.position, target.position);
        Host.Frame(10);
        Assert.True(Vector2.Distance(note.transform.position, target.position) < first);
        Host.Run(2f);
        Assert.False(note);
    }
}
