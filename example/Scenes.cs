// The engine's part in loading scenes, played in code: it builds the objects that the scripts look up and
// sets the fields that the engine's scene files would set. Art and sound are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects from code, always through Make, so every object joins Engine.objects
/// at once and its scripts get Awake and Start on the next Engine.Frame; the class holds no state
/// of its own, so a scene is cleared only when LoadScene destroys its root objects.
/// </summary>
public static class Scenes
{
    // Starts the program afresh: builds the first scene, whose objects are kept across scenes, and runs
    // one frame; from then on the host builds each scene that the scripts load.
    public static void Start()
    {
        // Reset goes first so that objects, coroutines and time left from an earlier start are
        // gone before scene 0 is built again; otherwise a second start would add a second set of
        // kept managers beside the first.
        Engine.Reset();
        SceneManager.host = Build;
        // Objects made here do not run Awake, where FadeManager and MusicManager call
        // DontDestroyOnLoad, until the Engine.Frame below; a LoadScene before that frame would
        // destroy them with the rest.
        Build(0);
        Engine.Frame();
    }

    // Scene 0 holds the kept objects; 1 the main menu, 3 the story, 5 level complete, 6 level failed.
    public static void Build(int scene)
    {
        if (scene == 0)
        {
            First();
            return;
        }
        // Every other scene gets a root named Canvas with a CanvasGroup, whose alpha FadeManager
        // fades; scenes other than 3 and 5, such as 1 and 6, get only this canvas.
        Transform ui = Make("Canvas").transform;
        ui.gameObject.AddComponent<CanvasGroup>();
        if (scene == 3)
            Story(ui);
        // The NextButton field is set here as a scene file would set it, before the next frame
        // wakes LevelCompleteManager.
        if (scene == 5)
            Make("LevelCompleteManager").AddComponent<LevelCompleteManager>().NextButton = Make("NextButton", ui).AddComponent<Button>();
    }

    static void First()
    {
        Make("GlobalGameObject").AddComponent<GlobalGameObject>();
        GameObject sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager sounds = sound.AddComponent<SoundManager>();
        sounds.ButtonSound = Clip("Button");
        sounds.BiteSound = Clip("Bite");
        GameObject music = Make("MusicManager");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>().songs = new[] { Clip("Song1"), Clip("Song2") };
        Make("FadeManager").AddComponent<FadeManager>();
        Make("AdsInAppManager").AddComponent<AdsInappManager>();
        Make("CrossPromotion").AddComponent<CrossPromotion>();
    }

