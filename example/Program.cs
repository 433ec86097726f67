// The start: plays the Unity engine's part for the scripts in src/. It loads the intro, then reads commands
// from standard input, one a line, until the input ends, and prints what changed after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Names the words each command must have, its own name included: "click Object Method" has 3,
/// "swipe x1 y1 x2 y2 seconds" has 6 and "wait seconds" has 2, while goal, post and wall take no
/// arguments.
/// </summary>
public static class Program
{
    static readonly Dictionary<string, int> words = new Dictionary<string, int>
    {
        ["click"] = 3, ["swipe"] = 6, ["wait"] = 2, ["goal"] = 1, ["post"] = 1, ["wall"] = 1
    };

    /// <summary>
    /// Names the colours that the report can show. Describe looks up every text, image and raw
    /// image colour here, so any other colour throws KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<Color, string> colors = new Dictionary<Color, string>
    {
        [Color.red] = "red", [Color.green] = "green", [Color.blue] = "blue",
        [Color.yellow] = "yellow", [Color.white] = "white", [Color.clear] = "clear"
    };

    public static void Main()
    {
        // Must come before the first LoadScene, which looks the scene name up in Engine.Scenes.
        Scenes.Register();
        Report(() =>
        {
            SceneManager.LoadScene("Intro");
            // One frame after the load runs Start on the woken scripts, so their first effects
            // appear in the first report.
            Engine.Frame();
        });
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim().Length > 0)
            {
                // The command is echoed only when input comes from a file or pipe, so the
                // transcript shows each command above its report; typed commands are already on
                // screen.
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                Report(() => Do(line));
            }
        }
    }

    // One command: what a button or animation event, a touch, time or the physics engine does.
    public static void Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Rejects unknown commands and wrong word counts before any index into w; Report prints
        // the FormatException as "! cannot read: ...".
        if (!words.TryGetValue(w[0], out int count) || count != w.Length)
        {
            throw new FormatException("cannot read: " + line);
        }
        switch (w[0])
        {
            case "click":
                // The frame after the message lets Update and coroutines react to what the handler
                // changed.
                Find(w[1]).SendMessage(w[2]);
                Engine.Frame();
                break;
            case "swipe":
                // The flags that Press and Release set are cleared at the end of each frame, so
                // the first frame of Run sees the press and the last Frame sees the release. A
                // duration below 0.01 s rounds to no frames, and the press and release then land
                // in the same frame.
                Engine.Press(Number(w[1]), Number(w[2]));
                Engine.Run(Number(w[5]));
                Engine.Release(Number(w[3]), Number(w[4]));
                Engine.Frame();
                break;
            case "wait":
                // Each frame is 0.02 s, so "wait 1" runs 50 frames.
                Engine.Run(Number(w[1]));
                break;
            case "goal":
                Contact("GoalLine", "OnTriggerEnter", ball => ball.GetComponent<SphereCollider>());
                break;
            default:
                // Post and wall both get OnCollisionEnter with a Collision wrapping the ball; goal
                // gets OnTriggerEnter with the ball's collider instead.
                Contact(w[0] == "post" ? "Post" : "Wall", "OnCollisionEnter", ball => new Collision(ball));
                break;
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object named " + name);

    // The newest live ball meets the target, as the physics engine would report it.
    static void Contact(string target, string method, Func<GameObject, object> contact)
    {
        // Engine.Objects keeps creation order and drops destroyed objects, and
        // FindGameObjectsWithTag keeps only active ones, so the last entry is the ball made most
        // recently.
        GameObject ball = GameObject.FindGameObjectsWithTag("ball").LastOrDefault() ?? throw new InvalidOperationException("no ball");
        Find(target).SendMessage(method, contact(ball));
        Engine.Frame();
    }

    static void Report(Action command)
    {
        // The scene name, every object's state and the log length are taken before the command, so
        // its effects can be found by comparison afterwards.
        string scene = Engine.Scene;
        Dictionary<object, string> before = Snapshot();
        int logged = Engine.Log.Count;
        try
        {
            command();
        }
        catch (Exception e)
        {
            // A failing command still gets its partial changes reported below.
            Console.WriteLine("! " + e.Message);
        }
        Dictionary<object, string> after = Snapshot();
        bool loaded = scene != Engine.Scene;
        foreach (KeyValuePair<object, string> now in after)
        {
            bool made = !before.TryGetValue(now.Key, out string was);
            // After a scene load, new objects are not listed one by one as made, because the list
            // of objects with scripts below stands for them. Their component states still print,
            // since they had no earlier value.
            if (now.Value != was && !(loaded && made && now.Key is GameObject))
            {
                Console.WriteLine(made && now.Key is GameObject go ? "made " + go.name : now.Value);
            }
        }
        // Destroyed objects are listed only when no scene was loaded, because a load removes the
        // old scene wholesale.
        foreach (object gone in before.Keys.Where(k => k is GameObject && !after.ContainsKey(k) && !loaded))
        {
            Console.WriteLine("destroyed " + ((GameObject)gone).name);
        }
        if (loaded)
        {
            Console.WriteLine("objects with scripts: " + string.Join(", ", Engine.Objects
                .Where(g => g.activeInHierarchy && g.GetComponents<MonoBehaviour>().Length > 0).Select(g => g.name)));
        }
        // Only log lines added by this command are printed. Repeats are folded with a count in
        // order of first appearance, so two "heard kickSound1" lines print as "heard kickSound1
        // (x2)".
        foreach (IGrouping<string, string> said in Engine.Log.Skip(logged).GroupBy(s => s))
        {
            Console.WriteLine(said.Count() > 1 ? $"{said.Key} (x{said.Count()})" : said.Key);
        }
    }

    // What a user would see of each object: the scene, mode and state, then objects shown or hidden and
    // the texts, images, animators, velocities and triggers.
    static Dictionary<object, string> Snapshot()
    {
        // The "game" entry is a single string, so a change in scene, mode, state or time scale
        // prints the whole line again.
        var seen = new Dictionary<object, string>
        {
            ["game"] = $"scene {Engine.Scene}, mode {GameManager.currentMode}, state {GameManager.currentState}, time scale {Time.timeScale}"
        };
        foreach (GameObject go in Engine.Objects)
        {
            seen[go] = (go.activeSelf ? "shown " : "hidden ") + go.name;
            foreach (Component c in go.GetComponents<Component>())
            {
                string state = Describe(c);
                if (state != null)
                {
                    seen[c] = go.name + ": " + state;
                }
            }
        }
        return seen;
    }

    /// <summary>
    /// Returns null for any other component, and Snapshot then leaves that component out.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text t => $"\"{t.text?.Replace("\n", "\\n")}\" {colors[t.color]}",
        Image i => $"image {i.sprite?.name} {colors[i.color]}",
        RawImage r => "image " + colors[r.color],
        Animator a => "animator speed " + a.speed,
        Rigidbody b => "velocity " + b.velocity,
        Collider k => "trigger " + k.isTrigger,
        _ => null
    };
}
