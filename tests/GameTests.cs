/*
 * Drives the example's prefabs through the stub engine and checks the results of the game's
 * scripts. Because xUnit makes a new instance for each test, the constructor resets the static
 * scene, the time step and the console before every test. Console output goes to a buffer, where
 * Played counts the "Playing" lines printed by the AudioSource stub. Hold and Click write the
 * static Input and step frames, so a test's numbers are frame counts at 1/60 s unless the test
 * changes Time.deltaTime.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does: each builds a small scene from the example's prefabs, sets the input and runs frames.
/// </summary>
public class GameTests
{
    readonly StringWriter console = new StringWriter();

    public GameTests()
    {
        // Clear comes first because the scene is static. deltaTime is reset because one test
        // changes it.
        Engine.Clear();
        Time.deltaTime = 1 / 60f;
        Console.SetOut(console);
        Level.Audio();
    }

    /// <summary>
    /// Trim drops a trailing \r, so lines match with either newline style. Only whole lines are
    /// counted.
    /// </summary>
    int Played(string clip) => console.ToString().Split('\n').Count(line => line.Trim() == "Playing " + clip);

    static PlayerManager Player() => Level.Player(Vector3.zero, Level.Hud());

    static GameObject Wall(float x, float z)
    {
        GameObject wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
        wall.tag = "Wall";
        wall.transform.position = new Vector3(x, 0, z);
        return wall;
    }

    /// <summary>
    /// The axis goes back to 0 without running a frame, so the next Step sees no input.
    /// </summary>
    static void Hold(string axis, float value, int frames)
    {
        Input.axes[axis] = value;
        Engine.Step(frames);
        Input.axes[axis] = 0;
    }

    /// <summary>
    /// Step clears mouseDown after its first frame, so this is exactly one click.
    /// </summary>
    static void Click()
    {
        Input.mouseDown = true;
        Engine.Step();
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{actual} is not {expected}");

    [Fact]
    public void MapImageBecomesWallsAtBlackPixels()
    {
        MapGenerator map = Level.Map("tiny.png");
        // Step runs the new script's Awake and Start, which the stub holds back until a frame
        // runs.
        Engine.Step();
        // Black pixels map their column to world x and their row, counted from the bottom, to
        // world z. So the top-right black pixel gives (2, 0, 1) and the bottom-left one gives (0,
        // 0, 0). Grey gives no wall.
        var walls = Engine.objects.Where(o => o.name == "Cube(Clone)").ToList();
        // tiny.png, top row: white, white, black; bottom row: black, grey, white.
        Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(2, 0, 1) }, walls.Select(w => w.transform.position));
        Assert.All(walls, w => Assert.True(w.CompareTag("Wall") && w.transform.parent == map.transform));
    }

    [Fact]
    public void WalkingMovesForwardUntilAWall()
    {
        PlayerManager player = Player();
        Wall(0, 8);
        // 30 frames of 1/60 s at speed 12 cover 6 units, which is short of the wall.
        Hold("Vertical", 1, 30);
        Near(new Vector3(0, 0, 6), player.transform.position);
        Assert.True(player.playerMovement.cameraAnimator.GetBool("isWalking"));
        // Steps of 0.2 go from 6.2 up to 7.0. The next one, to 7.2, would leave the player 0.8
        // from the wall, inside the 0.9 reach, so Move refuses it and the player stays put.
        Hold("Vertical", 1, 30);
        Assert.InRange(player.transform.position.z, 6.9f, 7.1f);
        Assert.False(player.playerMovement.cameraAnimator.GetBool("isWalking"));
    }

    [Fact]
    public void MouseTurnsTheBody()
    {
        PlayerManager player = Player();
        Hold("Mouse X", 2, 10); // 2 × 1/60 × 150 = 5° a frame
        Near(Quaternion.Euler(0, 50, 0) * Vector3.forward, player.playerLook.playerObject.forward);
        Hold("Mouse X", 2, 10);
        Near(Quaternion.Euler(0, 100, 0) * Vector3.forward, player.transform.forward);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void ShotsHurtThenKillEnemiesOrHitWalls()
    {
        PlayerShooting gun = Player().GetComponent<PlayerShooting>();
        EnemyScript enemy = Level.Enemy(new Vector3(0, 0, 8), Quaternion.identity); // facing away, unaware
        Wall(0, 12);
        Click();
        Assert.Equal(1, Played("gunShoot"));
        Assert.Same(gun.gunShoot, gun.gunTexture.sprite);
        // The first hit is the enemy's south face, 0.5 before its centre at z 8.
        Near(new Vector3(0, 0, 7.5f), GameObject.Find("Blood(Clone)").transform.position);
        Engine.Step(20);
        Click(); // 0.35 s later, within the cooldown
        Assert.Equal(1, Played("gunShoot"));
        Engine.Step(9);
        Assert.Same(gun.gunIdle, gun.gunTexture.sprite);
        Assert.Contains(enemy.gameObject, Engine.objects);
        // This second hit, 31 frames after the first, removes the enemy.
        Click();
        Assert.DoesNotContain(enemy.gameObject, Engine.objects);
        Near(new Vector3(0, 0.25f, 8), GameObject.Find("Dead Body(Clone)").transform.position);
        Engine.Step(30);
        // With the enemy gone, the ray reaches the wall's face at z 11.5.
        Click();
        Near(new Vector3(0, 0, 11.5f), GameObject.Find("Debris(Clone)").transform.position);
    }

    [Fact]
    public void DamageAndHealingShowOnTheHud()
    {
        PlayerHealth health = Player().GetComponent<PlayerHealth>();
        Engine.Step();
        health.TakeDamage(50);
        // Health starts at 200, so 50 damage leaves 150 on both the bar and the text.
        Assert.Equal(150, GameObject.Find("Health Bar").GetComponent<Slider>().value);
        Assert.Equal("150", health.healthText.text);
        health.Heal(75);
        // Healing is capped at 200: 150 + 75 gives 200, not 225.
        Assert.Equal(200, health.playerHealth);
        health.TakeDamage(200);
        health.TakeDamage(5);
        // Health stops at 0, and the death sound plays only once across both hits.
        Assert.Equal("0", health.healthText.text);
        Assert.Single(console.ToString().Split('\n'), line => line.StartsWith("Playing playerDeath_"));
    }

    [Fact]
    public void HealthPackHealsOnlyAHurtPlayer()
    {
        PlayerHealth health = Player().GetComponent<PlayerHealth>();
        GameObject first = Level.HealthPack(new Vector3(0, 0, 3)), second = Level.HealthPack(new Vector3(0, 0, 6));
        // 15 frames carry the player 3 units onto the first pack while at full health, and the
        // pack stays.
        Hold("Vertical", 1, 15);
        Assert.Contains(first, Engine.objects);
        health.TakeDamage(100);
        // The player still overlaps the first pack, and SendTriggers sends OnTriggerEnter only
        // when an overlap begins. So only the second pack heals: 100 + 75 = 175.
        Hold("Vertical", 1, 15);
        Assert.Equal(175, health.playerHealth);
        Assert.DoesNotContain(second, Engine.objects);
    }

    [Fact]
    public void LockedDoorOpensOnlyWithItsKey()
    {
        Player();
        GameObject key = Level.Key(new Vector3(10, 0, 0), Color.green);
        DoorScript locked = Level.Door(new Vector3(0, 0, 5), key);
        DoorScript open = Level.Door(new Vector3(5, 0, -3), null); // near all the way
        GameObject marker = open.transform.GetChild(0).gameObject;
        Engine.Step(120);
        Assert.Equal(1, Played("doorLocked"));
        Near(new Vector3(0, 0, 5), locked.transform.position);
        Assert.Equal(Color.green, locked.transform.GetChild(0).GetComponent<SpriteRenderer>().color);
        Near(new Vector3(5, -4, -3), open.transform.position);
        Assert.DoesNotContain(marker, Engine.objects);
        Hold("Horizontal", 1, 50); // onto the key
        Assert.Equal(1, Played("keyPickup"));
        Assert.DoesNotContain(key, Engine.objects);
        // Back at the origin with the key held, the locked door opens. That makes two doorOpen
        // plays, counting the keyless door's earlier one.
        Hold("Horizontal", -1, 50);
        Engine.Step(60);
        Near(new Vector3(0, -4, 5), locked.transform.position);
        Assert.Equal(2, Played("doorOpen"));
        Hold("Horizontal", 1, 50);
        Engine.Step(60);
        Near(new Vector3(0, 0, 5), locked.transform.position);
        Assert.Equal(1, Played("doorClose"));
    }

    [Fact]
    public void EnemySeesClosesInAndShootsOnCooldown()
    {
        Time.deltaTime = 1 / 120f; // the cooldown is 3.2 s at any frame rate
        PlayerHealth health = Player().GetComponent<PlayerHealth>();
        EnemyScript enemy = Level.Enemy(new Vector3(0, 0, 20), Quaternion.Euler(0, 180, 0));
        SpriteRenderer sprite = enemy.GetComponentInChildren<SpriteRenderer>();
        Engine.Step();
        Assert.Equal(195, health.playerHealth);
        Assert.Same(enemy.enemyShootTex, sprite.sprite);
        // After 381 frames, 3.175 s in, the player is still inside the 3.2 s cooldown.
        Engine.Step(380);
        Assert.InRange(enemy.transform.position.z, 10, 11);
        Assert.Equal(195, health.playerHealth);
        // After 387 frames, 3.225 s, the cooldown has passed and the second shot lands.
        Engine.Step(6);
        Assert.Equal(190, health.playerHealth);
        Engine.Step(260);
        Assert.Same(enemy.enemyIdleTex, sprite.sprite);
    }

    [Fact]
    public void EnemyIsBlindBehindWallsAndBehindItselfBeyondSixUnits()
    {
        Player();
        EnemyScript walled = Level.Enemy(new Vector3(0, 0, 20), Quaternion.Euler(0, 180, 0));
        Wall(0, 10).GetComponent<BoxCollider>().size = new Vector3(9, 1, 1);
        // This enemy faces +x, away from the player, 8 units off.
        EnemyScript far = Level.Enemy(new Vector3(8, 0, 0), Quaternion.Euler(0, 90, 0));
        // This enemy also faces away, but only 5 units off, within six.
        EnemyScript near = Level.Enemy(new Vector3(-5, 0, 0), Quaternion.Euler(0, -90, 0));
        Engine.Step(60);
        Assert.False(walled.seenPlayer || far.seenPlayer);
        Assert.True(near.seenPlayer);
        Assert.InRange(near.transform.position.x, -10.999f, -10);
        // The far enemy's sprite points from x 8 back towards the player at the origin.
        Near(new Vector3(-1, 0, 0), far.enemyTexture.transform.forward);
    }

    [Fact]
    public void BulletFliesToWhereThePlayerStoodWhenItSpawned()
    {
        PlayerManager player = Player();
        GameObject first = Level.Bullet(new Vector3(0, 0, 4));
        // One hit takes health from 200 to 135, and the bullet is gone.
        Engine.Step(60);
        Assert.Equal(135, player.playerHealth.playerHealth);
        Assert.DoesNotContain(first, Engine.objects);
        GameObject late = Level.Bullet(new Vector3(0, 0, -4));
        Engine.Step();
        // The body jumps to x 3 through its transform, not through Move, after the late bullet has
        // spawned.
        player.playerLook.playerObject.position = new Vector3(3, 0, 0);
        Wall(5, 0);
        GameObject walled = Level.Bullet(new Vector3(7, 0, 0));
        Engine.Step(90);
        // Neither of the later bullets hurts the moved player, and both are removed.
        Assert.Equal(135, player.playerHealth.playerHealth);
        Assert.DoesNotContain(late, Engine.objects);
        Assert.DoesNotContain(walled, Engine.objects);
    }

    [Fact]
    public void SoundsAreRegisteredAndPlayedByName()
    {
        // A frame runs the audio manager's Awake and Start before the clips are checked.
        Engine.Step();
        AudioManager audio = AudioManager.instance;
        Assert.Equal(17, audio.audioClipObjects.Count);
        Assert.Contains(audio.audioClipObjects, clip => clip.name == "playerDeath_3");
        audio.PlayAudioClip("keyPickup", 1, false);
        Assert.Equal("keyPickup", audio.GetComponent<AudioSource>().clip.name);
        Assert.Equal(1, Played("keyPickup"));
        Engine.Step(7); // the clip's 0.1 s
        // The source is removed once the clip's length has passed: 7 frames, about 0.117 s.
        Assert.Null(audio.GetComponent<AudioSource>());
        Assert.Throws<NullReferenceException>(() => audio.PlayAudioClip("missing", 1, false));
    }

    [Fact]
    public void MinimapRendersIntoTheRawImage()
    {
        Minimap minimap = Level.Minimap();
        Engine.Step();
        RenderTexture texture = minimap.minimapCam.targetTexture;
        Assert.Equal((Screen.width, Screen.height), (texture.width, texture.height));
        Assert.Same(texture, minimap.minimapRenderer.texture);
    }
}
