/*
 * Scenario tests for the runner stage, each building a fresh scene through Scenes.Stage and
 * stepping the engine with Host.Frame and Host.Run. Input is fed with Host.Hold and
 * Host.SetTouches, and collisions are forced with Host.Contact, so each assertion checks the state
 * right after that step. Animator states are read through Scenes.Playing by name or by the
 * PlayerAnimatorParameterMap constants. Because every test calls Host.Reset through Stage, and the
 * assembly disables parallel tests, the tests share the static Host and RunnerStage.current
 * without interfering.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerAnimatorParameterMap;
using static RunnerStage;
using static Scenes;

public class RunnerTests
{
    [Fact]
    public void ThePlayerRunsOnceTheMatchStartsJumpsDoubleJumpsAttacksAndUsesTheSpecial()
    {
        // Stage(false) skips the 3.1 seconds that Stage runs by default, so the player is still
        // idle here and this test itself crosses the match's delayed start with Run(3.2f).
        var stage = Stage(false);
        var player = stage.player;
        Host.Frame();
        Assert.True(Playing(player, IDLE));
        Host.Run(3.2f);
        Assert.True(Playing(player, RUN));
        Assert.True(player.transform.position.x > 0.5f);

        // Skipping the tutorial lets the held buttons reach the jump, attack and special actions.
        stage.tutorial.SkipTutorial();
        Host.Hold("Jump");
        Host.Frame();
        Assert.True(Playing(player, JUMP));
        // The x of 6 comes from the player's running speed and is kept through the jump, while the
        // jump sets y to 10.
        Assert.Equal(new Vector2(6f, 10f), player.GetComponent<Rigidbody2D>().velocity);
        Host.Hold("Jump");
        Host.Frame();
        Assert.True(Playing(player, DOUBLE_JUMP));
        // A downward y is set by hand so that the third press finds the player already falling
        // rather than starting another jump.
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(6f, -1f);
        Host.Hold("Jump");
        Host.Frame();
        Assert.True(Playing(player, FALLING));
        Host.Contact(stage.playerBody, stage.ground);
        Host.Frame();
        Assert.True(Playing(player, RUN));

        Host.Hold("Attack");
        Host.Frame();
        Assert.True(Playing(player, ATTACK) && stage.attackTrigger.enabled);
        // After 0.3 seconds the attack trigger must be switched off again, so the hit only lasts
        // for the attack.
        Host.Run(0.3f);
        Assert.False(stage.attackTrigger.enabled);

        Host.Hold("Special");
        Host.Frame();
        // With the energy bar not full, the special is refused; filling it to 100 allows it, and
        // using it drains the bar to 0.
        Assert.False(Playing(player, SPECIAL));
        stage.match.energyBar.Value = 100f;
        Host.Hold("Special");
        Host.Frame();
        Assert.True(Playing(player, SPECIAL) && stage.attackTrigger.enabled);
        Assert.Equal(0f, stage.match.energyBar.Value);
        Host.Run(2f);
        Assert.False(stage.attackTrigger.enabled);
    }

    [Fact]
    public void TouchZonesSplitTheLowerScreenAndTheTutorialAndAnOverMatchGateThem()
    {
        var player = Stage().player;
        // Sets one touch and returns the six input flags in this order: jump, attack, special,
        // dragon up, dragon down, dragon distortio down.
        bool[] Read(float x, float y, TouchPhase phase = TouchPhase.Began)
        {
            Host.SetTouches(new Touch { phase = phase, position = new Vector2(x, y) });
            return new[] { player.inputJump(), player.inputAttack(), player.inputSpecial(), player.inputDragonUp(), player.inputDragonDown(), player.inputDragonDistortioDown() };
        }

        // Before the tutorial flags are set, a middle touch gives none of the three actions,
        // though the dragon down and distortio down flags still answer.
        Assert.Equal(new[] { false, false, false, false, true, true }, Read(1000f, 100f));
        player.tutorialJumpLearned = player.tutorialAttackLearned = player.tutorialSpecialLearned = true;
        // x 100 falls in the jump zone, 1000 in the attack zone and 1700 in the special zone, all
        // at y 100 in the lower screen.
        Assert.Equal(new[] { true, false, false, true, false, false }, Read(100f, 100f));
        Assert.Equal(new[] { false, true, false, false, true, true }, Read(1000f, 100f));
        Assert.Equal(new[] { false, false, true, false, true, false }, Read(1700f, 100f));
        // The same middle touch in the Stationary phase loses the attack, so actions fire only on
        // Began.
        Assert.Equal(new[] { false, false, false, false, true, true }, Read(1000f, 100f, TouchPhase.Stationary));
        // y 600 is outside the lower screen, so no flag is set.
        Assert.Equal(new bool[6], Read(100f, 600f));
        RunnerStage.current.match.matchOver = true;
        // Once the match is over, even a touch in the jump zone sets no flag.
        Assert.Equal(new bool[6], Read(100f, 100f));
    }

    [Fact]
    public void EnemiesAttackThePlayerInRangeHurtOnlyTheOtherSideAndDieWithRewards()
    {
        var stage = Stage();
        var minionAttack = stage.enemy.GetComponentInChildren<AttackTrigger>().GetComponent<Collider2D>();
        Assert.False(minionAttack.enabled);
        // Moving the player to x 17.5 brings it within the minion's range, which enables the
        // minion's attack trigger and its Attack state.
        stage.player.transform.position = new Vector3(17.5f, 0f);
        Host.Frame();
        Assert.True(minionAttack.enabled && Playing(stage.enemy, "Attack"));

        var gordela = Fighter<Gordela>("Gordela", 40f, "Enemy");
        Host.Frame();
        Host.Contact(minionAttack, gordela.GetComponent<Collider2D>());
        // The minion's hit leaves another "Enemy"-tagged fighter at 100 health, so attacks only
        // hurt the other side.
        Assert.Equal(100f, gordela.health);

        stage.attackTrigger.enabled = true;
        Host.Contact(stage.attackTrigger, stage.enemyBody);
        Host.Frame();
        // Assert.False relies on Unity's bool conversion, which treats a destroyed object as
        // false.
        Assert.False(stage.enemy);
        Assert.Equal("3", stage.pointsText.text);
        // One kill gives 3 points, 6 energy and a kill count of 1, and plays the enemy's hit
        // sound.
        Assert.Equal(6f, stage.match.energyBar.Value);
        Assert.Equal(1, stage.match.enemiesKillCount);
        Assert.Contains(stage.enemy.hitSFX, stage.effects.oneShots);
    }

    [Fact]
    public void EachKindOfEnemyAttacksInItsOwnWay()
    {
        var stage = Stage();
        // With the player's speed at 0 it stays at the origin, so each enemy's distance to it is
        // fixed by the position given here.
        stage.player.moveSpeed = 0f;
        var gordela = Fighter<Gordela>("Gordela", 2f, "Enemy");
        var madDog = Fighter<MadDog>("MadDog", 2f, "Enemy");
        madDog.moveSpeed = 4f;
        var bat = Fighter<Bat>("Bat", 10f, "Enemy");
        bat.moveSpeed = 5f;
        var madrugueira = Fighter<Madrugueira>("Madrugueira", 2f, "Enemy");
        var shot = Host.Prefab(new GameObject("Shot"));
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        var projectile = shot.AddComponent<Projectile>();
        projectile.moveSpeed = -10f;
        projectile.damage = 30f;
        madrugueira.projectileGO = shot;
        madrugueira.projectileSpawnPoint = madrugueira.transform;
        madrugueira.timeToSpawnProjectile = 0.5f;
        // The bat's attack trigger is already on before the first frame.
        Assert.True(bat.GetComponentInChildren<AttackTrigger>().GetComponent<Collider2D>().enabled);
        Host.Frame();

        Assert.True(gordela.GetComponentInChildren<AttackTrigger>().GetComponent<Collider2D>().enabled);
        // Moving Gordela from 2 to 10 takes it out of range, so its attack trigger turns off on
        // the next frame.
        gordela.transform.position = new Vector3(10f, 0f);
        Host.Frame();
        Assert.False(gordela.GetComponentInChildren<AttackTrigger>().GetComponent<Collider2D>().enabled);

        Assert.True(Playing(madDog, "MadDogJump"));
        Assert.False(madDog.GetComponentInChildren<AttackTrigger>().GetComponent<Collider2D>().enabled);
        madDog.SendMessage("OnEnterAttack");
        // OnEnterAttack launches the dog at x -4, its move speed of 4 directed toward the player,
        // and at y 15.
        Assert.Equal(new Vector2(-4f, 15f), madDog.GetComponent<Rigidbody2D>().velocity);
        Assert.True(madDog.GetComponentInChildren<AttackTrigger>().GetComponent<Collider2D>().enabled);

        // The bat starts at 10 and moves toward the player at speed 5.
        Assert.True(bat.transform.position.x < 10f);

        Assert.Empty(Host.Objects<Projectile>());
        // With a spawn time of 0.5, 1.5 seconds yield exactly one shot; at speed -10 it has flown
        // left past x 2.
        Host.Run(1.5f);
        var flying = Assert.Single(Host.Objects<Projectile>());
        Assert.True(flying.transform.position.x < 2f);
        Host.Contact(flying.GetComponent<Collider2D>(), stage.playerBody);
        // The shot's damage of 30 takes the player from 100 to 70.
        Assert.Equal(70f, stage.player.health);
    }

    [Fact]
    public void TrapsBreakHurtRollRiseAndFlowWhenThePlayerComes()
    {
        var stage = Stage();
        stage.player.moveSpeed = 0f;
        var barrierObject = new GameObject("Barrier") { tag = "Enemy" };
        var barrierBody = barrierObject.AddComponent<BoxCollider2D>();
        barrierObject.AddComponent<FadeObjectInOut>();
        var pieces = new[] { Add<Renderer>("Piece1", parent: barrierObject.transform), Add<Renderer>("Piece2", parent: barrierObject.transform) };
        foreach (var piece in pieces)
            piece.gameObject.AddComponent<Rigidbody2D>();
        var barrier = barrierObject.AddComponent<Barrier>();
        barrier.DamageOnHit = 40f;

        Host.Contact(barrierBody, stage.playerBody);
        // The barrier's DamageOnHit of 40 leaves the player at 60.
        Assert.Equal(60f, stage.player.health);
        stage.player.damage = 1f;
        stage.attackTrigger.enabled = true;
        Host.Contact(stage.attackTrigger, barrierBody);
        Assert.False(barrierBody.enabled);
        Assert.All(pieces, p => Assert.False(p.enabled));
        // A broken barrier disables its collider and piece renderers and flings each piece with an
        // x speed of at least 200.
        Assert.All(pieces, p => Assert.True(p.GetComponent<Rigidbody2D>().velocity.x >= 200f));

        var stone = Add<Rigidbody2D>("Stone", 30f);
        stone.gameObject.AddComponent<RollingStone>();
        Host.Frame();
        // The stone at x 30 stays unsimulated until the player reaches x 10, and once the player
        // is back at -10 the stone deactivates.
        Assert.False(stone.simulated);
        stage.player.transform.position = new Vector3(10f, 0f);
        Host.Frame();
        Assert.True(stone.simulated);
        stage.player.transform.position = new Vector3(-10f, 0f);
        Host.Frame();
        Assert.False(stone.gameObject.activeSelf);

        var rising = Add<GroundThatGoesUp>("GroundUp", parent: new GameObject("Ground").transform);
        rising.particles = rising.gameObject.AddComponent<ParticleSystem>();
        var lava = Add<LavaViva>("Lava");
        lava.loopType = LeanTweenType.pingPong;
        lava.moveQuantity = 2f;
        foreach (var trap in new Component[] { rising, lava })
        {
            trap.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            Host.Contact(trap.GetComponent<Collider2D>(), stage.playerBody);
        }
        // The particles emit on contact and stop within 0.7 seconds; by 1.05 seconds the parent
        // ground has risen to y 10 with the piece at its local origin.
        Assert.True(rising.particles.enableEmission);
        Host.Run(0.7f);
        Assert.False(rising.particles.enableEmission);
        Host.Run(0.35f);
        Assert.Equal(10f, rising.transform.parent.position.y);
        Assert.Equal(0f, rising.transform.position.y - rising.transform.parent.position.y);
        // With pingPong and a move quantity of 2, the lava is near its top at 1.05 seconds and
        // back near 0 one second later.
        Assert.True(lava.transform.position.y > 1.8f);
        Host.Run(1f);
        Assert.True(lava.transform.position.y < 0.2f);
    }

    [Fact]
    public void TrampolinesPlatformsZoomsAndParallaxAnswerThePlayer()
    {
        var stage = Stage();
        var trampoline = Add<Animator>("Trampoline");
        var spring = trampoline.gameObject.AddComponent<BoxCollider2D>();
        trampoline.gameObject.AddComponent<Trampoline>();
        Host.Contact(spring, stage.playerBody);
        Assert.True(Playing(trampoline, "Animation") && Playing(stage.player, JUMP));
        // The spring plays its Animation state, puts the player in the jump state and sets a
        // vertical speed of 25.
        Assert.Equal(25f, stage.player.GetComponent<Rigidbody2D>().velocity.y);

        var platform = Add<Rigidbody2D>("Platform");
        platform.gravityScale = 0f;
        var platformBody = platform.gameObject.AddComponent<BoxCollider2D>();
        platform.gameObject.AddComponent<PlataformController>().HangTime = 0.5f;
        Host.Frame();
        Host.Contact(platformBody, stage.playerBody);
        // With a HangTime of 0.5, the platform keeps a gravity scale of 0 at 0.45 seconds and has
        // 1 at 0.55.
        Host.Run(0.45f);
        Assert.Equal(0f, platform.gravityScale);
        Host.Run(0.1f);
        Assert.Equal(1f, platform.gravityScale);

        var zoom = Add<ZoomTrigger>("Zoom");
        zoom.zoomIn = true;
        zoom.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        Host.Contact(zoom.GetComponent<Collider2D>(), stage.playerBody);
        Host.Run(1.05f);
        // After about a second of zooming in, the camera's orthographic size is 3, checked to 3
        // decimal places.
        Assert.Equal(3f, stage.cameraFollow.GetComponent<Camera>().orthographicSize, 3);

        var background = new GameObject("Background");
        var far = new GameObject("Far").transform;
        far.position = new Vector3(0f, 0f, -2f);
        far.SetParent(background.transform);
        var near = new GameObject("Near").transform;
        near.SetParent(background.transform);
        background.AddComponent<Parallax>();
        Host.Run(1f);
        Assert.True(stage.cameraFollow.transform.position.x > 1f);
        // As the camera follows the running player past x 1, the layer at z -2 shifts left while
        // the layer at z 0 stays still.
        Assert.True(far.position.x < -0.1f);
        Assert.Equal(0f, near.position.x);
    }

    [Fact]
    public void AZipLineCarriesThePlayerAlongItUntilTheExit()
    {
        var stage = Stage();
        // The detector is a child of the player with the TyroleanDetector tag, and its contact
        // with the line is what attaches the player.
        var detector = Trigger<BoxCollider2D>("Detector", 0f, stage.player.transform, "TyroleanDetector");
        var line = new GameObject("ZipLine");
        // At -30 degrees and speed 8 the player slides at 8·cos 30 ≈ 6.928 in x and 8·sin(-30) =
        // -4 in y.
        line.transform.localRotation = Quaternion.Euler(0f, 0f, -30f);
        line.AddComponent<BoxCollider2D>().isTrigger = true;
        Transform one = new GameObject("One").transform, two = new GameObject("Two").transform;
        one.position = new Vector3(0f, 5f);
        two.position = new Vector3(10f, 0f);
        var slide = line.AddComponent<SlideController>();
        slide.velocity = 8f;
        slide.pointOne = one;
        slide.pointTwo = two;
        Host.Frame();

        detector.transform.position = new Vector3(2f, 0f);
        Host.Contact(detector, line.GetComponent<Collider2D>());
        Assert.True(Playing(stage.player, TYROLEAN));
        // The line runs from (0, 5) to (10, 0), a slope of -0.5, so a detector at x 2 places the
        // player at y 4.
        Assert.Equal(4f, stage.player.transform.position.y, 3);
        Host.Frame();
        var velocity = stage.player.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(6.928f, velocity.x, 2);
        Assert.Equal(-4f, velocity.y, 2);

        var exit = Trigger<SlideExitCollider>("Exit", 10f);
        Host.Contact(exit, stage.playerBody);
        Host.Frame();
        // At the exit x goes back to the run speed of 6, y keeps the -4 from the slide, and the
        // player is left falling.
        Assert.Equal(new Vector2(6f, -4f), stage.player.GetComponent<Rigidbody2D>().velocity);
        Assert.True(Playing(stage.player, FALLING));
    }
}