    static void Story(Transform ui)
    {
        // LevelManager and GameUIControl share the object named GameManager, which Program looks
        // up with GameObject.Find; Find skips inactive objects, so this object has to stay active.
        GameObject manager = Make("GameManager");
        LevelManager level = manager.AddComponent<LevelManager>();
        GameUIControl control = manager.AddComponent<GameUIControl>();

        level.StoryContainer = Make("StoryContainer").transform;
        level.TutorialPanel = Make("TutorialPanel", ui);
        level.TutorialPanel.AddComponent<Image>();
        level.TutotialPanelBackgroundImage = new Sprite[10];
        level.PlayerSpawnPoint = new GameObject[10];
        level.PlayerYAngle = new float[10];
        // The ten stories share one index across every array and container: story n uses index
        // n−1, so story 3 uses Story3, Tutorial3, spawn point (20, 0, -10) and a y angle of 60.
        for (int i = 0; i < 10; i++)
        {
            // Each story and tutorial object starts inactive, so GameObject.Find cannot see it
            // until something activates it.
            GameObject story = Make("Story" + (i + 1), level.StoryContainer, active: false);
            // Stories 1 and 4 have no goal that opens a way: their destination is part of the story.
            if (i == 0 || i == 3)
                Make("Home", story.transform, "Complete").AddComponent<BoxCollider>();
            Make("Tutorial" + (i + 1), level.TutorialPanel.transform, active: false);
            level.TutotialPanelBackgroundImage[i] = new Sprite { name = "Tutorial" + (i + 1) };
            level.PlayerSpawnPoint[i] = Make("SpawnPoint" + (i + 1));
            level.PlayerSpawnPoint[i].transform.position = new Vector3(10 * i, 0, -10);
            level.PlayerYAngle[i] = 30 * i;
        }

        level.CollectionContainer = Make("CollectionContainer", ui);
        level.CollectionRockDetail = Label("CollectionRockDetail", level.CollectionContainer.transform);
        level.CollectionWoodDetail = Label("CollectionWoodDetail", level.CollectionContainer.transform);
        level.HuntedContainer = Make("HuntedContainer", ui);
        level.HuntDetail = Label("HuntDetail", level.HuntedContainer.transform);
        level.MedicineContainer = Make("MedicineContainer", ui);
        level.MedicineText = Label("MedicineText", level.MedicineContainer.transform);
        level.TimeContainer = Make("TimeContainer", ui);
        level.timerText = Label("TimerText", level.TimeContainer.transform);
        // Each destination comes from Destination below: unparented, inactive and tagged Complete,
        // the same tag that the Home goals carry.
        level.DestinationLevel5 = Destination("DestinationLevel5");
        level.DestinationLevel6 = Destination("DestinationLevel6");
        level.DestinationLevel7 = Destination("DestinationLevel7");
        level.DestinationLevel8 = Destination("DestinationLevel8");
        level.DestinationLevel10 = Destination("DestinationLevel10");
        level.StoryCompletePanel = Make("StoryCompletePanel", ui, active: false);

        control.WeaponChangeAndHitButton = new[] { Make("WeaponChangeButton", ui), Make("HitButton", ui) };
        control.PickUpButton = Make("PickUpButton", ui);
        control.EnergyLevel = Make("EnergyBar", ui).AddComponent<Image>();
        control.FriendHealthContainer = Make("FriendHealthContainer", ui);
        control.FriendHealth = Make("FriendHealthBar", control.FriendHealthContainer.transform).AddComponent<Image>();
        control.PauseContainer = Make("PauseContainer", ui, active: false);
        control.StoreContainer = Make("StoreContainer", ui, active: false);
        control.StoreButton = Make("StoreButton", ui).AddComponent<Button>();
        control.DeerText = Label("DeerText", ui);
        control.RabbitText = Label("RabbitText", ui);
        control.GoatText = Label("GoatText", ui);
        control.BerriesText = Label("BerriesText", ui);
        control.WoodText = Label("WoodText", ui);
        control.RockText = Label("RockText", ui);
        control.InGamePopup = Make("InGamePopup", ui, active: false);
        control.InGamePopup.AddComponent<Animation>();
        control.InGamePopupText = Label("InGamePopupText", control.InGamePopup.transform);

        Make("Main Camera").AddComponent<SmoothFollow>();
        // The minimap object is a child of MiniMapCircle on the canvas, so it is destroyed with
        // the canvas when the next scene loads.
        Make("MiniMap", Make("MiniMapCircle", ui).transform).AddComponent<bl_MiniMap>();

        GameObject explosion = Make("Explosion");
        explosion.AddComponent<ParticleSystem>();
        // Three players, all tagged Player and made inactive; Program indexes this array with the
        // saved Story{n}Player value, so that value must lie in 0 to 2 or the lookup throws.
        level.Players = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject player = Make("Player" + (i + 1), null, "Player", false);
            PlayerMovementControl move = player.AddComponent<PlayerMovementControl>();
            player.AddComponent<Animation>();
            player.AddComponent<AudioSource>();
            player.AddComponent<CapsuleCollider>();
            player.AddComponent<Rigidbody>();
            // Made first, this child has child index 0 and Hand index 1, so GetChild(0) returns it
            // and GetChild(1) the Hand.
            Make("GameObject", player.transform);
            move.Hand = Make("Hand", player.transform, active: false);
            // The weapons are inactive children of the inactive Hand, with their colliders off;
            // the Shovel object carries the tag axe.
            Make("Hammer", move.Hand.transform, "hammer", false).AddComponent<BoxCollider>().enabled = false;
            Make("Shovel", move.Hand.transform, "axe", false).AddComponent<BoxCollider>().enabled = false;
            move.Explosion = explosion.GetComponent<ParticleSystem>();
            move.RunningFootSteps = new[] { Clip("Run") };
            move.WalkingFootSteps = new[] { Clip("Walk") };
            move.SwimmingSound = Clip("Swim");
            move.AttackSound = new[] { Clip("Attack") };
            move.WeaponChangeSound = Clip("WeaponChange");
            move.PickUpSound = Clip("PickUp");
            move.ExplosionSound = Clip("Explosion");
            level.Players[i] = player.transform;
        }
        Make("ChaseCamera").AddComponent<CameraScript>().Target = level.Players[0];

