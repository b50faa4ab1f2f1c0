/*
 * Builds the game's scene in code: each public method creates GameObjects, adds engine components
 * and the game's scripts, fills the scripts' public fields and returns what a caller needs to
 * reach. Private helpers share the work of parenting, sizing colliders, placing and making
 * triggers. A GameObject joins the scene as soon as it is constructed, and the stub engine runs
 * Awake and Start only at the next Engine.Step, so every field set here is in place before those
 * run. Build wires one level from these pieces, and the tests call the pieces one by one.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's part: one method per prefab, with the fields set as the inspector would, and the level's layout.
/// Each prefab is built at the origin and then placed, so its children keep their spots.
/// </summary>
public static class Level
{
    /// <summary>
    /// SetParent keeps the world position, so a child made while its parent is at the origin gets a
    /// zero local offset.
    /// </summary>
    static GameObject Child(GameObject parent, string name, string tag = "Untagged")
    {
        var child = new GameObject(name) { tag = tag };
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Size is the full edge length, so Box(door, 3, 1, 1) reaches 1.5 either side of the centre on
    /// x. CharacterController qualifies because size sits on the Collider base.
    /// </summary>
    static T Box<T>(GameObject obj, float x, float y, float z) where T : Collider
    {
        T box = obj.AddComponent<T>();
        box.size = new Vector3(x, y, z);
        return box;
    }

    static GameObject Place(GameObject obj, Vector3 position)
    {
        obj.transform.position = position;
        return obj;
    }

    /// <summary>
    /// Move passes through triggers, and OnTriggerEnter reaches T when another collider starts to
    /// overlap the cube.
    /// </summary>
    static GameObject Trigger<T>(string name, Vector3 position, float size) where T : MonoBehaviour
    {
        var obj = new GameObject(name);
        Box<BoxCollider>(obj, size, size, size).isTrigger = true;
        obj.AddComponent<T>();
        return Place(obj, position);
    }

    public static GameObject Hud()
    {
        var hud = new GameObject("HUD");
        Child(hud, "Health Bar").AddComponent<Slider>();
        Child(hud, "Health Text").AddComponent<TextMeshProUGUI>();
        Child(hud, "Gun").AddComponent<Image>();
        return hud;
    }

    public static PlayerManager Player(Vector3 position, GameObject hud)
    {
        // The body is the moving root, holding the controller and the Player tag. The scripts sit
        // on its child, whose transform follows the body.
        var body = new GameObject("Player Body") { tag = "Player" };
        // Against a one-unit wall cube at the same height, Move keeps the centres 0.9 apart on x
        // or z. For example, z stays at most 7.1 for a wall at z 8.
        var controller = Box<CharacterController>(body, 0.8f, 1, 0.8f);
        var player = Child(body, "Player");
        // Encloses the controller's box, so sight and bullets meet it first.
        Box<BoxCollider>(Child(player, "Hitbox", "PlayerCollider"), 1.4f, 1.2f, 1.4f);
        var camera = Child(player, "Main Camera", "MainCamera");
        camera.AddComponent<Camera>();

        var manager = player.AddComponent<PlayerManager>();
        var movement = player.AddComponent<PlayerMovement>();
        movement.controller = controller;
        movement.playerSpeed = 12;
        movement.cameraAnimator = camera.AddComponent<Animator>();
        player.AddComponent<PlayerLook>().playerObject = body.transform;
        var shooting = player.AddComponent<PlayerShooting>();
        // The search starts at the HUD root and then goes through its children, so this finds the
        // Image on Gun.
        shooting.gunTexture = hud.transform.GetComponentInChildren<Image>();
        shooting.gunIdle = new Sprite();
        shooting.gunShoot = new Sprite();
        // These are live objects at the origin. The tests find copies named Blood(Clone) and
        // Debris(Clone) where shots land.
        shooting.bloodParticles = new GameObject("Blood");
        shooting.debrisParticles = new GameObject("Debris");
        player.AddComponent<PlayerHealth>().healthText = hud.transform.GetComponentInChildren<TextMeshProUGUI>();
        player.AddComponent<PlayerInteract>();
        Place(body, position);
        return manager;
    }

    public static AudioManager Audio() => new GameObject("Audio Manager").AddComponent<AudioManager>();

    public static EnemyScript Enemy(Vector3 position, Quaternion rotation)
    {
        var enemy = new GameObject("Enemy") { tag = "Enemy" };
        // The default size is 1 and the collider is solid, so Move and Raycast both stop at it. A
        // ray from the south meets its face 0.5 short of the centre.
        enemy.AddComponent<BoxCollider>();
        enemy.AddComponent<Rigidbody>();
        var script = enemy.AddComponent<EnemyScript>();
        script.deadBody = new GameObject("Dead Body");
        script.enemyIdleTex = new Sprite();
        script.enemyShootTex = new Sprite();
        var sprite = Child(enemy, "Enemy Sprite");
        sprite.AddComponent<SpriteRenderer>().sprite = script.enemyIdleTex;
        sprite.AddComponent<EnemyTextureRotator>();
        Place(enemy, position).transform.rotation = rotation;
        return script;
    }

    // Three units wide; a key of null needs none.
    public static DoorScript Door(Vector3 position, GameObject key)
    {
        var door = new GameObject("Door");
        Box<BoxCollider>(door, 3, 1, 1);
        Child(door, "Key Marker").AddComponent<SpriteRenderer>();
        var script = door.AddComponent<DoorScript>();
        script.requiresKey = key != null;
        script.key = key;
        Place(door, position);
        return script;
    }

    public static GameObject Key(Vector3 position, Color color)
    {
        GameObject key = Trigger<KeyHandler>("Key", position, 1);
        key.AddComponent<SpriteRenderer>().color = color;
        return key;
    }

    public static GameObject HealthPack(Vector3 position) => Trigger<HealthPack>("Health Pack", position, 1);

    public static GameObject Bullet(Vector3 position) => Trigger<ArcherBullet>("Archer Bullet", position, 0.2f);

    public static Minimap Minimap()
    {
        var minimap = new GameObject("Minimap");
        var script = minimap.AddComponent<Minimap>();
        script.minimapCam = Child(minimap, "Minimap Camera").AddComponent<Camera>();
        script.minimapRenderer = Child(minimap, "Minimap Image").AddComponent<RawImage>();
        return script;
    }

    public static MapGenerator Map(string imageFile)
    {
        var image = new Texture2D(2, 2);
        // The file is read from beside the program, and a missing file throws from
        // File.ReadAllBytes.
        image.LoadImage(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, imageFile)));
        var map = new GameObject("Map").AddComponent<MapGenerator>();
        map.mapImage = image;
        return map;
    }

    // Room A along the bottom, with the player, the key and the bullet; a locked door north into room B,
    // where the enemy waits; a door without a key north-east into room C, with the health pack.
    public static PlayerManager Build()
    {
        Map("map.png");
        Audio();
        Minimap();
        var player = Player(new Vector3(5, 0, 2), Hud());
        // The key is made before the locked door because the door takes it. Alpha defaults to 1.
        var key = Key(new Vector3(11, 0, 2), new Color(1, 0.8f, 0));
        Door(new Vector3(5, 0, 7), key);
        Door(new Vector3(18, 0, 7), null);
        // A yaw of 180 turns it to face south, towards room A.
        Enemy(new Vector3(5, 0, 20), Quaternion.Euler(0, 180, 0));
        HealthPack(new Vector3(18, 0, 11));
        Bullet(new Vector3(1, 0, 2));
        return player;
    }
}
