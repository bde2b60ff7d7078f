// The scenes of the game, made in code as loading their scene files would make them: the game's own
// scripts with their serialized fields set. Art is left out; sounds are blank placeholder clips.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// These five build indices are the only keys put into Engine.scenes.
    /// </summary>
    public const int Menu = 0, Level = 1, BossRoom = 2, TimeUp = 21, Credits = 22;
    const int PlayerLayer = 7, EnemyLayer = 8, WallLayer = 9, PlayerBulletLayer = 10, EnemyBulletLayer = 11, DashLayer = 12;

    public static void Register()
    {
        // The layer matrix: bullets pass those who fire them, and each other.
        Physics2D.IgnoreLayerCollision(PlayerBulletLayer, PlayerLayer);
        Physics2D.IgnoreLayerCollision(PlayerBulletLayer, PlayerBulletLayer);
        Physics2D.IgnoreLayerCollision(EnemyBulletLayer, EnemyLayer);
        Physics2D.IgnoreLayerCollision(EnemyBulletLayer, EnemyBulletLayer);
        Add(Menu, MainMenuScene);
        Add(Level, LevelScene);
        Add(BossRoom, BossRoomScene);
        // The time-up scene holds only a Restart object whose LoadScene goes back to the level.
        Add(TimeUp, () => Make("Restart", 0, 0).AddComponent<LoadScene>().sceneNumber = Level);
        Add(Credits, CreditsScene);
    }

    /// <summary>
    /// Wraps each builder so that "Scene n loaded" reaches standard output before its objects are
    /// made; Engine.Load calls it after clearing the old scene.
    /// </summary>
    static void Add(int buildIndex, Action build) => Engine.scenes[buildIndex] = () =>
    {
        Console.WriteLine($"Scene {buildIndex} loaded");
        build();
    };

    static void MainMenuScene()
    {
        // Start and Quit carry the same MainMenu script and differ only in name and height.
        Make("Start", 0, 1).AddComponent<MainMenu>();
        Make("Quit", 0, -1).AddComponent<MainMenu>();
        Make("Credits", 0, -2).AddComponent<LoadScene>().sceneNumber = Credits;
    }

    static void LevelScene()
    {
        Shared();
        var pillager = Enemy("Pillager", 6, 3, 1);
        pillager.AddComponent<Animator>();
        pillager.AddComponent<RangedEnemy>().Set("projectile", EnemyBullet());
        // The rifle is a child of the pillager and the sprite a child of the rifle, so both follow
        // the pillager's moves; the sprite sits 0.5 to the rifle's right.
        var rifle = Make("Rifle", 6, 3, pillager.transform);
        rifle.AddComponent<PillagerGunRotate>();
        Make("Rifle Sprite", 6.5f, 3, rifle.transform).AddComponent<SpriteRenderer>();
        // Each EnemyBullet call makes a separate bullet prefab, so the two enemies do not share
        // one.
        Enemy("Charger", -6, 3, 1).AddComponent<ChargeEnemy>().Set("projectile", EnemyBullet());
        KeyAt(0, 4, -2);
        Box(Make("Pit", -3, -2), 1.5f, 1.5f, true).gameObject.AddComponent<Pit>().Set("pitSound", Clip("Pit", .5f));
        // Door pairs match across scenes: this top door is 1 and leads to door 2, and the boss
        // room's bottom door is 2 and leads to door 1.
        DoorAt("Door", 0, 5, BossRoom, 1, 2);
        Make("Message", 0, 0).AddComponent<Message>();
    }

    static void BossRoomScene()
    {
        // Shared returns the player, which the boss gets below as its target.
        var player = Shared();
        var mine = Make("Mine", 0, 0);
        Animate(mine, "Mine", 1);
        var explosion = Make("Mine Explosion", 0, 0);
        Box(explosion, 2, 2, true);
        explosion.AddComponent<MineExplosion>();
        // The event at .5, the end of the half-second clip, sends the message Destroy.
        Animate(explosion, "Explosion", .5f).AddEvent(new AnimationEvent { time = .5f, functionName = "Destroy" });
        // The explosion is not a child of the mine, so Clone leaves a cloned mine's mineExplosion
        // pointing at this explosion prefab.
        mine.AddComponent<Mine>().mineExplosion = explosion;
        // Prefab takes both trees out of Engine.objects, so neither is shown, found or stepped;
        // they serve only as originals for Instantiate.
        Engine.Prefab(mine);
        Engine.Prefab(explosion);
        // Set returns the component, which lets the boss's private fields be chained.
        Enemy("Boss", -5, 3, 2).AddComponent<BossEnemy>().Set("player", player.transform).Set("bullet", EnemyBullet()).Set("mine", mine);
        var shuriken = Make("Shuriken", 2, 0).AddComponent<Shuriken>();
        shuriken.speed = 2;
        shuriken.width = 2;
        shuriken.height = 1;
        shuriken.gameObject.AddComponent<SpriteRenderer>();
        // Keys 1 and 2 lie in the boss room's bottom corners; key 0 is in the level.
        KeyAt(1, -6, -4);
        KeyAt(2, 6, -4);
        DoorAt("Door", 0, -5, Level, 2, 1);
        // The key door's box is solid, not a trigger, because isKeyDoor is true.
        DoorAt("Key Door", 8, 5, Credits, 3, 0, true);
    }

    static void CreditsScene()
    {
        var credits = Make("Credits", 0, 0).AddComponent<CreditsSystem>();
        credits.teamCreds1 = Make("Team Credits 1", 0, 0);
        credits.teamCreds2 = Make("Team Credits 2", 0, 0);
        credits.instructorCreds = Make("Instructor Credits", 0, 0);
        credits.schoolCreds = Make("School Credits", 0, 0);
        // Only the first team page starts active; the other three pages start hidden.
        credits.teamCreds2.SetActive(false);
        credits.instructorCreds.SetActive(false);
        credits.schoolCreds.SetActive(false);
        credits.fade = Make("Fade", 0, 0).AddComponent<Animator>();
    }

    // What the level scenes share: camera, sound, screen fade, health and timer bars, crystal icons,
    // the sword's swipe, the dash trigger, the player and the walls of a room 20 x 12 about the origin.
    static GameObject Shared()
    {
        // The MainMenuCamera tag is what Camera.main searches for.
        Make("Main Camera", 0, 0, tag: "MainCamera").AddComponent<Camera>();
        var sound = Make("SoundManager", 0, 0);
        // The AudioSource is on the same object as the SoundManager, which sets Instance in its
        // Awake on the first step.
        sound.AddComponent<SoundManager>().EffectsSource = sound.AddComponent<AudioSource>();
        Make("Fade", 0, 0).AddComponent<Animator>();
        Make("HealthBar", -6, 5).AddComponent<Slider>();
        var timer = Make("Timer", 5.2f, 5);
        timer.AddComponent<Timer>();
        // The 5 by .3 scale shows in Show's output, which prints any scale other than 1.
        timer.transform.localScale = new Vector3(5, .3f, 1);
        Make("Timer Back", 5.2f, 5).AddComponent<TimerBackScript>();
        // The tag lets FindGameObjectWithTag reach this text.
        Make("TimerText", 5.2f, 5.5f, tag: "TimerText").AddComponent<TextMeshProUGUI>();
        var tracker = Make("Crystals", -6, 5.5f).AddComponent<CrystalTracker>();
        // Fills fields crystal1 to crystal5 with icons at x = -7.5, -7, -6.5, -6 and -5.5.
        for (int i = 1; i <= 5; i++)
            tracker.Set("crystal" + i, Make("Crystal " + i, -8 + i * .5f, 5.5f));
        var swipe = Make("Sword Swipe", 0, -2);
        swipe.AddComponent<SwordCollision>();
        swipe.AddComponent<Swipe>();
        Box(swipe, 2, 2, true);
        var dashTrigger = Make("DashTrigger", 0, -2);
        dashTrigger.AddComponent<Rigidbody2D>();
        dashTrigger.AddComponent<DashTriggerMechanics>();

        // On PlayerBulletLayer the bullet passes through the player and other player bullets, by
        // the matrix set in Register.
        var playerBullet = Make("Player Bullet", 0, 0, tag: "PlayerBullet", layer: PlayerBulletLayer);
        playerBullet.AddComponent<Rigidbody2D>();
        // Bounciness 1 makes the bullet rebound off walls with full speed.
        Box(playerBullet, .3f, .3f).sharedMaterial = new PhysicsMaterial2D { bounciness = 1 };
        playerBullet.AddComponent<PlayerBullet>().Set("maxRicochet", 2);
        Engine.Prefab(playerBullet);

        var player = Make("Player", 0, -2, tag: "Player", layer: PlayerLayer);
        player.AddComponent<Rigidbody2D>();
        Box(player, 1, 1);
        player.AddComponent<PlayerMechanics>().Set("footsteps", new[] { Clip("Footstep 1", .3f), Clip("Footstep 2", .3f) }).Set("dashClip", Clip("Dash", .2f));
        player.AddComponent<PlayerHealth>().deathClip = Clip("Death", 1);
        player.AddComponent<Animator>();
        player.AddComponent<PlayerSprite>();
        player.AddComponent<PlayerGun>().Set("bullet", playerBullet).Set("bulletSpeed", 10f).Set("gunClip", Clip("Gun", .3f));
        player.AddComponent<PlayerCrystal>().crystal = 5;
        Make("Player Sprite", 0, -2, player.transform).AddComponent<SpriteRenderer>();
        var dash = Make("Dash Collision", 0, -2, player.transform, layer: DashLayer);
        dash.AddComponent<DashCollision>();
        // The dash box, 1.2 square on its own layer, is a trigger a little larger than the
        // player's solid 1 by 1 box.
        Box(dash, 1.2f, 1.2f, true);
        var sword = Make("Sword", 0, -2, player.transform);
        sword.AddComponent<Animator>();
        sword.AddComponent<SpriteRenderer>();
        sword.AddComponent<SwordMechanics>().Set("slash", Clip("Slash", .3f));

        // Each wall is 4 thick and centred 2 beyond the room's edge: the left wall at x -12 spans
        // -14 to -10, and the top at y 8 spans 6 to 10, leaving inner faces at x ±10 and y ±6.
        foreach (var (x, y, w, h) in new[] { (-12f, 0f, 4f, 16f), (12f, 0f, 4f, 16f), (0f, 8f, 28f, 4f), (0f, -8f, 28f, 4f) })
            Box(Make("Wall", x, y, tag: "Wall", layer: WallLayer), w, h);
        return player;
    }

    static GameObject Enemy(string name, float x, float y, float size)
    {
        // Enemies are solid squares of side size on EnemyLayer, which enemy bullets pass through.
        var enemy = Make(name, x, y, layer: EnemyLayer);
        enemy.AddComponent<Rigidbody2D>();
        Box(enemy, size, size);
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<EnemyHealth>();
        return enemy;
    }

    static GameObject EnemyBullet()
    {
        var bullet = Make("Bullet", 0, 0, tag: "EnemyBullet", layer: EnemyBulletLayer);
        bullet.AddComponent<Rigidbody2D>();
        Box(bullet, .3f, .3f);
        bullet.AddComponent<RangedBullet>();
        Engine.Prefab(bullet);
        return bullet;
    }

    static void KeyAt(int id, float x, float y)
    {
        // The key is a 1 by 1 trigger with a half-second pickup sound.
        var key = Box(Make("Key " + id, x, y), 1, 1, true).gameObject.AddComponent<Key>();
        key.id = id;
        key.keyPickup = Clip("Key Pickup", .5f);
    }

    // Its spawn point, child 0, stands 1.5 towards the room's centre, outside its collider.
    // A key door is solid.
    static void DoorAt(string name, float x, float y, int scene, int thisDoor, int teleportDoor, bool isKeyDoor = false)
    {
        var door = Make(name, x, y);
        // For the door at y 5 the spawn is at 5 - 1.5 = 3.5, below the box's span of 4.5 to 5.5;
        // for y -5 it is at -3.5. A door on y 0 would get its spawn on itself.
        Make(name + " Spawn", x, y - Math.Sign(y) * 1.5f, door.transform);
        // Ordinary doors are triggers and key doors are solid.
        Box(door, 2, 1, !isKeyDoor);
        door.AddComponent<Door>().Set("scene", scene).Set("thisDoor", thisDoor).Set("teleportDoor", teleportDoor).isKeyDoor = isKeyDoor;
    }

    static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.position = new Vector3(x, y);
        // x and y are world coordinates even for children: the position is set before the parent
        // is attached, and SetParent keeps it.
        go.transform.SetParent(parent);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Adds an Animator holding one clip and returns the clip, so callers can add events to it.
    /// </summary>
    static AnimationClip Animate(GameObject go, string clip, float length)
    {
        var c = new AnimationClip { name = clip, length = length };
        go.AddComponent<Animator>().clips.Add(c);
        return c;
    }

    /// <summary>
    /// Makes a blank mono clip of length seconds at 44100 samples per second, not streamed: .5
    /// gives 22050 samples.
    /// </summary>
    static AudioClip Clip(string name, float length) => AudioClip.Create(name, (int)(length * 44100), 1, 44100, false);
}
