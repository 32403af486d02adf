/*
 * Builds every scene in code rather than from assets. Register maps the names Title, Level and
 * Terrain to builder methods in SceneManager.scenes, and each entry clears the shared player field
 * before it runs its builder. The builders make GameObjects through Make, Box, Label and Prefab,
 * set the public fields of gameplay components, and connect their events with lambdas, so all of a
 * level's wiring lives here. Level is the only builder that assigns player, which Status reads to
 * report the active scene, the time and the player's position. Register has to run before any of
 * these names is loaded, since nothing else here fills the dictionary.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer index given to each walkable box in Level. The player's ground mask is built from it
    /// as 1 &lt;&lt; 8 = 256, so only boxes placed on layer 8 count as ground.
    /// </summary>
    public const int GroundLayer = 8;

    /// <summary>
    /// Assigned only by Level and reset to null before every build, so after Title or Terrain it
    /// stays null and Status reports "none".
    /// </summary>
    public static Movement player;

    public static void Register()
    {
        Add("Title", Title);
        Add("Level", Level);
        Add("Terrain", Terrain);
    }

    static void Add(string name, Action build)
    {
        // Uses indexer assignment, so adding a name twice keeps the later builder instead of
        // throwing.
        SceneManager.scenes[name] = () =>
        {
            // Cleared before the build so that a Movement from the previous scene is never
            // reported as the current player.
            player = null;
            build();
        };
    }

    public static string Status()
    {
        var where = "none";
        // The object cast compares the reference alone and skips UnityEngine.Object's overloaded
        // equality. The overloaded test on the next line then tells a destroyed player apart from
        // one that was never created.
        if ((object)player != null)
        {
            var p = player.transform.position;
            where = player == null ? "destroyed" : FormattableString.Invariant($"{p.x:F2},{p.y:F2},{p.z:F2}");
        }
        // Invariant formatting keeps the decimal point a dot in every culture, for example "Level
        // t=3.50 player=0.00,1.00,0.00".
        return FormattableString.Invariant($"{SceneManager.GetActiveScene().name} t={Time.time:F2} player={where}");
    }

    static Vector3 V(float x, float y, float z)
    {
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Passing active as false gives an object that exists but is inactive. Level uses this for
    /// labels, effects and the timer, which events switch on later.
    /// </summary>
    static GameObject Make(string name, Vector3 position, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The collider is centred on position, so a box of height 1 at y = -0.5 has its top face at y
    /// = 0. Trigger boxes serve as zones rather than as solid ground.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false, int layer = 0)
    {
        var go = Make(name, position);
        go.layer = layer;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Label(string name, string text, bool active = true)
    {
        var go = Make(name, Vector3.zero, active);
        go.AddComponent<Text>().text = text;
        return go;
    }

    static void Fade()
    {
        var fade = Make("Fade", Vector3.zero);
        fade.AddComponent<RawImage>();
        fade.AddComponent<IntroFade>();
    }

    static void Title()
    {
        Fade();
        Label("Story", "The world came loose. Screw it back together.").AddComponent<ScrollText>();
        var logo = new GameObject("Logo");
        logo.AddComponent<RectTransform>();
        var slide = logo.AddComponent<UIInterpolate>();
        slide.moveDir = new Vector2(0, 50);
        slide.moveTime = 1;
        slide.delay = 1;
        // The keys map 0 to 1, 0.5 to 0.2 and 1 to 0, so the value drops by 0.8 in the first half
        // and by only 0.2 in the second.
        slide.curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0.2f), new Keyframe(1, 0));
        Make("Start", Vector3.zero).AddComponent<StartGame>().gameScene = "Level";
    }

    static void Level()
    {
        Fade();
        // A box 2 high centred at y = 1 spans y 0 to 2, so the player starts resting on
        // GroundStart's top face at y = 0.
        var body = Box("Player", V(0, 1, 0), V(1, 2, 1));
        body.AddComponent<Rigidbody>();
        player = body.AddComponent<Movement>();
        player.speed = 5;
        player.jumpSpeed = 8;
        player.upGravity = 20;
        player.downGravity = 30;
        player.diveSpeed = 15;
        player.groundLayer = new LayerMask { value = 1 << GroundLayer };
        player.screwSound = Make("ScrewSound", Vector3.zero, false);
        player.animator = body.AddComponent<Animator>();

        var rig = Make("CameraRig", V(0, 1, 0));
        rig.AddComponent<CameraFollow>().player = body;
        var camera = Make("Camera", V(0, 5, -8));
        camera.AddComponent<Camera>();
        camera.transform.SetParent(rig.transform);

        Make("RespawnManager", Vector3.zero).AddComponent<RespawnManager>().deathEffect = Make("DeathEffect", Vector3.zero, false);

        // Spans x -5 to 5 and z -10 to 20. GroundScrew below starts at z 22, which leaves a 2-unit
        // gap.
        Box("GroundStart", V(0, -0.5f, 5), V(10, 1, 30), layer: GroundLayer);
        Box("Wall", V(4, 1.5f, 0), V(1, 3, 4));
        Box("Instruction", V(0, 1, 6), V(10, 2, 2), true).AddComponent<InstructionDialog>().instruction =
            Label("InstructionText", "Jump twice to double jump; Dive in the air over a screw.", false);

        Box("GroundScrew", V(0, -0.5f, 31), V(10, 1, 18), layer: GroundLayer);
        var screw = Box("Screw", V(0, 0.5f, 26), V(1, 1, 1), layer: GroundLayer).AddComponent<Screwable>();
        screw.screwLength = 1;
        Box("Checkpoint", V(0, 1, 30), V(10, 2, 1), true).AddComponent<Checkpoint>();
        // At its start the 3-long plank spans z 40 to 43; placed at ElevatorEnd (z 52.5) it would
        // span z 51 to 54. Those ends meet GroundScrew's end at z 40 and GroundEnd's start at z
        // 54. Because plank is the box's own transform, the collider itself is what moves.
        var elevator = Box("Elevator", V(0, -0.25f, 41.5f), V(3, 0.5f, 3), layer: GroundLayer).AddComponent<Elevator>();
        elevator.plank = elevator.transform;
        elevator.endPointObject = Make("ElevatorEnd", V(0, -0.25f, 52.5f)).transform;
        elevator.speed = 3;
        // Starts disabled, so it gets no Update calls until the screw raises screwEvent and the
        // listener below enables it.
        elevator.enabled = false;
        screw.screwEvent.AddListener(s => elevator.enabled = true);

        Box("GroundEnd", V(45, -0.5f, 59), V(100, 1, 10), layer: GroundLayer);
        var turn = Box("CameraTurn", V(0, 1, 59), V(10, 2, 2), true);
        // A 90-degree turn about the up axis rotates the box's local extents, so its 10-unit width
        // runs along world z and covers z 54 to 64, the same span as GroundEnd.
        turn.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        turn.AddComponent<CameraTurnZone>();

        var belt = Box("Belt", V(15, 0.75f, 59), V(6, 1.5f, 10), true);
        // After the same turn, the belt's 10-unit local depth runs along world x (10 to 20) and
        // its 6-unit width runs along z (56 to 62).
        belt.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        var scroller = belt.AddComponent<TransportbandScroller>();
        scroller.forward = true;
        scroller.scrollSpeed = 1;
        scroller.scalar = 3;
        scroller.transportbandTextureObject = Make("BeltSurface", V(15, 0, 59));
        scroller.transportbandTextureObject.AddComponent<MeshRenderer>().material = new Material();
        var crate = Box("Crate", V(13, 0.5f, 62), V(1, 1, 1));
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<ResetOnR>();

        // Built as a template: its components are added first, then the object is deactivated and
        // handed to the enemy through the bullet field.
        var bullet = Box("Bullet", Vector3.zero, V(0.3f, 0.3f, 0.3f), true);
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<Bullet>();
        bullet.SetActive(false);
        var enemyBody = Box("Enemy", V(34, 0.5f, 59), V(1, 1, 1));
        enemyBody.AddComponent<Rigidbody>();
        var enemy = enemyBody.AddComponent<Enemy>();
        enemy.bullet = bullet;
        enemy.bulletSpeed = 10;
        enemy.shootInterval = 1;
        enemy.minRange = 2;
        enemy.maxRange = 10;
        enemy.walkSpeed = 1;
        enemy.shoots = true;
        enemy.walks = true;
        var heal = Box("HealScrew", V(26, 0.5f, 62), V(1, 1, 1), layer: GroundLayer).AddComponent<Screwable>();
        heal.screwLength = 1;
        heal.screwEvent.AddListener(s => enemy.Heal());
        // Enabled from creation, like any added component. The dialog chain below turns it off and
        // later back on.
        var slowMo = Box("SlowMo", V(29, 1.5f, 59), V(2, 3, 10), true).AddComponent<SlowMoOnTrigger>();
        slowMo.slowTimeScale = 0.3f;

        Box("Spikes", V(45, 0.5f, 56), V(2, 1, 2)).AddComponent<KillOnPlayerTouch>();
        Box("SpikeTrap", V(45, 0.5f, 62), V(2, 1, 2), true).AddComponent<KillOnPlayerTouch>();

        var pounder = Make("Pounder", V(55, 0, 59)).AddComponent<PoundMover>();
        pounder.pounder = Box("PounderHead", V(55, 4, 59), V(2, 2, 2), true).transform;
        pounder.pounder.gameObject.AddComponent<DeadlyPounder>();
        pounder.endPositionObject = Make("PounderEnd", V(55, 1, 59)).transform;
        pounder.upTime = 1;
        pounder.downSpeed = 10;
        pounder.downTime = 0.5f;
        pounder.upSpeed = 2;

        var danger = Make("Danger", V(65, 1, 56)).AddComponent<LinearMovingDanger>();
        danger.damager = Box("Blade", V(65, 1, 56), V(1, 1, 1), true);
        danger.damager.AddComponent<KillOnPlayerTouch>();
        danger.endPointObject = Make("DangerEnd", V(65, 1, 62)).transform;
        danger.period = 2;
        danger.rotations = 1;

        var block = Box("MovingBlock", V(75, 1, 56), V(2, 0.5f, 2), layer: GroundLayer).AddComponent<MovingBlock>();
        block.speed = 0.02f;
        block.time = 2;
        Make("Spinner", V(75, 2, 62)).AddComponent<Rotate>().speed = 90;

        // The wiring below runs in this order: the first use of the screw activates the timer
        // object; the timer's trigger disables slow motion and shows the dialog; the dialog's
        // onFinish re-enables slow motion and shows this hint.
        var hint = Label("Hint", "Ride the elevator across the gap.", false);
        var dialog = Label("Dialog", "Something moved. Press Jump.", false);
        var onFinish = dialog.AddComponent<Dialog>().onFinish;
        onFinish.AddListener(() => slowMo.enabled = true);
        onFinish.AddListener(() => hint.SetActive(true));
        var timer = Make("DialogTimer", Vector3.zero, false).AddComponent<DelayedTrigger>();
        timer.delay = 1;
        timer.trigger.AddListener(() => slowMo.enabled = false);
        timer.trigger.AddListener(() => dialog.SetActive(true));
        screw.screwEventFirstTime.AddListener(s => timer.gameObject.SetActive(true));

        // This trigger leads back to the title scene by name, so that name must already have been
        // added by Register.
        Box("Exit", V(90, 1, 59), V(2, 2, 10), true).AddComponent<SwitchScene>().sceneName = "Title";
    }

    /// <summary>
    /// The mesh sits on an inactive object, so the generators receive it as a template that is not
    /// itself active.
    /// </summary>
    static GameObject Prefab(string name, Vector3[] vertices)
    {
        var go = Make(name, Vector3.zero, false);
        go.AddComponent<MeshFilter>().mesh = new Mesh { vertices = vertices };
        return go;
    }

    static void Terrain()
    {
        // The four corners of a 1 by 1 square in the x-z plane at y = 0.
        var tile = Prefab("Tile", new[] { V(0, 0, 0), V(1, 0, 0), V(0, 0, 1), V(1, 0, 1) });
        var chunk = Prefab("Chunk", new Vector3[0]);
        chunk.AddComponent<MeshCollider>();
        // One sand material is both the chunk renderer's material and look.sand, so the two fields
        // refer to the same instance.
        var sand = new Material();
        chunk.AddComponent<MeshRenderer>().material = sand;
        var look = chunk.AddComponent<TerrainBehaviour>();
        look.grass = new Material();
        look.sand = sand;
        var waterChunk = Prefab("WaterChunk", new Vector3[0]);
        waterChunk.AddComponent<MeshRenderer>().material = new Material();

        var ground = Generator("Terrain", tile, chunk, GenerateTerrain.TerrainType.Terrain);
        // Both generators share the tile template and differ in chunk prefab and type. The water
        // generator also gets the land generator through Water.terrain.
        Generator("Water", tile, waterChunk, GenerateTerrain.TerrainType.Water).gameObject.AddComponent<Water>().terrain = ground;
    }

    static GenerateTerrain Generator(string name, GameObject tile, GameObject chunk, GenerateTerrain.TerrainType type)
    {
        var generator = Make(name, Vector3.zero).AddComponent<GenerateTerrain>();
        generator.terrainPrefab = tile;
        generator.chunkPrefab = chunk;
        generator.type = type;
        generator.chunkSize = 8;
        generator.numChunks = 2;
        return generator;
    }
}
