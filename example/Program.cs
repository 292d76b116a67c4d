// The start: plays the host's part (Unity's) on the stand-in engine. It loads one runner stage,
// runs its frames, tells colliders when they touch, clicks the tutorial's buttons, and prints what
// the game's objects show.
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fall supplies gravity and landing itself, because the host's physics only moves bodies by their
/// velocity. Collider contacts are likewise sent by Touch and Fall rather than detected.
/// </summary>
public static class Program
{
    /// <summary>
    /// Downward acceleration that Fall applies, in units per second squared.
    /// </summary>
    const float Gravity = 30f;

    /// <summary>
    /// Ordered collider pairs that overlapped at the last check. Touch sends a contact only when a
    /// pair enters this set, so a lasting overlap gives one message. Leaving the set lets a later
    /// overlap send again.
    /// </summary>
    static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    /// <summary>
    /// Each line is stamped with the scaled game time, which stands still while the time scale is
    /// 0.
    /// </summary>
    static void Print(string text) => Console.WriteLine($"[{Time.time,5:0.00}s] {text}");

    public static void Main()
    {
        // Reset clears the host's scene registry, so the stage is registered after it and only
        // then loaded.
        Host.Reset();
        RunnerStage.Register();
        Host.Load(RunnerStage.Name);
        var stage = RunnerStage.current;
        var game = GameManager.instance;
        Print($"scene {SceneManager.GetActiveScene().name}: stage scores {string.Join(", ", game.stagesScores)}, language {game.currentLanguage}, interstitial ads requested {InterstitialAd.requests}");

        string state = null;
        bool started = false, enemyGone = false, over = false;
        // At most 1800 frames, which is thirty seconds of host frames at 60 per second. The loop
        // ends sooner once the victory panel is active.
        for (int frame = 0; frame < 60 * 30 && !stage.match.victoryPanel.activeSelf; frame++)
        {
            Host.Frame();
            // Printed after the first frame, whose opening broadcast has run every script's Start.
            if (frame == 0)
                Print($"music {stage.music.clip.name} playing from {stage.music.time}s, looping {stage.music.loop}; HUD alpha {stage.pointsText.GetComponentInParent<CanvasGroup>().alpha}");
            if (!started && stage.match.matchStarted)
            {
                started = true;
                Print($"match started: camera following {stage.cameraFollow.followTarget}");
            }
            // The first of these state names that the animator reports, or null when none matches.
            // Comparing it with the last value prints only changes.
            var now = new[] { "PlayerIdle", "PlayerRun", "PlayerJump", "DoubleJump", "PlayerAttack", "PlayerAirAttack", "PlayerFalling", "Special" }
                .FirstOrDefault(s => stage.player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(s));
            if (now != state)
                Print($"player {state = now} at x {stage.player.transform.position.x:0.0}, y {stage.player.transform.position.y:0.0}");

            // An open panel is clicked in the same frame it is seen, and the jump panel is checked
            // before the attack panel.
            ClickWhenOpen(stage.tutorial.tutorialPanelJump, stage.jumpButton.TutorialJumpAction, "Jump");
            ClickWhenOpen(stage.tutorial.tutorialPanelAttack, stage.attackButton.TutorialAttackAction, "Attack");
            // Landing comes before the overlap checks, so a frame's ground contact is sent before
            // its trigger contacts.
            Fall(stage);
            Touch(stage.playerBody, stage.jumpTrigger);
            Touch(stage.playerBody, stage.attackTutorialTrigger);
            // The attack trigger counts only while it is enabled, so each attack that starts over
            // the enemy's body sends one contact.
            Touch(stage.attackTrigger, stage.enemyBody);
            Touch(stage.playerBody, stage.finish);

            // A destroyed enemy tests false as a Unity object, and the flag keeps this print to
            // one.
            if (!enemyGone && !stage.enemy)
            {
                enemyGone = true;
                Print($"enemy killed: points {stage.pointsText.text}, kills {stage.match.enemiesKillCount}, energy {stage.match.energyBar.Value}");
            }
            if (!over && stage.match.matchOver)
            {
                over = true;
                Print($"finish line: match over, {stage.match.StageScoreStars} star(s) for {CounterController.Instance.getPoints()} orbs; saved StageScore0 {PlayerPrefs.GetInt("StageScore0")}, StageOrbs0 {PlayerPrefs.GetInt("StageOrbs0")}; stage scores now {string.Join(", ", game.stagesScores)}");
            }
        }
        var statistics = stage.match.victoryPanel.GetComponentInChildren<StatisticsController>();
        Print($"victory panel shown: {stage.match.victoryPanel.activeSelf}, orbs {statistics.orbsCountText.text}, kills {statistics.enemiesKillCountText.text}, deaths {statistics.playerDeathsCountText.text}; music playing {stage.music.isPlaying}; interstitial ads requested {InterstitialAd.requests}");
    }

    /// <summary>The host's click on a tutorial panel's action button, as Unity's Button calls it.</summary>
    static void ClickWhenOpen(GameObject panel, Action click, string button)
    {
        // Nothing to click while the panel is hidden.
        if (!panel.activeSelf) return;
        Print($"tutorial panel {panel.name} open: time scale {Time.timeScale}, music paused {RunnerStage.current.music.isPaused}; the host clicks {button}");
        // The action is called directly, as the button's click would call it.
        click();
    }

    /// <summary>The physics' part: gravity pulls an airborne player down and the ground stops it.</summary>
    static void Fall(RunnerStage stage)
    {
        var body = stage.player.GetComponent<Rigidbody2D>();
        var position = stage.player.transform.position;
        // The player is resting at y 0 and not rising, so there is nothing to do. A jump's upward
        // speed gets past this check.
        if (position.y <= 0f && body.velocity.y <= 0f) return;
        // Time.deltaTime is the frame's scaled step. At a time scale of 1 the speed drops by 30/60
        // = 0.5 a frame, so a jump at 10 peaks after 20 frames; at a time scale of 0 the player
        // hangs in place.
        body.velocity = new Vector2(body.velocity.x, body.velocity.y - Gravity * Time.deltaTime);
        // If the player is still above ground after this frame's step, it keeps falling. Otherwise
        // it snaps to y 0, loses its vertical speed and gets the ground contact that lets Player
        // jump again.
        if (position.y + body.velocity.y * Time.deltaTime > 0f) return;
        stage.player.transform.position = new Vector3(position.x, 0f);
        body.velocity = new Vector2(body.velocity.x, 0f);
        Host.Contact(stage.playerBody, stage.ground);
    }

    /// <summary>Tells two colliders that they touch when their x ranges first overlap.</summary>
    static void Touch(Collider2D a, Collider2D b)
    {
        // Only x ranges are compared. A null, destroyed or disabled collider counts as apart,
        // which clears the pair.
        bool overlap = a && b && a.enabled && b.enabled && a.bounds.min.x <= b.bounds.max.x && b.bounds.min.x <= a.bounds.max.x;
        if (!overlap)
            touching.Remove((a, b));
        else if (touching.Add((a, b)))
            Host.Contact(a, b);
    }
}
