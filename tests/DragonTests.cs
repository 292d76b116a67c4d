/*
 * Exercises the dragon runner stage and a boss fight built on top of it. Each test builds a scene
 * with DragonStage, or with BossStage, which hands extra setup to DragonStage through its build
 * callback. Tests then drive input and collider contacts through Host, advance time with
 * Host.Frame or Host.Run, and assert on component state. BossStage assigns the static colliders
 * up, down and middle, and the boss tests read them afterwards, so BossStage must run first. Tests
 * reach the live objects through Dragon.instance and Distortio.instance, and the death test
 * confirms that a reload replaces the dragon instance.
 */
using System;
using System.Linq;
using ProgressBar;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static RunnerStage;
using static Scenes;

public class DragonTests
{
    /// <summary>The dragon stage, started: the stage without the runner, the dragon and what build adds.</summary>
    static RunnerStage DragonStage(Action<RunnerStage, Dragon> build = null)
    {
        // Assigned only inside the Load callback and returned after Host.Run, so callers receive
        // whatever the callback built.
        RunnerStage stage = null;
        Host.Reset();
        Host.Load("Dragon", () =>
        {
            // The dragon created next carries the Player tag, taking the runner's place on this
            // stage.
            stage = new RunnerStage(false);
            var dragon = Fighter<Dragon>("Dragon", 0f, "Player");
            // These speeds are the numbers the first test reads back: a velocity of (5, 0) while
            // cruising, and a vertical velocity of +4 or -4 while climbing or diving.
            dragon.moveSpeed = 5f;
            dragon.flySpeed = 4f;
            dragon.fireParticles = Add<ParticleSystem>("Fire", parent: dragon.transform);
            dragon.electricityParticles = Add<ParticleSystem>("Electricity", parent: dragon.transform);
            dragon.lightningBoltsControllerGO = Panel("Lightning");
            dragon.specialFx = Panel("SpecialFx");
            // The first test runs exactly this one second after triggering the special and then
            // expects it to be over.
            dragon.specialDuration = 1f;
            // Both objects pass through Host.Prefab. The death test later finds a spawned marker
            // as the last Transform under DeathMarkersController.
            dragon.deathGFX = Host.Prefab(new GameObject("DragonDeathGFX")).transform;
            dragon.deathMarkerGO = Host.Prefab(new GameObject("DeathMarker"));
            // The detection trigger is a child of the dragon and points back to it. The first test
            // touches it with an enemy collider to start the fire breath.
            Trigger<DragonAttackDetectTrigger>("Detect", 3f, dragon.transform).GetComponent<DragonAttackDetectTrigger>().dragonScript = dragon;
            stage.cameraFollow.target = dragon.transform;
            // The caller's additions run last, inside the same load callback, so BossStage's
            // objects exist before Host.Run starts the stage.
            build?.Invoke(stage, dragon);
        });
        // The first test's opening assertion expects the dragon already moving at moveSpeed, so
        // this run must happen before the stage is returned.
        Host.Run(3.1f);
        return stage;
    }

