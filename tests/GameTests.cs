/*
 * Drives the game through the stub engine: each test starts a fresh run, steps frames with Input
 * fields set, then checks one feature through scene objects, statics and the captured console
 * streams. NewRun is the entry every test uses: it redirects Console error and output into the two
 * writers, clears held axes, registers the scenes and presses Restart on the time-up screen, so
 * the static run state is reset before the chosen scene loads. Time passes only through Wait,
 * Press and Click, which call Engine.Step once per frame. Press and Click put their input in place
 * just before their single frame.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game offers, in the start's scenes, then the rules those rest on.
public class GameTests
{
    /// <summary>
    /// log receives the error stream, where the game's log lines land; output receives the standard
    /// stream, where the stub AudioSource.Play prints "Sound: " and the clip's name. xUnit makes a
    /// new class instance for each test, so each test gets empty writers.
    /// </summary>
    readonly StringWriter log = new StringWriter(), output = new StringWriter();

    // A new run from scene 21's Restart button, then 0.3 s of the scene asked for: past the sword's
    // opening swipe.
    GameObject NewRun(int scene)
    {
        System.Console.SetError(log);
        System.Console.SetOut(output);
        // Axes are static, so a value held by an earlier test would otherwise keep the player
        // moving from the first frame.
        Input.axes.Clear();
        Scenes.Register();
        Engine.Load(Scenes.TimeUp);
        var restart = GameObject.Find("Restart");
        // Pointing the button at another scene lets one Restart both reset the run and open the
        // scene under test.
        restart.GetComponent<LoadScene>().sceneNumber = scene;
        restart.SendMessage("OnButtonPress");
        Wait(.32f);
        return GameObject.Find("Player");
    }

    static void Wait(float seconds)
    {
        // Engine.Frames turns the seconds into a whole count of frames, and each Step runs one
        // frame, so every wait advances the game by whole frames only.
        for (int frames = Engine.Frames(seconds); frames > 0; frames--)
            Engine.Step();
    }

    static void Press(KeyCode key)
    {
        // The key goes in before the frame, so the scripts see it during that one Step.
        Input.keysDown.Add(key);
        Engine.Step();
    }

    static void Click(int button, float x = 0, float y = 0)
    {
        Input.buttonsDown.Add(button);
        // The position is set in the same frame as the button, so a shot aims at it.
        Input.mousePosition = new Vector3(x, y);
        Engine.Step();
    }

    static int Scene => SceneManager.GetActiveScene().buildIndex;
    static AudioSource Sound => SoundManager.Instance.EffectsSource;
    static int Count(string name) => Engine.objects.Count(o => o.name == name);
    static Animator Fade => GameObject.Find("Fade").GetComponent<Animator>();

    [Fact]
    public void MainMenuQuitsAndStarts()
    {
        NewRun(Scenes.Menu);
        bool quit = false;
        // Quitting is only visible through this event, so the handler records that Quit raised it.
        Application.quitting += () => quit = true;
        GameObject.Find("Quit").SendMessage("QuitGame");
        Assert.True(quit);
        GameObject.Find("Start").SendMessage("StartGame");
        Wait(.02f);
        Assert.Equal(Scenes.Level, Scene);
    }

    [Fact]
    public void RestartResetsTheRun()
    {
        NewRun(Scenes.BossRoom);
        Input.axes["Vertical"] = -1;
        Wait(1.5f); // through the door to the level's door
        Input.axes["Vertical"] = 0;
        // Leaving the boss room first moves Door.currentDoorPos away from its reset value, so the
        // later check at (0, -2) shows that Restart put it back.
        Assert.Equal(new Vector3(0, 3.5f), Door.currentDoorPos);
        // Marking key 0 as destroyed and filling the statics with other values gives Restart
        // something to undo in each of them.
        Key.keysDestroyed[0] = true;
        Engine.Load(Scenes.TimeUp);
        (CrystalTracker.crystals, PlayerHealth.health, Door.keysCollected, Timer.time, Key.sceneNumber) = (1, 2, 3, 4, 2);
        Key.respawnPoint = new Vector2(5, 5);
        GameObject.Find("Restart").SendMessage("OnButtonPress");
        Wait(.02f);
        Assert.Equal((5, 5, 0, 300f, 1, new Vector2(0, -2)), (CrystalTracker.crystals, PlayerHealth.health, Door.keysCollected, Timer.time, Key.sceneNumber, Key.respawnPoint));
        Assert.Equal(Scenes.Level, Scene);
        Wait(.02f);
        Assert.NotNull(GameObject.Find("Key 0"));
        Assert.Equal((new Vector3(0, -2), new Vector3(0, -2)), (GameObject.Find("Player").transform.position, Door.currentDoorPos));
    }

    [Fact]
    public void WalkMovesTurnsAndSteps()
    {
        var player = NewRun(Scenes.Level);
        Input.axes["Horizontal"] = -1;
        Wait(.1f);
        // Full left input gives a velocity of (-3, 0), so walking speed is 3 units a second.
        Assert.Equal(new Vector2(-3, 0), player.GetComponent<Rigidbody2D>().velocity);
        Assert.StartsWith("Footstep", Sound.clip.name);
        Assert.True(Sound.isPlaying);
        Assert.Equal("PlayerRun", player.GetComponent<Animator>().state);
        // A transform.right.x of -1 means the player faces left. It stays so when idle and is back
        // to 1 once walking up.
        Assert.Equal(-1, player.transform.right.x, 3);
        Input.axes["Horizontal"] = 0;
        Wait(.02f);
        Assert.Equal("PlayerIdle", player.GetComponent<Animator>().state);
        Assert.Equal(-1, player.transform.right.x, 3);
        Input.axes["Vertical"] = 1;
        Wait(.02f);
        Assert.Equal("PlayerRunUp", player.GetComponent<Animator>().state);
        Assert.Equal(1, player.transform.right.x, 3);
    }

    [Fact]
    public void DashPassesThroughAnEnemyAndHurtsIt()
    {
        var player = NewRun(Scenes.Level);
        var pillager = GameObject.Find("Pillager");
        player.transform.position = new Vector3(0, 3);
        Input.axes["Horizontal"] = 1;
        Press(KeyCode.LeftShift);
        // A run starts with 5 crystals, as RestartResetsTheRun checks, so 3 left means the dash
        // cost 2.
        Assert.Equal(3, CrystalTracker.crystals);
        Wait(.1f);
        Assert.Equal(90, GameObject.Find("DashTrigger").GetComponent<Rigidbody2D>().velocity.x);
        Wait(.2f);
        Assert.Equal(85, pillager.GetComponent<EnemyHealth>().Health);
        Assert.True(player.transform.position.x > 7);
        Assert.InRange(GameObject.Find("DashTrigger").transform.position.x - player.transform.position.x, 0, .1f); // kept at the player against the wall
        // Sending Dash straight to the trigger, with a start and an end point on either side of
        // the pillager's row, checks that the hit is logged.
        GameObject.Find("DashTrigger").SendMessage("Dash", new object[] { new Vector2(-10, 3), new Vector2(10, 3) });
        Assert.Contains("Enemy hit", log.ToString());
    }

    [Fact]
    public void SwordSwipesAnEnemy()
    {
        var player = NewRun(Scenes.Level);
        // Child 2 of the player is the sword.
        var sword = player.transform.GetChild(2).gameObject;
        // From (4.8, 3), facing right, the pillager at (6, 3) is 1.2 units away.
        player.transform.position = new Vector3(4.8f, 3);
        Input.axes["Horizontal"] = 1;
        Click(0);
        Wait(.04f);
        Assert.NotNull(GameObject.Find("Sword Swipe"));
        Assert.True(sword.GetComponent<SpriteRenderer>().enabled);
        Assert.True(sword.GetComponent<Animator>().bools["Swipe"]);
        Assert.Equal("Slash", Sound.clip.name);
        Assert.Equal(95, GameObject.Find("Pillager").GetComponent<EnemyHealth>().Health);
        Wait(.2f);
        Assert.Null(GameObject.Find("Sword Swipe"));
    }

    [Fact]
    public void GunShootsTheEnemyAtTheMouse()
    {
        NewRun(Scenes.Level);
        Click(1, 1608, 864); // the pillager at (6, 3) on the screen
        var bullet = GameObject.FindGameObjectWithTag("PlayerBullet");
        // 5 crystals less the shot's cost leave 1, so the gun costs 4.
        Assert.Equal(1, CrystalTracker.crystals);
        Assert.Equal("Gun", Sound.clip.name);
        // The player starts at (0, -2), so aiming at (6, 3) gives the direction (6, 5). Only the y
        // part of the normalized velocity is compared, to 3 places.
        Assert.Equal(new Vector2(6, 5).normalized.y, bullet.GetComponent<Rigidbody2D>().velocity.normalized.y, 3);
        Wait(1);
        Assert.Equal(75, GameObject.Find("Pillager").GetComponent<EnemyHealth>().Health);
        Assert.DoesNotContain(bullet, Engine.objects);
    }

    [Fact]
    public void EnemyFlashesAndDiesForACrystal()
    {
        NewRun(Scenes.Level);
        CrystalTracker.crystals = 3;
        var charger = GameObject.Find("Charger");
        // Health is removed directly, without a weapon, so only the flash and the death are
        // checked.
        charger.GetComponent<EnemyHealth>().RemoveHealth(10);
        Assert.Equal(Color.red, charger.GetComponent<SpriteRenderer>().color);
        Wait(.12f);
        Assert.Equal(Color.white, charger.GetComponent<SpriteRenderer>().color);
        charger.GetComponent<EnemyHealth>().RemoveHealth(90);
        Assert.False(charger.activeSelf);
        // Killing the charger gives one crystal: 3 becomes 4.
        Assert.Equal(4, CrystalTracker.crystals);
    }

    [Fact]
    public void CrystalBarClampsAndShowsTheCount()
    {
        var player = NewRun(Scenes.Level);
        // Each pair is the value set and the value expected after a frame: 6 is cut to 5 and -2 is
        // raised to 0. Crystal 1 to Crystal n exist for exactly the n shown.
        foreach (var (set, shown) in new[] { (6, 5), (3, 3), (-2, 0) })
        {
            CrystalTracker.crystals = set;
            Wait(.02f);
            Assert.Equal(shown, CrystalTracker.crystals);
            for (int i = 1; i <= 5; i++)
                Assert.Equal(i <= shown, GameObject.Find("Crystal " + i) != null);
        }
        // The loop left the static count at 0, yet the component reports 3 after losing 2, so its
        // own count is not the one the loop set.
        player.GetComponent<PlayerCrystal>().RemoveCrystal(2);
        Assert.Equal(3, player.GetComponent<PlayerCrystal>().crystal);
    }

    [Fact]
    public void PlayerHurtsThenDiesAndReloadsTheKeyScene()
    {
        var player = NewRun(Scenes.BossRoom);
        player.GetComponent<PlayerHealth>().TakeDamage(4);
        // From 5 health, 4 damage leaves 1 on the health bar and turns the player's first child
        // red. One more point is fatal.
        Assert.Equal(1, GameObject.Find("HealthBar").GetComponent<Slider>().value);
        Assert.Equal(Color.red, player.transform.GetChild(0).GetComponent<SpriteRenderer>().color);
        player.GetComponent<PlayerHealth>().TakeDamage(1);
        Assert.True(Fade.bools["Fade"]);
        Assert.Equal("Death", Sound.clip.name);
        Wait(.42f);
        // After the fade, health is back at 5 and the active scene is the one Key.sceneNumber
        // names.
        Assert.Equal(5, PlayerHealth.health);
        Assert.Equal(Key.sceneNumber, Scene);
    }

    [Fact]
    public void PillagerFiresThreeThenStrafes()
    {
        NewRun(Scenes.Level);
        // With the charger off, every Bullet in the scene is the pillager's.
        GameObject.Find("Charger").SetActive(false);
        var pillager = GameObject.Find("Pillager");
        var rifle = pillager.transform.GetChild(0).gameObject;
        pillager.transform.position = new Vector3(9.4f, 3); // it strafes into the wall on its right
        Wait(2.8f);
        var bullets = Engine.objects.Where(o => o.name == "Bullet").ToList();
        // After 2.8 s the pillager has fired three bullets, put its rifle away and is running left
        // at speed 1.
        Assert.Equal(3, bullets.Count);
        Assert.True(pillager.GetComponent<Animator>().bools["Run"]);
        Assert.False(rifle.activeSelf);
        Assert.Equal(-1, pillager.transform.right.x, 3);
        Assert.Equal(new Vector2(-1, 0), pillager.GetComponent<Rigidbody2D>().velocity);
        Wait(1.8f);
        // 1.8 s later the player has lost one point, the first bullet is gone, and the pillager
        // has stopped and drawn its rifle again.
        Assert.Equal(4, PlayerHealth.health);
        Assert.DoesNotContain(bullets[0], Engine.objects);
        Assert.False(pillager.GetComponent<Animator>().bools["Run"]);
        Assert.True(rifle.activeSelf);
        Assert.True(rifle.transform.GetChild(0).GetComponent<SpriteRenderer>().flipY);
    }

    [Fact]
    public void ChargerKnocksThePlayerBackThenChargesAndFiresSideways()
    {
        var player = NewRun(Scenes.Level);
        GameObject.Find("Pillager").SetActive(false);
        var charger = GameObject.Find("Charger").GetComponent<Rigidbody2D>();
        // At (-4.5, 3) the player is hit by the charger. The hit costs 1 health and freezes the
        // player for somewhere between 0.4 and 0.8 s.
        player.transform.position = new Vector3(-4.5f, 3);
        Wait(.4f);
        Assert.Equal(4, PlayerHealth.health);
        Assert.True(player.GetComponent<PlayerMechanics>().isFrozen);
        Wait(.4f);
        Assert.False(player.GetComponent<PlayerMechanics>().isFrozen);
        Assert.Equal(0, charger.velocity.magnitude);
        player.transform.position = new Vector3(6, -4);
        Wait(3); // the charge at 4 s

        Assert.Equal(3, charger.velocity.magnitude, 3);
        var pair = Engine.objects.Where(o => o.name == "Bullet").Select(b => b.GetComponent<Rigidbody2D>().velocity).ToList();
        Assert.Equal(2, pair.Count);
        // Both bullets fly at right angles to the charge, so each one's dot product with the
        // charger's velocity is 0. They travel at speed 6, against the charger's 3.
        Assert.All(pair, v => Assert.Equal(0, Vector2.Dot(v, charger.velocity), 3));
        Assert.All(pair, v => Assert.Equal(6, v.magnitude, 3));
    }

    [Fact]
    public void BossRunsAttacksAndItsMineExplodes()
    {
        var player = NewRun(Scenes.BossRoom);
        var boss = GameObject.Find("Boss");
        // The mine prefab is read from BossEnemy's private field, so one can be dropped on the
        // player without waiting for the boss.
        var mine = (GameObject)typeof(BossEnemy).GetField("mine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boss.GetComponent<BossEnemy>());
        PlayerHealth.health = 100; // the boss's own attacks may hit too
        Object.Instantiate(mine, player.transform.position, Quaternion.identity);
        Wait(1.06f);
        // Health falls from 100 to 88 by 1.06 s. The mine is gone by then, and its explosion is
        // gone half a second later.
        Assert.Equal(88, PlayerHealth.health);
        Assert.Equal(0, Count("Mine"));
        Wait(.5f);
        Assert.Equal(0, Count("Mine Explosion"));

        // The boss runs right at 5 and, half a second later, left at 5.
        Assert.Equal(5, boss.GetComponent<Rigidbody2D>().velocity.x);
        Wait(.5f);
        Assert.Equal(-5, boss.GetComponent<Rigidbody2D>().velocity.x);
        var shuriken = GameObject.Find("Shuriken").transform.position;
        // x²/4 + y² = 1 is an ellipse reaching two units out on x and one on y, through points
        // such as (2, 0) and (0, 1); the shuriken must lie on it.
        Assert.Equal(1, shuriken.x * shuriken.x / 4 + shuriken.y * shuriken.y, 3);
        Wait(5.8f);
        // Either attack passes: at least three bullets, or four objects with a Mine component.
        Assert.True(Count("Bullet") >= 3 || Engine.objects.Count(o => o.GetComponent<Mine>() != null) == 4);
    }

    [Fact]
    public void DoorFadesAndLeadsToTheOtherDoor()
    {
        var player = NewRun(Scenes.Level);
        // Pushing up from (0, 3.8) sets the Fade trigger within .1 s. About .4 s later the boss
        // room is loaded, with the player at (0, -3.5).
        player.transform.position = new Vector3(0, 3.8f);
        Input.axes["Vertical"] = 1;
        Wait(.1f);
        Assert.Contains("Fade", Fade.triggers);
        Input.axes["Vertical"] = 0;
        Wait(.4f);
        Assert.Equal(Scenes.BossRoom, Scene);
        Assert.Equal(new Vector2(0, -3.5f), (Vector2)GameObject.Find("Player").transform.position);
    }

    [Fact]
    public void KeyIsPickedAndStaysGone()
    {
        NewRun(Scenes.Level);
        Input.axes["Horizontal"] = 1;
        // Walking right for 1.2 s from (0, -2) picks up Key 0. That makes one key collected, makes
        // the level the respawn scene and moves the respawn point to about x = 3.
        Wait(1.2f);
        Assert.Null(GameObject.Find("Key 0"));
        Assert.Equal("Key Pickup", Sound.clip.name);
        Assert.Equal((1, Scenes.Level), (Door.keysCollected, Key.sceneNumber));
        Assert.Equal(3, Key.respawnPoint.x, 1);
        // Key 0 is still missing after the reload, so a picked key is remembered across loads.
        SceneManager.LoadScene(Scenes.Level);
        Wait(.04f);
        Assert.Null(GameObject.Find("Key 0"));
    }

    [Fact]
    public void PitHurtsAndSendsThePlayerBackToTheDoor()
    {
        var player = NewRun(Scenes.Level);
        Input.axes["Horizontal"] = -1;
        // Walking left for .7 s from (0, -2) reaches the pit. That costs one health and, after the
        // fade, puts the player back at Door.currentDoorPos.
        Wait(.7f);
        Assert.Contains("Fade", Fade.triggers);
        Assert.Equal("Pit", Sound.clip.name);
        Input.axes["Horizontal"] = 0;
        Wait(.4f);
        Assert.Equal(4, PlayerHealth.health);
        Assert.Equal(Door.currentDoorPos, player.transform.position);
    }

    [Fact]
    public void TimerCountsDownAndSpaceAddsTime()
    {
        NewRun(Scenes.Level);
        // The run began at 300 s, and about .82 s have passed since the restart (.32 in NewRun and
        // .5 here), so the text reads 4:59.
        Wait(.5f);
        Assert.Equal("4:59", GameObject.FindGameObjectWithTag("TimerText").GetComponent<TextMeshProUGUI>().text);
        // The bar's x scale is 5 at full time and shrinks in proportion, so 150 s left gives 2.5.
        Assert.Equal(5 * Timer.time / 300, GameObject.Find("Timer").transform.localScale.x, 4);
        float before = Timer.time;
        Press(KeyCode.Space);
        // The press adds 5 s, and the same frame also counts down one deltaTime.
        Assert.Equal(before + 5 - Time.deltaTime, Timer.time, 3);
    }

    [Fact]
    public void CreditsRollInTurn()
    {
        NewRun(Scenes.Credits);
        // The fade has been triggered by 3.8 s, with Team Credits 1 shown. After each later wait,
        // exactly one credits object is active and the Fade animator has no trigger set.
        Wait(3.8f);
        Assert.Contains("Fade", Fade.triggers);
        Assert.NotNull(GameObject.Find("Team Credits 1"));
        foreach (var (wait, shown) in new[] { (1f, "Team Credits 2"), (4f, "Instructor Credits"), (4f, "School Credits") })
        {
            Wait(wait);
            Assert.Equal(new[] { shown }, Engine.objects.Where(o => o.activeSelf && o.name.Contains(" Credits")).Select(o => o.name));
            Assert.Empty(Fade.triggers);
        }
    }

    [Fact]
    public void SoundPlaysForItsClipsLength()
    {
        NewRun(Scenes.Level);
        Press(KeyCode.LeftShift);
        Assert.Contains("Sound: Dash", output.ToString());
        // The stub's isPlaying holds until the clip's length in frames has passed, so the dash
        // clip must be shorter than .2 s for the sound to end.
        Assert.True(Sound.isPlaying);
        Wait(.2f);
        Assert.False(Sound.isPlaying);
    }

    [Fact]
    public void MessageLogsItsLine()
    {
        NewRun(Scenes.Level);
        // The line is already on the error stream when NewRun returns, so NewRun's redirect
        // catches it.
        Assert.Contains("Screw this freaking project", log.ToString());
    }

    [Fact]
    public void DashAndGunNeedEnoughCrystals()
    {
        var player = NewRun(Scenes.Level);
        CrystalTracker.crystals = 1;
        // With 1 crystal the dash, which costs 2, does not start; with 3 crystals the gun, which
        // costs 4, fires nothing and spends nothing.
        Press(KeyCode.LeftShift);
        Assert.False(player.GetComponent<PlayerMechanics>().dashing);
        CrystalTracker.crystals = 3;
        Click(1, 960, 0);
        Assert.Null(GameObject.FindGameObjectWithTag("PlayerBullet"));
        Assert.Equal(3, CrystalTracker.crystals);
    }

    [Fact]
    public void KeyDoorOpensOnlyWithThreeKeys()
    {
        var player = NewRun(Scenes.BossRoom);
        Door.keysCollected = 2;
        player.transform.position = new Vector3(8, 3.9f);
        Input.axes["Vertical"] = 1;
        Wait(.5f);
        Assert.Equal(Scenes.BossRoom, Scene);
        Door.keysCollected = 3;
        // The stub sends enter messages only on the first frame of a contact. So the player steps
        // back and up again; staying against the door once there are 3 keys would not be noticed.
        Input.axes["Vertical"] = -1;
        Wait(.2f);
        Input.axes["Vertical"] = 1;
        Wait(.7f);
        Assert.Equal(Scenes.Credits, Scene);
    }

    [Fact]
    public void PlayerBulletSurvivesMaxRicochetWallHits()
    {
        NewRun(Scenes.Level);
        Click(1, 960, 0); // straight down: walls at 3.85, 15.55 and 27.25 units
        var bullet = GameObject.FindGameObjectWithTag("PlayerBullet");
        Wait(2);
        Assert.Contains(bullet, Engine.objects);
        Wait(1);
        Assert.DoesNotContain(bullet, Engine.objects);
    }

    [Fact]
    public void TimerTextHasTheLeadingZeroAndTimeRunsOut()
    {
        NewRun(Scenes.Level);
        Timer.time = 125.7f;
        Wait(.02f);
        // 125.7 s is 2 min 5.7 s, shown as 2:05: the seconds are padded to two digits and the
        // fraction is dropped.
        Assert.Equal("2:05", GameObject.FindGameObjectWithTag("TimerText").GetComponent<TextMeshProUGUI>().text);
        Timer.time = .01f;
        // .01 s runs out within one frame, which loads the time-up scene.
        Wait(.02f);
        Assert.Equal(Scenes.TimeUp, Scene);
    }
}
