/*
 * Builds one runner stage from the game's own scripts, wired as the scene holds them: game
 * manager, audio, camera, HUD, match with hidden panels, tutorial panels and triggers, and
 * optionally the player, ground and one enemy. Register gives the host a builder that stores each
 * new build in current. Host.Load collects the new objects and awakes roots only after the build
 * ends, so every field set here is in place before any Awake. Objects passed to Host.Prefab leave
 * the scene and return only as copies.
 */
using ProgressBar;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part for one runner stage: its objects, built from the game's own classes as the
/// stage's Unity scene holds them. No game logic here.
/// </summary>
public class RunnerStage
{
    /// <summary>
    /// Load with any other name finds no builder and builds nothing.
    /// </summary>
    public const string Name = "4.World01Stage01";

    /// <summary>The objects of the stage as last built; a reload builds them anew.</summary>
    public static RunnerStage current;

    public Player player;
    public BoxCollider2D ground;
    public Collider2D playerBody, attackTrigger, jumpTrigger, attackTutorialTrigger, finish;
    public Minion enemy;
    public Collider2D enemyBody;
    public MatchController match;
    public TutorialController tutorial;
    public ControlActionButton jumpButton, attackButton;
    public Text pointsText;
    public AudioSource music, effects;
    public SmoothFollow2D cameraFollow;

    public static void Register()
    {
        Host.Scene(Name, () => current = new RunnerStage());
    }

