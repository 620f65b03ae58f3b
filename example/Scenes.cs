// The host's part: the three scenes built in code, with the references that the scene files would set.
// Art is a blank placeholder: an empty Sprite or AudioClip with a name.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The ten fruit prefabs that Field builds, each with one of the four fruit tags that
    /// Host.sliceable lets the blade hit.
    /// </summary>
    static readonly (string name, string tag)[] fruits =
    {
        ("Apple", "Fruit"), ("Strawberry", "Fruit"), ("Watermelon", "Fruit"), ("Banana", "YellowFruits"), ("Lemon", "YellowFruits"),
        ("Pineapple", "YellowFruits"), ("Lime", "GreenFruits"), ("Kiwi", "GreenFruits"), ("Plum", "PurpleFruit"), ("Grape", "PurpleFruit"),
    };

    public static void Menu()
    {
        // Camera.main returns the first live object with a Camera, so every scene needs its own
        // camera; LoadScene destroys the previous one.
        new GameObject("Main Camera", typeof(Camera));
        // Every reference is filled in by the builder, and LoadScene calls PlayerLoop.Wake only
        // after the builder returns, so Awake and Start of these scripts already see them.
        var gdpr = new GameObject("GdprState", typeof(GdprState)).GetComponent<GdprState>();
        gdpr.panel = Panel("GdprPanel");
        gdpr.scoreButton = new GameObject("ScoreButton", typeof(Button));
        gdpr.settingButton = new GameObject("SettingButton", typeof(Button));
        gdpr.audioButton = new GameObject("AudioButton", typeof(Button));
        // MManager marks itself to survive scene loads in Awake. Building the menu again therefore
        // adds a second MManager, which Awake destroys because an instance already exists.
        new GameObject("MManager", typeof(AudioSource), typeof(MManager)).GetComponent<AudioSource>().clip = new AudioClip { name = "Music" };
        new GameObject("AdsManager", typeof(AdsManager));
    }

    public static void Classic()
    {
        var gm = new GameObject("GameManager", typeof(AudioSource), typeof(GameManager)).GetComponent<GameManager>();
        gm.blade = Field();
        gm.scoreText = Label("Score");
        gm.highScoreText = Label("HighScore");
        // Three life images, named Life1 to Life3, in that order in the array.
        gm.lifePointsImages = Enumerable.Range(1, 3).Select(i => new GameObject("Life" + i, typeof(Image)).GetComponent<Image>()).ToArray();
        gm.pauseMenu = Panel("PauseMenu");
        gm.GameOverMenu = Panel("GameOverMenu");
        gm.pauseButton = PauseButton();
        gm.ButtonPause = new Sprite { name = "Pause" };
        gm.ButtonPlay = new Sprite { name = "Play" };
        gm.enteringAudio = new AudioClip { name = "Entering" };
        gm.gameOverAudio = new AudioClip { name = "GameOver" };
    }

    public static void Arcade()
    {
        var gm = new GameObject("GameManagerArcade", typeof(AudioSource), typeof(GameManagerArcade)).GetComponent<GameManagerArcade>();
        // Arcade puts its game-over clip on the manager's own AudioSource, while Classic passes it
        // in through the gameOverAudio field.
        gm.GetComponent<AudioSource>().clip = new AudioClip { name = "GameOver" };
        gm.blade = Field();
        gm.scoreText = Label("Score");
        gm.highScoreText = Label("HighScore");
        gm.timerText = Label("Timer");
        gm.timerText00 = Label("Timer00");
        gm.GameOverScoreText = Label("GameOverScore");
        gm.GameOverBestScoreText = Label("GameOverBestScore");
        gm.pauseMenu = Panel("PauseMenu");
        gm.GameOverMenu = Panel("GameOverMenu");
        gm.MainPanel = new GameObject("MainPanel");
        gm.LifePointsPanel = new GameObject("LifePointsPanel");
        gm.pauseButton = PauseButton();
        gm.ButtonPause = new Sprite { name = "Pause" };
        gm.ButtonPlay = new Sprite { name = "Play" };
        // The alarm gets its own object with an AudioSource, separate from the manager's.
        gm.alarmSoundManager = new GameObject("AlarmSoundManager", typeof(AudioSource));
        gm.entringSound = new AudioClip { name = "Entering" };
        gm.alarmSound = new AudioClip { name = "Alarm" };
    }

    // what both game scenes hold: the camera, the blade, the spawner with its prefabs, the Romover; returns the blade
    static GameObject Field()
    {
        new GameObject("Main Camera", typeof(Camera));
        // Host's drop command finds this object by name and sends its collider to every object, as
        // if that object had fallen below the field.
        new GameObject("Romover", typeof(BoxCollider2D)) { tag = "Romover" }.transform.position = new Vector3(0f, -10f, 0f);
        // Host.Slice finds the blade by the name "Blade" and checks that its BoxCollider2D is
        // enabled.
        var blade = new GameObject("Blade", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(LineController));
        blade.GetComponent<AudioSource>().clip = new AudioClip { name = "Swoosh" };
        var line = blade.GetComponent<LineController>();
        line.blast = Prefab("Blast", "Untagged", typeof(AudioSource));
        line.splash1 = Prefab("RedSplash", "Untagged");
        line.splash2 = Prefab("YellowSplash", "Untagged");
        line.splash3 = Prefab("GreenSplash", "Untagged");
        line.splash4 = Prefab("PurpleSplash", "Untagged");
        line.minesFive = Prefab("MinesFive", "Untagged", typeof(Rigidbody2D));
        var spawner = new GameObject("FruitSpawner", typeof(FruitSpawner)).GetComponent<FruitSpawner>();
        // The spawner sits at y = -6, below the view, and the Romover sits further down at y =
        // -10.
        spawner.transform.position = new Vector3(0f, -6f, 0f);
        // The bomb is tagged "Bomb", so Slice can hit it, but it carries fruitTriggered instead of
        // FruitController.
        spawner.bomb = Prefab("Bomb", "Bomb", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(fruitTriggered));
        spawner.fruitList = fruits.Select(f =>
        {
            var fruit = Prefab(f.name, f.tag, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(FruitController));
            // Each fruit prefab holds its own two half prefabs, named after the fruit, for example
            // "AppleHalf1" and "AppleHalf2".
            fruit.GetComponent<FruitController>().cut1 = Prefab(f.name + "Half1", "Untagged", typeof(Rigidbody2D), typeof(AudioSource), typeof(fruitTriggered));
            fruit.GetComponent<FruitController>().cut2 = Prefab(f.name + "Half2", "Untagged", typeof(Rigidbody2D), typeof(AudioSource), typeof(fruitTriggered));
            return fruit;
        }).ToArray();
        return blade;
    }

    // a prefab: kept out of the live scene
    static GameObject Prefab(string name, string tag, params Type[] types)
    {
        var prefab = new GameObject(name, types) { tag = tag };
        // The GameObject constructor adds every object to live, so a prefab has to be taken back
        // out. It then gets no Awake, Start or Update and is not listed by "show"; Instantiate
        // copies it back into live, with its scripts set to wake again.
        GameObject.live.Remove(prefab);
        return prefab;
    }

    static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        // Panels start inactive, so their scripts get no Update until something calls
        // SetActive(true).
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// Every label also carries an Animator next to its Text.
    /// </summary>
    static Text Label(string name) => new GameObject(name, typeof(Text), typeof(Animator)).GetComponent<Text>();

    static GameObject PauseButton()
    {
        var button = new GameObject("PauseButton", typeof(Button));
        // The icon becomes child 0 of the button's transform, so it can be reached with
        // GetChild(0); it is also a live object of its own.
        new GameObject("PauseIcon", typeof(Image)).transform.SetParent(button.transform);
        return button;
    }
}