        // What the stories' players meet: water, things to break, animals, medicine and a landmine.
        Make("Tile").AddComponent<BoxCollider>();
        // One Reward object is shared by all three breakables as their only reward.
        GameObject reward = Make("Reward", null, "reward");
        reward.AddComponent<BoxCollider>();
        Breakable("Tree", "tree", reward);
        Breakable("Rock", "rock", reward);
        Breakable("WoodenCrate", "woodenCrade", reward).AddComponent<bl_MiniMapItem>();
        Make("Medicine", null, "medicine").AddComponent<BoxCollider>();
        GameObject landmine = Make("Landmine", null, "Landmine");
        landmine.AddComponent<LandMine>();
        landmine.AddComponent<BoxCollider>();
        // Range(1, 3) yields 1, 2, 3, so the points are PatrolPoint1 to PatrolPoint3 at (0, 0,
        // 30), (20, 0, 30) and (40, 0, 30); all four animals patrol this same array.
        Transform[] points = Enumerable.Range(1, 3).Select(i => Make("PatrolPoint" + i).AddComponent<BoxCollider>().transform).ToArray();
        for (int i = 0; i < 3; i++)
            points[i].position = new Vector3(20 * i, 0, 30);
        Animal("Goat", "goat", points);
        Animal("Rabbit", "rabbit", points);
        Animal("Deer", "deer", points);
        AnimalsAI crocodile = Animal("Crocodile", "wild", points);
        crocodile.CrocodileJaw = Make("Jaw", crocodile.transform);
    }

    static GameObject Destination(string name)
    {
        GameObject destination = Make(name, null, "Complete", false);
        destination.AddComponent<BoxCollider>();
        return destination;
    }

    static GameObject Breakable(string name, string tag, GameObject reward)
    {
        // The broken version is a separate, active, unparented object at the origin from the
        // start, not a hidden child of the thing.
        GameObject thing = Make(name, null, tag);
        Destructible destructible = thing.AddComponent<Destructible>();
        destructible.destroyedVersion = Make("Broken" + name);
        destructible.Reward = new[] { reward };
        destructible.CrushImpact = Clip("CrushImpact");
        thing.AddComponent<MeshRenderer>();
        thing.AddComponent<BoxCollider>();
        thing.AddComponent<Rigidbody>();
        thing.AddComponent<AudioSource>();
        return thing;
    }

    static AnimalsAI Animal(string name, string tag, Transform[] points)
    {
        GameObject animal = Make(name, null, tag);
        AnimalsAI ai = animal.AddComponent<AnimalsAI>();
        ai.PatrollingPoints = points;
        animal.AddComponent<NavMeshAgent>();
        animal.AddComponent<Animation>();
        animal.AddComponent<CapsuleCollider>();
        animal.AddComponent<bl_MiniMapItem>();
        return ai;
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool active = true)
    {
        // The GameObject constructor adds the object to Engine.objects, so it exists for Find and
        // the frame loop before this method returns.
        GameObject o = new GameObject(name) { tag = tag };
        // The parent setter keeps the world position, which is the origin for a new object: under
        // a parent at (10, 0, -10) the child gets localPosition (-10, 0, 10) and stays at the
        // origin.
        o.transform.parent = parent;
        // Activity is set last; an inactive parent also hides its children, since
        // activeInHierarchy checks every ancestor.
        o.SetActive(active);
        return o;
    }

    static Text Label(string name, Transform parent) => Make(name, parent).AddComponent<Text>();

    /// <summary>
    /// A length of 0.5 makes AudioSource.isPlaying true for half a second after Play, then false.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name, length = 0.5f };
}