    /// <summary>
    /// Host.Load awakes only root objects and reaches children through them. A child under an
    /// inactive panel waits until the panel is shown.
    /// </summary>
    public static T Add<T>(string name, float x = 0f, float y = 0f, Transform parent = null, string tag = "Untagged") where T : Component, new()
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Inactive panels are skipped by Activate along with everything under them, so their scripts
    /// get no Awake or OnEnable until the panel is activated.
    /// </summary>
    public static GameObject Panel(string name, Transform parent = null)
    {
        var panel = new GameObject(name);
        panel.transform.SetParent(parent);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>Without the runner, the stage keeps its game, audio, camera, HUD, match and tutorial.</summary>
    public RunnerStage(bool runner = true)
    {
        var gameManager = Add<GameManager>("GameManager");
        // These arrays are set before the object becomes the Loader's prefab. A copy gets its own
        // arrays with the same values, since Host's Remap clones arrays.
        gameManager.stagesScores = new int[3];
        gameManager.stagesOrbs = new int[3];
        // Host.Prefab takes the GameManager object out of the scene, so none awakes from this
        // build. The Loader holds it as the original to copy.
        Add<Loader>("Loader").gameManager = Host.Prefab(gameManager.gameObject);

        var audio = Add<AudioManager>("AudioManager");
        audio.musicSource = music = audio.gameObject.AddComponent<AudioSource>();
        audio.sfxSource = effects = audio.gameObject.AddComponent<AudioSource>();
        var musicController = Add<MusicController>("MusicController");
        musicController.sceneMusicClip = new AudioClip("World01Music");
        musicController.loopMusic = true;
        musicController.hackPlayMusicSeconds = 5f;

        cameraFollow = Add<SmoothFollow2D>("Main Camera", tag: "MainCamera");
        cameraFollow.gameObject.AddComponent<Camera>();
        cameraFollow.gameObject.AddComponent<ScreenTransitionImageEffect>().maskValue = 0.3f;
        cameraFollow.smoothTime = new Vector2(0.2f, 0.2f);

        // HudElementsFader reads the CanvasGroup on its own object in Awake, so both go on the HUD
        // root.
        var hud = Add<CanvasGroup>("HUD");
        hud.gameObject.AddComponent<HudElementsFader>();
        pointsText = Add<Text>("Points", parent: hud.transform);
        pointsText.gameObject.AddComponent<CounterController>().pointsText = pointsText;

        match = Add<MatchController>("MatchController");
        match.energyBar = Add<ProgressBarBehaviour>("EnergyBar", parent: hud.transform);
        match.pausePanel = Panel("PausePanel");
        match.victoryPanel = Panel("VictoryPanel");
        var victoryButton = Add<VictoryPanelButton>("VictoryButton", parent: match.victoryPanel.transform);
        victoryButton.gameObject.AddComponent<Image>().raycastTarget = false;
        var statistics = Add<StatisticsController>("Statistics", parent: match.victoryPanel.transform);
        statistics.orbsCountText = Add<Text>("Orbs", parent: statistics.transform);
        statistics.enemiesKillCountText = Add<Text>("Kills", parent: statistics.transform);
        statistics.playerDeathsCountText = Add<Text>("Deaths", parent: statistics.transform);
        // A trigger at x 30 with the Finish tag that Player checks to end the match. Because the
        // script is itself a BoxCollider2D, Trigger adds no second collider.
        finish = Trigger<BoxCollider2D>("Finish", 30f, tag: "Finish");
        match.finishObject = finish.gameObject;
        // The controller is added after the object became a prefab, so only a copy awakes, and
        // that copy's Awake keeps it across loads.
        match.deathMarkerController = Host.Prefab(new GameObject("DeathMarkers"));
        match.deathMarkerController.AddComponent<DeathMarkersController>();

        tutorial = Add<TutorialController>("TutorialController");
        tutorial.tutorialPanelAutoRun = Panel("AutoRunPanel");
        tutorial.tutorialPanelAttack = Panel("AttackPanel");
        tutorial.tutorialPanelJump = Panel("JumpPanel");
        tutorial.tutorialPanelAttackJump = Panel("AttackJumpPanel");
        tutorial.tutorialPanelDoubleJump = Panel("DoubleJumpPanel");
        tutorial.tutorialPanelSpecial = Panel("SpecialPanel");
        tutorial.tutorialPanelFinalMsg = Panel("FinalMsgPanel");
        jumpButton = Add<ControlActionButton>("JumpButton", parent: tutorial.tutorialPanelJump.transform);
        // The ids match the trigger partIDs below: 3 for jump, 2 for attack.
        jumpButton.tutorialPanelId = 3;
        attackButton = Add<ControlActionButton>("AttackButton", parent: tutorial.tutorialPanelAttack.transform);
        attackButton.tutorialPanelId = 2;
        // The tutorial triggers stand at x 5 for jump and x 17 for attack, before the enemy at 20
        // and the finish at 30.
        jumpTrigger = Trigger<TutorialTrigger>("JumpTutorial", 5f);
        jumpTrigger.GetComponent<TutorialTrigger>().partID = 3;
        attackTutorialTrigger = Trigger<TutorialTrigger>("AttackTutorial", 17f);
        attackTutorialTrigger.GetComponent<TutorialTrigger>().partID = 2;

        // Without the runner, the player, ground, enemy and their colliders stay null.
        if (!runner)
            return;
        // At moveSpeed 6, the finish at x 30 is five seconds of moving from x 0, not counting time
        // stopped by a time scale of 0.
        player = Fighter<Player>("Player", 0f, "Player");
        player.moveSpeed = 6f;
        player.jumpForce = 10f;
        playerBody = player.GetComponent<BoxCollider2D>();
        attackTrigger = player.GetComponentInChildren<AttackTrigger>().GetComponent<Collider2D>();
        player.deathSFX = new AudioClip("PlayerDeath");
        player.deathGFX = Host.Prefab(new GameObject("PlayerDeathGFX")).transform;
        player.deathMarkerGO = Host.Prefab(new GameObject("DeathMarker"));
        cameraFollow.target = player.transform;
        // Centred at x 50 with width 100, the ground spans x 0 to 100. Fall lands the player at y
        // 0 and sends the contact with this collider.
        ground = Add<BoxCollider2D>("Ground", 50f, -1f, tag: "Ground");
        ground.size = new Vector2(100f, 1f);

        enemy = Fighter<Minion>("Minion", 20f, "Enemy");
        enemy.deathGFX = Host.Prefab(new GameObject("EnemyDeathGFX")).transform;
        enemy.hitSFX = new AudioClip("EnemyHit");
        enemyBody = enemy.GetComponent<BoxCollider2D>();

    }

    /// <summary>
    /// A fighter as its prefab holds it: body, animator, renderer and an attack trigger child. The
    /// script comes last, so that made while the game runs, its Awake finds them.
    /// </summary>
    public static T Fighter<T>(string name, float x, string tag) where T : Character, new()
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, 0f);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Animator>();
        go.AddComponent<Renderer>();
        go.AddComponent<BoxCollider2D>();
        var attack = Trigger<AttackTrigger>(name + "Attack", x + 1.5f, go.transform);
        ((BoxCollider2D)attack).size = new Vector2(2f, 1f);
        return go.AddComponent<T>();
    }

    /// <summary>A trigger collider with the given script on it.</summary>
    public static Collider2D Trigger<T>(string name, float x, Transform parent = null, string tag = "Untagged") where T : Component, new()
    {
        var script = Add<T>(name, x, 0f, parent, tag);
        // The object ends with exactly one trigger collider, and it is always a BoxCollider2D,
        // which the cast in Fighter relies on.
        var collider = script as BoxCollider2D ?? script.gameObject.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        return collider;
    }
}
