// Does the Unity editor's and player's part for the game, and no more: the prefabs and the two
// scenes that the editor would hold, the frame loop, and typed lines in place of the Kinect and
// the keyboard.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Windows.Kinect;

public static class Game
{
    /// <summary>
    /// Printed for any line that matches none of the commands that Main reads.
    /// </summary>
    const string Usage = "usage: joint NAME X Y Z | lost | key Space|Escape | wait SECONDS";

    /// <summary>Builds the prefabs, registers the scenes and loads the start screen.</summary>
    public static void Setup()
    {
        // Setup can run again, as each test does: it empties the engine and, since the sensor's
        // joints are static, clears them as well, so no pose left by an earlier run is still
        // tracked.
        Engine.Reset();
        KinectSensor.LoseBody();

        // Status reads the camera through Camera.main, and a player test counts the objects with
        // this tag to see that only one camera exists.
        var camera = Engine.Prefab("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<DepthOfField>();
        camera.AddComponent<ScreenOverlay>();

        // BodySourceView adds this object's position to every joint, so the prefab's height of 10
        // lifts the body. For example, a SpineBase at Kinect Y -0.3 lands at 10 + 10 × -0.3 = 7.
        var kinect = Place(Engine.Prefab("Kinect"), 0, 10, 0);
        kinect.AddComponent<BodySourceView>();
        kinect.AddComponent<KinectManager>();

        var manager = Engine.Prefab("Manager");
        // The scoop is kinematic, so Physics.Step does not pull it down. Its Rigidbody is what
        // lets it set off the start button and stove triggers, which have none, because a pair in
        // which neither side has a Rigidbody is skipped.
        var scoop = Place(Engine.Prefab("scoop"), 0, 8, 0, manager);
        scoop.AddComponent<MeshCollider>();
        scoop.AddComponent<Rigidbody>().isKinematic = true;
        var player = manager.AddComponent<PlayerManager>();
        player.cameraPrefab = camera;
        player.kinectPrefab = kinect;
        player.scoop = scoop;
        player.bottle = Place(Engine.Prefab("bottle"), -3, 8, 0, manager);
        var effects = manager.AddComponent<EffectManager>();
        effects.alcoholIncrease = 1f;
        effects.blackDecrease = 0.0005f;
        effects.maxBlur = 3f;
        effects.maxBlackness = 0.01f;
        effects.minTemp = 55f;
        effects.maxTemp = 100f;
        effects.tempDecrease = 0.05f;
        var sounds = manager.AddComponent<SoundEffect>();
        // The drinking and steam sounds get separate AudioSources, so one playing does not hold
        // back the other.
        sounds.drink = manager.AddComponent<AudioSource>();
        sounds.steaming = manager.AddComponent<AudioSource>();
        // Makes the clips drink0 and drink1, and steam0 to steam3, each 1 s long.
        sounds.drinking = Clips("drink", 2);
        sounds.steamSounds = Clips("steam", 4);

        // The Water tag is how Status counts drops. The Rigidbody is not kinematic, so
        // Physics.Step makes each drop fall.
        var drop = Engine.Prefab("Drop");
        drop.tag = "Water";
        var vetehinen = drop.AddComponent<Vetehinen>();
        vetehinen.radius = 5f;
        vetehinen.distanceLimit = 8f;
        vetehinen.tooCloseDist = 1f;
        drop.AddComponent<Rigidbody>();
        drop.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;

        var waterPs = Engine.Prefab("WaterPs");
        waterPs.AddComponent<PSystemEraser>();
        Place(Engine.Prefab("steam"), 0, 0, 0, waterPs).AddComponent<ParticleSystem>();
        Place(Engine.Prefab("splash"), 0, 0, 0, waterPs).AddComponent<ParticleSystem>();

        // The start screen: the scoop held in the button starts the game.
        Engine.scenes[0] = () =>
        {
            // Every scene needs this object: Status looks it up by name and reads its transform
            // with no null check.
            new GameObject("tempViisari");
            // The trigger box is 2 units wide, centred at (3, 12, 5). With Play's mapping, a right
            // hand at Kinect (0.3, 0.2, 1.5) lands at (3, 12, 5), inside it.
            var button = Place(new GameObject("StartButton"), 3, 12, 5);
            button.AddComponent<StartScript>();
            button.AddComponent<BoxCollider>().size = Vector3.one * 2f;
            button.GetComponent<BoxCollider>().isTrigger = true;
            var music = new GameObject("Skobe");
            music.AddComponent<AudioSource>();
            music.AddComponent<SoundManager>();
            new GameObject("GenerateManager").AddComponent<GenerateManager>().managerPrefab = manager;
        };

        // The sauna: stones on the stove, the pour zone over them, the floor, the water, the avatars.
        Engine.scenes[1] = () =>
        {
            new GameObject("tempViisari");
            var sauna = new GameObject("SaunaManager").AddComponent<SaunaManager>();
            sauna.MAX_TEMP = 1f;
            sauna.MIN_TEMP = 0.2f;
            sauna.WATER_COOL = 0.1f;
            sauna.HEATING_VAL = 0.01f;
            sauna.BASESCORE = 100f;
            sauna.waterPs = waterPs;
            sauna.kiviTexture = new Texture();
            sauna.kiviEmission = new Texture();
            sauna.scoreBoard = new GameObject("ScoreBoard").AddComponent<Text>();
            sauna.kivet = new[] { Stone(3, 5, 5), Stone(4.5f, 5, 5), Stone(2, 5, 6) };

            // The trigger spans x 1.5 to 4.5, y 8 to 10 and z 3.5 to 6.5 around (3, 9, 5). A right
            // hand at Kinect (0.3, -0.1, 1.5) lands at its centre.
            var stove = Place(new GameObject("Stove"), 3, 9, 5);
            var spawner = stove.AddComponent<WaterSpawner>();
            spawner.spawnRate = 0.25f;
            spawner.spawnPoint = Place(new GameObject("SpawnPoint"), 3, 7, 5, stove).transform;
            spawner.waterPrefab = drop;
            stove.AddComponent<BoxCollider>().size = new Vector3(3, 2, 3);
            stove.GetComponent<BoxCollider>().isTrigger = true;

            var floor = new GameObject("Floor");
            floor.tag = "env";
            // The floor has no Rigidbody, so only a drop can meet it. Their reach in y is (1 +
            // 0.3) / 2 = 0.65, so a drop centred lower than 0.65 touches the floor.
            floor.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);

            var water = Place(new GameObject("Water"), 0, 0.5f, 15);
            water.AddComponent<MeshRenderer>();
            water.AddComponent<UvOffSet_new>();

            var avatar = new GameObject("Player");
            // AddComponent returns the new Animator, so PlayerIK is wired to the Animator on its
            // own object.
            avatar.AddComponent<PlayerIK>().animator = avatar.AddComponent<Animator>();

            var mimmi = Place(new GameObject("Mimmi"), -5, 7, 5);
            var ik = mimmi.AddComponent<MimmiIKController>();
            ik.animator = mimmi.AddComponent<Animator>();
            ik.leftHandTarget = Place(new GameObject("MimmiHand"), -4, 10, 5, mimmi).transform;
            ik.lookAtTarget = Place(new GameObject("MimmiLook"), 0, 15, 0, mimmi).transform;
        };

        // Only scene 0 is loaded now; scene 1 is built when something loads it.
        Engine.Load(0);
    }

