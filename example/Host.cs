// The host's part, what Unity's player does: it loads the scenes, runs the frames, and turns each typed
// command into what a player or the physics does. No rule of the game is here.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Step length, in seconds, of each frame that press, release and wait run; PlayerLoop.Frame
    /// multiplies it by Time.timeScale, so at timeScale 0 the frames still run Update but the game
    /// clock stands still.
    /// </summary>
    const float frame = 0.02f;
    /// <summary>
    /// Tags that Slice can hit; Scenes gives its fruit and bomb prefabs these tags, and clones keep
    /// them.
    /// </summary>
    static readonly string[] sliceable = { "Fruit", "YellowFruits", "GreenFruits", "PurpleFruit", "Bomb" };

    // a fresh start: nothing live, scene 0 loaded
    public static void Start(bool android)
    {
        // The copy from ToList is needed because Destroy removes each object from live during the
        // loop; unlike LoadScene, this also destroys objects marked to survive scene loads.
        GameObject.live.ToList().ForEach(g => UnityEngine.Object.Destroy(g));
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        Input.held = false;
        Time.timeScale = 1f;
        SceneManager.scenes.Clear();
        // The position in this list is the build index, so "load 1" builds Classic and "load 2"
        // builds Arcade.
        SceneManager.scenes.AddRange(new Action[] { Scenes.Menu, Scenes.Classic, Scenes.Arcade });
        SceneManager.LoadScene(0);
    }

    public static GameObject Find(string name) => GameObject.live.FirstOrDefault(g => g.name == name);

    public static void Do(string command)
    {
        // An empty or blank line leaves no words, so FirstOrDefault gives null and the default
        // case reports it as unknown.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "load":
                SceneManager.LoadScene(int.Parse(words[1]));
                break;
            case "click":
                // Type.GetMethod with only a name finds public methods alone, so the target is the
                // first live object with a script that has a public method of that name;
                // SendMessage then calls that method on every script of that object.
                var target = GameObject.live.FirstOrDefault(g => g.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod(words[1]) != null));
                if (target == null) Console.WriteLine("no live script has " + words[1]);
                else target.SendMessage(words[1]);
                break;
            case "press":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
                Input.held = true;
                // One frame with the pointer held lets Input.NextFrame turn a fresh hold into
                // TouchPhase.Began.
                PlayerLoop.Frame(frame);
                break;
            case "release":
                Input.held = false;
                // The first frame after a hold ends reports TouchPhase.Ended, with touchCount
                // still 1.
                PlayerLoop.Frame(frame);
                break;
            case "wait":
                // The seconds are rounded to whole frames: "wait 1" runs 50 frames and "wait 0.1"
                // runs 5; a wait of 0 runs none.
                for (var n = Math.Round(float.Parse(words[1]) / frame); n > 0; n--) PlayerLoop.Frame(frame);
                break;
            case "slice":
                Slice();
                break;
            case "drop":
                var romover = Find("Romover").GetComponent<Collider2D>();
                // Every live object is sent the Romover's collider as if it had fallen off the
                // field. Romover exists only in scenes built by Scenes.Field, so in the menu Find
                // gives null and this line throws.
                GameObject.live.ToList().ForEach(g => g.SendMessage("OnTriggerEnter2D", romover));
                break;
            case "show":
                GameObject.live.ForEach(g => Console.WriteLine(Describe(g)));
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    // the physics' part: the nearest fruit or bomb within 1 unit of the active blade touches it
    static void Slice()
    {
        var blade = Find("Blade");
        var hit = blade == null || !blade.activeSelf || !blade.GetComponent<BoxCollider2D>().enabled ? null : GameObject.live
            .Where(g => sliceable.Contains(g.tag) && Distance(g, blade) <= 1f).OrderBy(g => Distance(g, blade)).FirstOrDefault();
        if (hit == null)
        {
            Console.WriteLine("nothing sliced");
            return;
        }
        Console.WriteLine("sliced " + hit.name);
        blade.SendMessage("OnCollisionEnter2D", new Collision2D(hit));
        // Both sides get the collision, the blade first, and each is told about the other object.
        hit.SendMessage("OnCollisionEnter2D", new Collision2D(blade));
    }

    /// <summary>
    /// Plain Euclidean distance in x and y; z is ignored.
    /// </summary>
    static float Distance(GameObject a, GameObject b) =>
        (float)Math.Sqrt(Math.Pow(a.transform.position.x - b.transform.position.x, 2) + Math.Pow(a.transform.position.y - b.transform.position.y, 2));

    static string Describe(GameObject g)
    {
        // Gives one line per object for "show": name, active state, tag and position, then the
        // text, image, audio and collider details of whichever of those components it has.
        var s = $"{g.name} {(g.activeSelf ? "active" : "inactive")} {g.tag} {g.transform.position}";
        var text = g.GetComponent<Text>();
        if (text != null) s += $" text \"{text.text}\" {text.color}";
        var image = g.GetComponent<Image>();
        if (image != null) s += $" image {image.sprite?.name} {(image.enabled ? "on" : "off")}";
        var audio = g.GetComponent<AudioSource>();
        if (audio != null) s += $" audio {(audio.enabled ? "on" : "off")} {audio.clip?.name} {(audio.isPlaying ? "playing" : "stopped")}{(audio.mute ? " muted" : "")}";
        var collider = g.GetComponent<Collider2D>();
        if (collider != null) s += $" collider {(collider.enabled ? "on" : "off")}";
        return s;
    }
}
