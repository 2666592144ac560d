// The game's two scenes, built in code with their serialized fields set as a scene file would set
// them (the Unity scene files are not in this project). Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// At a time scale of 1 a 0.02 s frame adds exactly Time.fixedDeltaTime to the fixed-step
    /// total, so each frame runs one FixedUpdate and one contact step, and "wait 1" runs 50 frames.
    /// </summary>
    public const float Frame = 1 / 50f;
    static readonly string[] eras = { "Past", "Present", "Future" };

    // in build order
    public static void Register()
    {
        // Registration order sets the build indices: Menu is 0 and Level is 1, and Program loads
        // by index.
        SceneManager.AddScene("Menu", Menu);
        SceneManager.AddScene("Level", Level);
    }

    static void Menu()
    {
        ButtonManager buttons = Make("Menu", null, 0, 0, typeof(ButtonManager)).GetComponent<ButtonManager>();
        // Each panel is an inactive child of the Menu object, so GameObject.Find and the engine's
        // messages skip it until something activates it.
        buttons.SettingsMenu = Panel("SettingsMenu", buttons.transform);
        buttons.LevelsMenu = Panel("LevelsMenu", buttons.transform);
        buttons.CreditsMenu = Panel("CreditsMenu", buttons.transform);
        buttons.ControlsMenu = Panel("ControlsMenu", buttons.transform);
        buttons.PauseMenu = Panel("PauseMenu", buttons.transform);
    }

    static void Level()
    {
        GameObject mainCamera = Make("Main Camera", null, 0, 0, typeof(Camera), typeof(AudioSource), typeof(OLDTVScreen), typeof(OLDTVTube), typeof(cameraFX_Controller));
        // This tag is what Camera.main looks for.
        mainCamera.tag = "MainCamera";
        // Private fields go through Set; public ones, such as those further down, are assigned
        // directly.
        Set(mainCamera.GetComponent<cameraFX_Controller>(), "noiseRate", 0.5f);
        Set(mainCamera.GetComponent<cameraFX_Controller>(), "scanRate", 1f);
        Make("InGameCam", null, 0, 0, typeof(CinemachineVirtualCamera), typeof(CinemachineTransposer), typeof(CinemachineBasicMultiChannelPerlin));
        Make("GameManager", null, 0, 0, typeof(dayNight), typeof(CustomTimeManager), typeof(GameReset));
        Make("MusicBox", null, 0, 0, typeof(AudioSource), typeof(FadingAudioSource));

        ChannelSwapper swapper = Make("Channels", null, 0, 0, typeof(ChannelSwapper)).GetComponent<ChannelSwapper>();
        // For era 0 this sets PastDay and PastNight to 60 s clips and PastDayNL and PastNightNL to
        // 3 s clips, then builds Past with the children Level0, an inactive Level1 and
        // TriggerDad1.
        for (int i = 0; i < eras.Length; i++)
        {
            foreach (string time in new[] { eras[i] + "Day", eras[i] + "Night" })
            {
                Set(swapper, time, Clip(time, 60));
                Set(swapper, time + "NL", Clip(time + "NL", 3));
            }
            Transform era = Make(eras[i], swapper.transform).transform;
            // Each era gets its own Level0 and Level1, so these names repeat, and Program.Find
            // returns the first one, the Past one.
            Make("Level0", era);
            Make("Level1", era).SetActive(false);
            Make("TriggerDad" + (i + 1), era);
        }
        // Placed at x = 5, with its private myChannel set to 2.
        Set(Make("Trigger", null, 5, 0, typeof(AddToTriggerDad)).GetComponent<AddToTriggerDad>(), "myChannel", 2);

        GameObject player = Make("Player", null, 0, 0, typeof(PlayerMovement), typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer), typeof(BoxCollider2D));
        player.tag = "Player";
        player.GetComponent<PlayerMovement>().crawl = Clip("Crawl", 1);
        player.GetComponent<PlayerMovement>().dash = Clip("Dash", 1);
        // These colliders carry only tags and positions; nothing touches them until a touch
        // command pairs them with another object.
        Make("Ground", null, 0, -1, typeof(BoxCollider2D));
        Make("Wall", null, -3, 0, typeof(BoxCollider2D)).tag = "WallJump";
        Make("Ledge", null, 3, -1, typeof(BoxCollider2D)).tag = "DropDownWall";
        Make("Bush", null, 1.5f, 0, typeof(Bush));

        AntennaController antennas = Make("Antennas", null, 0, 8, typeof(AntennaController)).GetComponent<AntennaController>();
        antennas.AntennaOne = Make("AntennaOne", antennas.transform);
        // The stub's Transform.up reads only this z angle; the two antennas start 20 degrees to
        // either side of upright.
        antennas.AntennaOne.transform.localEulerAngles = new Vector3(0, 0, 20);
        antennas.AntennaTwo = Make("AntennaTwo", antennas.transform);
        antennas.AntennaTwo.transform.localEulerAngles = new Vector3(0, 0, -20);
        antennas.sensitivity = 20;
        antennas.minAngle = 10;
        antennas.maxAngle = 80;

        Bump bump = Make("TV", null, 0, 0, typeof(Bump)).GetComponent<Bump>();
        bump.tvImage = Make("TVImage", bump.transform, 0, 0, typeof(Image)).GetComponent<Image>();
        bump.ButtonsGroup = Make("Buttons", bump.transform, 0, 0, typeof(RectTransform)).GetComponent<RectTransform>();
        // Three sprites and three camera positions, with the image starting on the middle sprite.
        bump.tvImages = new[] { Art("TVLeft"), Art("TVCentre"), Art("TVRight") };
        bump.tvImage.sprite = bump.tvImages[1];
        bump.cameraPositions = new[] { -0.1f, 0f, 0.1f };
        bump.bumpOffset = new Vector2(20, 0);
        bump.bumpNoise = new NoiseSettings { name = "BumpNoise" };

        GameObject dial = Make("ChannelDial", null, 0, 0, typeof(ChangeChannel), typeof(TextMeshProUGUI));
        dial.GetComponent<ChangeChannel>().counter = dial.GetComponent<TextMeshProUGUI>();
        GameObject brightness = Make("BrightnessButton", null, 0, 0, typeof(Image), typeof(Button), typeof(BrightnessController));
        brightness.GetComponent<Image>().sprite = Art("Sun");
        brightness.GetComponent<Button>().spriteState = new SpriteState { pressedSprite = Art("Moon") };
        ButtonsAudio sounds = Make("ButtonSounds", null, 0, 0, typeof(AudioSource), typeof(ButtonsAudio)).GetComponent<ButtonsAudio>();
        sounds.onSound = Clip("On", 0.2f);
        sounds.offSound = Clip("Off", 0.2f);
        // This PauseMenu panel is a root object of the Level scene, apart from the one under the
        // menu's object, and it starts inactive.
        Make("Pause", null, 0, 0, typeof(PauseMenu_Script)).GetComponent<PauseMenu_Script>().PauseMenu = Panel("PauseMenu", null);

        gravityPlatform gravity = Make("GravityPlatform", null, 10, 0, typeof(BoxCollider2D), typeof(gravityPlatform)).GetComponent<gravityPlatform>();
        gravity.returnSpeed = 0.5f;
        gravity.returnDelay = 1;
        pivotingPlatform pivot = Make("PivotPlatform", null, 15, 0, typeof(pivotingPlatform)).GetComponent<pivotingPlatform>();
        pivot.minRotation = -30;
        pivot.maxRotation = 30;
        pivot.rotationSpeed = 0.5f;
        platformController moving = Make("MovingPlatform", null, 20, 0, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(platformController)).GetComponent<platformController>();
        moving.endPos = new Vector3(24, 0, 0);
        moving.timeToMove = 2;
        platformController glitch = Make("GlitchPlatform", null, 30, 0, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(platformController)).GetComponent<platformController>();
        // A trigger collider makes every contact with this platform report on both sides as
        // OnTrigger messages rather than OnCollision ones.
        glitch.GetComponent<BoxCollider2D>().isTrigger = true;
        // endPos equals the platform's starting position of (30, 0).
        glitch.endPos = new Vector3(30, 0, 0);
        glitch.timeToMove = 1;
        Set(glitch, "isGlitchPlatform", true);
        Set(glitch, "glitchTimer", 1f);

        pulleyPlatforms pulley = Make("Pulley", null, 40, 5, typeof(LineRenderer), typeof(pulleyPlatforms)).GetComponent<pulleyPlatforms>();
        // Make sets world positions, so these platforms sit at x = 38 and x = 42 wherever the
        // pulley at (40, 5) is.
        pulley.firstPlatform = Make("PulleyA", pulley.transform, 38, 0, typeof(BoxCollider2D));
        pulley.secondPlatform = Make("PulleyB", pulley.transform, 42, 0, typeof(BoxCollider2D));
        pulley.ropeSupportPoints = new[] { new Vector3(-2, 0, 0), new Vector3(2, 0, 0) };

        windowGarbagePlatform window = Make("GarbageWindow", null, 50, 10, typeof(windowGarbagePlatform)).GetComponent<windowGarbagePlatform>();
        // The value must be assignable to the field's declared type, here a List, or SetValue
        // throws.
        Set(window, "garbageSpawnPoints", new List<Transform> { Make("SpawnA", window.transform, 49, 10).transform, Make("SpawnB", window.transform, 51, 10).transform });
        Set(window, "garbageSprites", new List<Sprite> { Art("Can"), Art("Bag") });
        // Make registers the object in the scene and Resources.Add takes it back out, so it gets
        // no Awake or Update, Find cannot see it, and scene loads do not destroy it;
        // Resources.Load("garbage") returns it as a prefab.
        Resources.Add("garbage", Make("garbage", null, 0, 0, typeof(SpriteRenderer)));

        // A trigger far below the play area, at y = -30.
        Make("KillZone", null, 0, -30, typeof(BoxCollider2D), typeof(killZone)).GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject trigger = Make("LevelTrigger", null, 60, 0, typeof(BoxCollider2D), typeof(LevelTrigger));
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        Set(trigger.GetComponent<LevelTrigger>(), "levelToActivate", 1);
    }

    /// <summary>
    /// The GameObject constructor adds Transform and then the listed components in order; the
    /// parent is set first, and the position is a world position whatever the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    static GameObject Panel(string name, Transform parent)
    {
        // Inactive from the start, so no message reaches its behaviours until it is activated.
        GameObject panel = Make(name, parent);
        panel.SetActive(false);
        return panel;
    }

    // a private [SerializeField] field, set as the engine's scene loader does
    static void Set(object target, string field, object value)
    {
        // GetField finds the non-public instance fields of the object's class but not the private
        // ones of its base classes; a misspelt name yields null, and the scene build then throws a
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static Sprite Art(string name)
    {
        // Only the name is set; nothing is drawn.
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name, float length)
    {
        // Only the name and the length in seconds are set; nothing is played.
        return new AudioClip { name = name, length = length };
    }
}