    /// <summary>
    /// Sets the world position first and then the parent. It returns the same object so that calls
    /// can be chained.
    /// </summary>
    static GameObject Place(GameObject go, float x, float y, float z, GameObject parent = null)
    {
        go.transform.position = new Vector3(x, y, z);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static AudioClip[] Clips(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i, length = 1f }).ToArray();

    /// <summary>
    /// For Physics.OverlapSphere to return these stones, a layer mask must include bit 1 &lt;&lt;
    /// 8, which is 256.
    /// </summary>
    static GameObject Stone(float x, float y, float z)
    {
        var stone = Place(new GameObject("Kivi"), x, y, z);
        stone.layer = 8;
        stone.AddComponent<Kivi>();
        stone.AddComponent<MeshRenderer>();
        stone.AddComponent<BoxCollider>();
        return stone;
    }

    /// <summary>
    /// Builds one line of fields joined by " | ". A missing sauna or music object gives "-". A
    /// missing effect, scoop, bottle or camera gives empty text, because the ?. operator yields
    /// null and concatenating null adds nothing.
    /// </summary>
    public static string Status()
    {
        var sauna = SaunaManager._instance;
        var music = GameObject.Find("Skobe");
        return string.Join(" | ",
            "scene " + Engine.scene,
            "score " + (sauna ? sauna.scoreBoard.text : "-"),
            "stones " + (sauna ? string.Join(" ", sauna.kivet.Select(k => k.GetComponent<Kivi>().temperature.ToString("F3"))) : "-"),
            "needle " + GameObject.Find("tempViisari").transform.localEulerAngles.z.ToString("F1"),
            "overlay " + UnityEngine.Object.FindObjectOfType<ScreenOverlay>()?.intensity.ToString("F4"),
            "blur " + UnityEngine.Object.FindObjectOfType<DepthOfField>()?.maxBlurSize.ToString("F2"),
            "drinking " + (EffectManager.Instance ? EffectManager.Instance.isDrinking : false),
            "music " + (music ? music.GetComponent<AudioSource>().volume.ToString("F2") : "-"),
            "drops " + GameObject.FindGameObjectsWithTag("Water").Length,
            "scoop " + GameObject.Find("scoop")?.transform.position,
            "bottle " + GameObject.Find("bottle")?.transform.position,
            "camera " + Camera.main?.transform.position);
    }

    /// <summary>
    /// Reads standard input until it ends. Only a wait command advances the engine and prints the
    /// status.
    /// </summary>
    static void Main()
    {
        Setup();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // From the third word on, each number is parsed with the invariant culture, so "0.5"
            // reads the same in any locale. A word that does not parse becomes NaN, and the joint
            // check below then rejects the line. For example, "joint HandRight 0.3 0.2 1.5" gives
            // n = [0.3, 0.2, 1.5].
            var n = w.Skip(2).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
            // The joint name must match a JointType name. Enum.TryParse also accepts a number in
            // its place.
            if (w.Length == 5 && w[0] == "joint" && Enum.TryParse(w[1], out JointType joint) && !n.Any(float.IsNaN))
                KinectSensor.PlaceJoint(joint, n[0], n[1], n[2]);
            else if (line.Trim() == "lost")
                KinectSensor.LoseBody();
            else if (w.Length == 2 && w[0] == "key" && Enum.TryParse(w[1], out KeyCode key))
                Engine.Press(key);
            else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            {
                Engine.Run(seconds);
                Console.WriteLine(Status());
            }
            else
                Console.WriteLine(Usage);
        }
    }
}
