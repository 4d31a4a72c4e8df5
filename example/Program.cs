/*
 * Drives the game from the console. It reads options, registers the scenes, loads Start and lets
 * it start. Then it turns each input line into a click, tap, drag, wait, save dump or dump of the
 * object tree. Scene loads set the loaded flag through the hook Init installs, and Settle uses
 * that flag to run frames after any command that loaded a scene. Command does the work and returns
 * text, Run adds the settling, and Main prints the result and catches each command's error so the
 * session goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The host example: it does the engine's part. It loads scene Start, runs frames of 0.02 s and
/// takes typed commands from standard input, one a line, until quit or the end of input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // --prefs takes the next argument as the PlayerPrefs folder and is ignored when it is the
        // last argument. --android sets the reported platform. Any other argument is ignored.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length) PlayerPrefs.Folder = args[++i];
            else if (args[i] == "--android") Application.platform = RuntimePlatform.Android;
        }
        Init(name => Console.WriteLine("scene " + name));
        Host.LoadScene("Start");
        Settle();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // The loop stops on a line that is only quit (with any spaces around it), on a quit
            // request from the game, or at the end of input. A command that throws, such as tap
            // with a missing coordinate or a bad number, prints its message and the loop goes on.
            // The exit code is always 0.
            if (line.Trim() == "quit") break;
            try { Console.Write(Run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        return 0;
    }

    static bool loaded;

    /// <summary>Registers the scenes and builds the prefabs; each scene load is told to onScene.</summary>
    public static void Init(Action<string> onScene)
    {
        // The hook is set before the scenes are registered, so any load from then on marks loaded.
        Host.SceneLoaded = name => { loaded = true; onScene(name); };
        Scenes.Register();
    }

    /// <summary>Runs one typed command, then lets a scene that it loaded start.</summary>
    public static string Run(string line)
    {
        string said = Command(line);
        Settle();
        return said;
    }

    /// <summary>After a scene load, runs frames until the new scene's objects and first dialog have started.</summary>
    public static void Settle()
    {
        // Each pass clears the flag and runs up to three frames, stopping early if another scene
        // loads; that load then gets its own pass. When no scene has loaded, no frame runs here.
        while (loaded) { loaded = false; for (int i = 0; i < 3 && !loaded; i++) Host.Frame(); }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same on every locale. Text that is not a number
    /// throws.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Command(string line)
    {
        string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        // The tokens after the command are rejoined with single spaces, so a path typed with
        // doubled spaces still matches.
        string path = string.Join(" ", a.Skip(1));
        switch (a[0])
        {
            case "click":
                GameObject go = Host.Find(path);
                if (go == null) return "no object at " + path + "\n";
                tk2dUIItem item = go.GetComponent<tk2dUIItem>();
                if (item == null) return path + " is no UI item\n";
                string said = "";
                // The click runs inside a frame callback. The message is set only when Click
                // returns false there.
                Host.Frame(() => { if (!item.Click()) said = path + " is disabled or inactive\n"; });
                return said;
            case "tap":
                // Press at the point for one frame, then release and run two more frames.
                Host.Mouse(F(a[1]), F(a[2]), true); Host.Frame();
                Host.Mouse(F(a[1]), F(a[2]), false); Host.Frame(); Host.Frame();
                return "";
            case "drag":
                float x1 = F(a[1]), y1 = F(a[2]), x2 = F(a[3]), y2 = F(a[4]);
                Host.Mouse(x1, y1, true); Host.Frame();
                // Ten steps move evenly from start to end. From 0,0 to 100,50, the third step is
                // 30,15, and the tenth is the end point, still pressed before the release.
                for (int i = 1; i <= 10; i++) { Host.Mouse(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, true); Host.Frame(); }
                Host.Mouse(x2, y2, false); Host.Frame(); Host.Frame();
                return "";
            case "wait":
                Host.Run(F(a[1]));
                return "";
            case "show":
                StringBuilder sb = new StringBuilder();
                if (a.Length > 1)
                {
                    GameObject shown = Host.Find(path);
                    if (shown == null) return "no object at " + path + "\n";
                    Show(shown, 0, sb);
                }
                else
                {
                    foreach (GameObject root in Host.Roots) Show(root, 0, sb);
                    // Without a path, every root is shown, followed by the channel SDK's last call
                    // when there is one.
                    if (UnionSDK.LastCall != null) sb.Append("channel SDK's last call: ").Append(UnionSDK.LastCall).Append('\n');
                }
                return sb.ToString();
            case "save":
                return PlayerPrefs.GetString("Save") + "\n";
            default:
                return "unknown command " + a[0] + "\n";
        }
    }

    static void Show(GameObject go, int depth, StringBuilder sb)
    {
        // Each line is the name, indented two spaces per depth. Then come inactive if the object
        // itself is switched off, any tag other than Untagged, and the world position to one
        // decimal place.
        sb.Append(' ', depth * 2).Append(go.name);
        if (!go.activeSelf) sb.Append(" inactive");
        if (go.tag != "Untagged") sb.Append(" tag=").Append(go.tag);
        Vector3 p = go.transform.position;
        sb.AppendFormat(CultureInfo.InvariantCulture, " at {0:0.#},{1:0.#}", p.x, p.y);
        foreach (Component c in Host.Components(go))
        {
            // Sliced sprites are tested first, so a component that matches both cases prints once,
            // as sliced with its dimensions. A plain sprite's name is printed only when its id is
            // set and the object has no animator; an animator shows its clip and frame instead. A
            // missing name prints as # and the id. Alpha appears only when it is below 1.
            if (c is tk2dSlicedSprite sliced) sb.AppendFormat(CultureInfo.InvariantCulture, " sliced={0} {1:0.#}x{2:0.#}", sliced.spriteName ?? "#" + sliced.spriteId, sliced.dimensions.x, sliced.dimensions.y);
            else if (c is tk2dBaseSprite sprite)
            {
                if (sprite.spriteId >= 0 && go.GetComponent<tk2dSpriteAnimator>() == null) sb.Append(" sprite=").Append(sprite.spriteName ?? "#" + sprite.spriteId);
                if (sprite.color.a < 1) sb.AppendFormat(CultureInfo.InvariantCulture, " alpha={0:0.##}", sprite.color.a);
            }
            else if (c is tk2dSpriteAnimator anim && anim.CurrentClip != null) sb.Append(" anim=").Append(anim.CurrentClip.name).Append(':').Append(anim.CurrentFrame).Append(anim.Playing ? " playing" : "");
            else if (c is tk2dUIItem ui && !ui.enabled) sb.Append(" disabled");
            else if (c is AudioSource audio && audio.isPlaying) sb.Append(" playing=").Append(audio.clip == null ? "" : audio.clip.name);
            else if (c is GUIText text) sb.Append(" text=").Append(text.text);
        }
        sb.Append('\n');
        // Children follow in index order, one level deeper.
        foreach (Transform child in Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i))) Show(child.gameObject, depth + 1, sb);
    }
}