    [Fact]
    public void TheDragonFliesRightClimbsAndDivesWithinTheLimitersBreathesFireAndUsesItsSpecial()
    {
        var stage = DragonStage();
        var dragon = Dragon.instance;
        var body = dragon.GetComponent<Rigidbody2D>();
        Assert.Equal(new Vector2(5f, 0f), body.velocity);
        Host.Hold("Jump");
        // After two frames with Jump held, the vertical speed equals flySpeed (4), and the z
        // rotation must show a small nose-up tilt between 0.1 and 10 degrees.
        Host.Frame(2);
        Assert.Equal(4f, body.velocity.y);
        Assert.InRange(dragon.transform.rotation.eulerAngles.z, 0.1f, 10f);

        // While the dragon touches a collider with the DragonUpLimiter tag, holding Jump gives no
        // vertical speed. Once they separate, the climb returns to 4.
        var limiter = Add<BoxCollider2D>("UpLimiter", tag: "DragonUpLimiter");
        Host.Contact(dragon.GetComponent<BoxCollider2D>(), limiter);
        // Jump is released for two frames and then held again, so the zero speed is checked on a
        // fresh climb made during the contact.
        Host.Release("Jump");
        Host.Frame(2);
        Host.Hold("Jump");
        Host.Frame(2);
        Assert.Equal(0f, body.velocity.y);
        Host.Separate(dragon.GetComponent<BoxCollider2D>(), limiter);
        Host.Frame(2);
        Assert.Equal(4f, body.velocity.y);
        Host.Release("Jump");
        // Holding Attack dives at the negative of flySpeed, giving -4.
        Host.Hold("Attack");
        Host.Frame(2);
        Assert.Equal(-4f, body.velocity.y);
        Host.Release("Attack");

        var enemy = Fighter<Minion>("Minion", 6f, "Enemy");
        Host.Frame();
        // Touching the detection trigger with an enemy turns on the fire collider and the fire
        // particles and plays the Attack state. After 0.5 seconds both are off again.
        Host.Contact(dragon.GetComponentInChildren<DragonAttackDetectTrigger>().GetComponent<Collider2D>(), enemy.GetComponent<Collider2D>());
        var fire = dragon.GetComponentInChildren<AttackTrigger>().GetComponent<Collider2D>();
        Assert.True(fire.enabled && dragon.fireParticles.enableEmission && Playing(dragon, "Attack"));
        Host.Run(0.5f);
        Assert.False(fire.enabled || dragon.fireParticles.enableEmission);

        // With the special flag set but the energy bar not filled, holding Special does nothing.
        // Only after the bar is set to 100 does the special start, and starting it drains the bar
        // to 0.
        dragon.isDragonDistortio = true;
        Host.Hold("Special");
        Host.Frame();
        Assert.False(dragon.specialIsActive);
        stage.match.energyBar.Value = 100f;
        Host.Hold("Special");
        Host.Frame();
        Assert.True(dragon.specialIsActive && dragon.lightningBoltsControllerGO.activeSelf && dragon.specialFx.activeSelf);
        Assert.Equal(0f, stage.match.energyBar.Value);
        Host.Run(1f);
        Assert.False(dragon.specialIsActive || dragon.lightningBoltsControllerGO.activeSelf);
    }

    [Fact]
    public void TheDragonsDeathLeavesAMarkerAheadAndReloadsTheStage()
    {
        DragonStage();
        var dragon = Dragon.instance;
        // One hit of 100 kills the dragon. The body stops simulating, the renderer is hidden, and
        // the death count becomes 1.
        dragon.TakeDamage(100);

        Assert.True(dragon.isDead);
        Assert.False(dragon.GetComponent<Rigidbody2D>().simulated || dragon.GetComponent<Renderer>().enabled);
        Assert.Equal(1, GameManager.instance.playerDeathsCount);
        // GetComponentsInChildren includes the controller's own Transform, so Last() is the newest
        // marker. Its x must be the dragon's x plus 2.
        var marker = DeathMarkersController.instance.GetComponentsInChildren<Transform>().Last();
        Assert.Equal(dragon.transform.position.x + 2f, marker.position.x);
        // After 2.1 seconds the stage has reloaded with a new dragon. The two Transforms left
        // under the controller are the controller itself plus the one marker, so markers survive
        // the reload.
        Host.Run(2.1f);
        Assert.NotSame(dragon, Dragon.instance);
        Assert.Equal(2, DeathMarkersController.instance.GetComponentsInChildren<Transform>().Length);
    }

    /// <summary>
    /// BossStage assigns these boss attack triggers, and the boss tests use them as contact
    /// partners for the boss body.
    /// </summary>
    static Collider2D up, down, middle;

    /// <summary>The dragon stage with the boss, its attack triggers, its life bar and the lightning special.</summary>
    static RunnerStage BossStage() => DragonStage((stage, dragon) =>
    {
        var boss = Fighter<Distortio>("Distortio", 10f, "Enemy");
        boss.lifeBarController = Add<DistortioLifeBarController>("LifeBar");
        boss.lifeBarController.lifeBar = boss.lifeBarController.gameObject.AddComponent<ProgressBarBehaviour>();
        // The life bar starts at 100, and each hit lowers it by the damage: a hit of 10 leaves 90.
        boss.lifeBarController.lifeBar.Value = 100f;
        boss.projectileGO = Host.Prefab(Add<Projectile>("Shot")).gameObject;
        boss.projectileGO.GetComponent<Projectile>().moveSpeed = -10f;
        boss.projectileBigGO = Host.Prefab(Add<Projectile>("BigShot")).gameObject;
        // The spawn heights are 2, -2 and 0, so a test can tell which attack fired a shot from the
        // shot's y position.
        boss.projectileSpawnPointUP = Add<Renderer>("SpawnUp", 9f, 2f).transform;
        boss.projectileSpawnPointDOWN = Add<Renderer>("SpawnDown", 9f, -2f).transform;
        boss.projectileSpawnPointMIDDLE = Add<Renderer>("SpawnMiddle", 9f).transform;
        // The tests wait 0.5 seconds before looking for a normal shot and 1 second before looking
        // for a big one.
        boss.timeToSpawnProjectile = 0.5f;
        boss.timeToSpawnProjectileBig = 1f;
        // With a pool of two, the up, down, up sequence in the last test leaves only two shots, at
        // y -2 and 2.
        boss.numberOfProjectilesPooled = 2;
        up = Trigger<BoxCollider2D>("UpAttack", 10f, tag: "DistortioUpAttack");
        down = Trigger<BoxCollider2D>("DownAttack", 10f, tag: "DistortioDownAttack");
        middle = Trigger<BoxCollider2D>("MiddleAttack", 10f, tag: "DistortioMiddleAttack");
        var lightning = dragon.lightningBoltsControllerGO.AddComponent<LightningBoltsDragonDistortioController>();
        lightning.lightningBolt = new[] { Add<LightningBoltScript>("Bolt", parent: lightning.transform).gameObject };
        // A special damage of 20 is why the life bar drops from 90 to 70 in the boss test.
        lightning.specialDamage = 20;
    });

    /// <summary>
    /// Filters by the "(Clone)" name that Unity gives instantiated copies, so the prefab objects
    /// themselves are not counted. Pass "BigShot(Clone)" to count big shots.
    /// </summary>
    static Projectile[] Shots(string name = "Shot(Clone)") => Host.Objects<Projectile>().Where(p => p.name == name).ToArray();

    [Fact]
    public void TheBossShootsFromItsTriggersLosesLifeToHitsAndTheLightningAndItsDeathFinishesTheMatch()
    {
        var stage = BossStage();
        var boss = Distortio.instance;
        var body = boss.GetComponent<Collider2D>();
        // Contact with the up trigger plays AttackUp at once, but the shot appears only after 0.5
        // seconds, spawned at the up height of 2.
        Host.Contact(body, up);
        Assert.True(Playing(boss, "AttackUp"));
        Assert.Empty(Shots());
        Host.Run(0.5f);
        Assert.Equal(2f, Assert.Single(Shots()).transform.position.y);

        boss.TakeDamage(10);
        Assert.Equal(90f, boss.lifeBarController.lifeBar.Value);
        Dragon.instance.isDragonDistortio = true;
        stage.match.energyBar.Value = 100f;
        Host.Hold("Special");
        // After 0.35 seconds of the special, the bar reads 90 - 20 = 70.
        Host.Run(0.35f);
        Assert.Equal(70f, boss.lifeBarController.lifeBar.Value);
        Assert.True(Dragon.instance.lightningBoltsControllerGO.GetComponentInChildren<LightningBoltScript>().bolts > 0);

        // Another 70 damage takes the bar from 70 to 0. That plays Death and ends the match at
        // once.
        boss.TakeDamage(70);
        Assert.True(Playing(boss, "Death") && stage.match.matchOver);
        // After 4.5 seconds the finish object sits at the dragon's position. After a further 2.6
        // seconds the victory panel is showing.
        Host.Run(4.5f);
        Assert.Equal(Dragon.instance.transform.position, stage.match.finishObject.transform.position);
        Host.Run(2.6f);
        Assert.True(stage.match.victoryPanel.activeSelf);
    }

    [Fact]
    public void AHitCancelsAPendingShotAFullPoolDropsOneAndTheMiddleAttackEndsTheMatch()
    {
        var stage = BossStage();
        var boss = Distortio.instance;
        var body = boss.GetComponent<Collider2D>();
        Host.Contact(body, up);
        // A hit right after the up contact plays TakeDamage. The down contact during that state,
        // and the pending up shot, leave no shots after 0.6 seconds.
        boss.TakeDamage(1);
        Host.Contact(body, down);
        Assert.True(Playing(boss, "TakeDamage"));
        Host.Run(0.6f);
        Assert.Empty(Shots());

        // Forces the animator back to Idle so the pool check below does not start from the
        // TakeDamage state.
        boss.GetComponent<Animator>().Play("Idle");
        foreach (var trigger in new[] { up, down, up })
        {
            Host.Contact(body, trigger);
            Host.Run(0.5f);
        }
        Assert.Equal(new[] { -2f, 2f }, Shots().Select(s => s.transform.position.y).OrderBy(y => y));

        // The middle attack ends the match at once. It still yields one big shot after a second,
        // and the HUD is hidden (alpha 0).
        Host.Contact(body, middle);
        Assert.True(stage.match.matchOver);
        Host.Run(1f);
        Assert.Single(Shots("BigShot(Clone)"));
        Assert.Equal(0f, stage.pointsText.GetComponentInParent<CanvasGroup>().alpha);
    }
}
