// The example host: it does the engine player's part. It registers each scene's objects, runs
// the frame loop at about 60 frames a second, feeds the script's input to the engine stand-in,
// and prints the log and what is on screen.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using XInputDotNetPure;

static class Program
{
    /// <summary>
    /// Every logged line, in order. Until searches it from logCursor on, and both Until and the
    /// Debug sink take this lock before touching it.
    /// </summary>
    static readonly List<string> log = new List<string>();
    /// <summary>
    /// Index just past the last log line an until matched. A later until never matches that line
    /// again, so each wait needs a fresh line.
    /// </summary>
    static int logCursor;
    static readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Clock time of the last frame, in seconds. It is 0 until the first frame, which tells Frame
    /// to use a fixed first delta.
    /// </summary>
    static double lastFrame;

    static int Main(string[] args)
    {
        // Invariant culture, so script numbers such as 0.5 parse the same on every machine and
        // printed numbers use a dot.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string scene = null, script = null;
        int pads = 0;
        // Each flag takes the following argument and skips over it. Any other word, including a
        // stray value, prints usage and exits with 2.
        for (int i = 0; i < args.Length; i++)
        {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "--scene": scene = value; i++; break;
                case "--script": script = value; i++; break;
                case "--seed": UnityEngine.Random.seed = int.Parse(value); i++; break;
                case "--pads": pads = int.Parse(value); i++; break;
                default:
                    Console.Error.WriteLine("usage: host [--scene NAME] [--script FILE|-] [--seed N] [--pads N]");
                    return 2;
            }
        }
        Debug.sink = line =>
        {
            Console.WriteLine(line);
            lock (log) log.Add(line);
        };
        GamePad.Connect(pads);
        // One joystick name per connected pad, so code that counts Input.joystickNames sees as
        // many pads as --pads gave.
        Input.joystickNames = Enumerable.Range(1, pads).Select(n => "Controller (Xbox 360 For Windows)").ToArray();
        Scenes.Register();
        // Without --scene the run starts at build index 0. An unregistered name gives -1, which
        // prints the list of known names instead.
        int start = scene == null ? 0 : Engine.scenes.FindIndex(s => s.Key == scene);
        if (start < 0)
        {
            Console.Error.WriteLine("no scene named " + scene + "; scenes: " + string.Join(", ", Engine.scenes.Select(s => s.Key)));
            return 2;
        }
        Engine.LoadNow(start);

        // "-" reads commands from standard input. With no script, the frames run forever until the
        // game quits, which Frame turns into a process exit.
        TextReader reader = script == null ? null : script == "-" ? Console.In : new StreamReader(script);
        if (reader == null)
        {
            while (true) Frame();
        }
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Run gives -1 to go on; any other value is the exit code. Reaching the end of the
            // script exits with 0.
            int result = Run(line);
            if (result >= 0) return result;
        }
        return 0;
    }

    /// <summary>One frame of the engine, paced to about 60 a second; ends the process on Application.Quit.</summary>
    static void Frame()
    {
        double now = clock.Elapsed.TotalSeconds;
        // Seconds left until 1/60 s after the last frame. With the last frame at 10.000 s and now
        // 10.005 s, it sleeps about 0.0117 s. A late frame gets a negative wait and runs at once.
        double wait = lastFrame + 1.0 / 60 - now;
        if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        now = clock.Elapsed.TotalSeconds;
        // The delta is measured after the sleep, so slow frames report their real, larger gap. The
        // first frame, with lastFrame still 0, gets exactly 1/60.
        float delta = lastFrame == 0 ? 1f / 60 : (float)(now - lastFrame);
        lastFrame = now;
        Engine.Frame(delta);
        if (Engine.quitRequested)
        {
            Console.WriteLine("Application quit");
            Console.Out.Flush();
            // Exiting from inside Frame ends the run even in the middle of a wait or until
            // command.
            Environment.Exit(0);
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Frame();
    }

    static void RunFor(double seconds)
    {
        double end = clock.Elapsed.TotalSeconds + seconds;
        // Runs at least one frame, even for zero seconds. The length is wall-clock time, so at the
        // paced rate "wait 1" is about 60 frames.
        do Frame(); while (clock.Elapsed.TotalSeconds < end);
    }

    /// <summary>Runs one script command; returns an exit code to stop with, or -1 to go on.</summary>
    static int Run(string line)
    {
        Console.WriteLine("> " + line);
        // Main already trimmed the line and dropped blank ones, so words[0] always exists. Here
        // rest is all text after the command word: "click Start Game" gives "Start Game".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                RunFor(double.Parse(words[1]));
                break;
            case "until":
                return Until(rest);
            case "click":
                DrawnControl target = FindControl(rest);
                if (target == null)
                {
                    Console.WriteLine("no control drawn with text: " + rest);
                    return 1;
                }
                Click(target.rect.center.x, target.rect.center.y);
                break;
            case "clickat":
                Click(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "type":
                GUI.QueueText(rest);
                Frames(2);
                break;
            case "key":
                KeyCode key = ParseKey(words[1]);
                // The key reaches both Input, for scripts that poll keys, and the GUI as a key
                // event. It is held two frames, then released for two, so both the press and the
                // release are seen.
                Input.Press(key);
                GUI.QueueKey(key);
                Frames(2);
                Input.Release(key);
                Frames(2);
                break;
            case "hold":
                // The key stays pressed across later commands until a release command names it.
                Input.Press(ParseKey(words[1]));
                Frames(1);
                break;
            case "release":
                Input.Release(ParseKey(words[1]));
                Frames(1);
                break;
            case "pad":
                Pad(words);
                break;
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2]));
                Frames(1);
                break;
            case "screen":
                PrintScreen();
                break;
            case "objects":
                PrintObjects(rest);
                break;
            case "map":
                Console.Write(LevelMap.Draw());
                break;
            case "quit":
                return 0;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return 2;
        }
        return -1;
    }

    /// <summary>
    /// Key names ignore case, so "space" gives KeyCode.Space. An unknown name throws.
    /// </summary>
    static KeyCode ParseKey(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

    static void Click(float x, float y)
    {
        GUI.QueueClick(x, y);
        Frames(2);
    }

    static void Pad(string[] words)
    {
        int pad = int.Parse(words[1]);
        // "pad N stick L x y" sets the left stick; any other side word sets the right one. The
        // stick stays where it is put.
        if (words[2] == "stick")
        {
            GamePad.SetStick(pad, words[3] == "L", float.Parse(words[4]), float.Parse(words[5]));
            Frames(1);
            return;
        }
        // A direction is a tap of the left stick, which the menus read.
        int direction = Array.IndexOf(new[] { "Left", "Right", "Down", "Up" }, words[2]);
        // The index into Left, Right, Down, Up picks a unit push: "Down" gives (0, -1). Any other
        // word gives -1 and is taken as a button name.
        Vector2 push = direction < 0 ? Vector2.zero : new[] { -Vector2.right, Vector2.right, -Vector2.up, Vector2.up }[direction];
        if (direction < 0) GamePad.SetButton(pad, words[2], true);
        else GamePad.SetStick(pad, true, push.x, push.y);
        // The input is pressed for three frames, then back at rest for three, so the press and the
        // release land in separate frames.
        Frames(3);
        if (direction < 0) GamePad.SetButton(pad, words[2], false);
        else GamePad.SetStick(pad, true, 0f, 0f);
        Frames(3);
    }

    static int Until(string rest)
    {
        string[] words = rest.Split(' ');
        double timeout = 30;
        string text = rest;
        // A numeric last word is the timeout in seconds: "until Game Over 5" waits 5 s for "Game
        // Over". A lone word is never a timeout, so "until 3" waits 30 s for the text 3.
        if (words.Length > 1 && double.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out double t))
        {
            timeout = t;
            text = string.Join(" ", words.Take(words.Length - 1));
        }
        double end = clock.Elapsed.TotalSeconds + timeout;
        while (true)
        {
            lock (log)
            {
                // Only log lines after the cursor count. A match moves the cursor just past that
                // line.
                for (int i = logCursor; i < log.Count; i++)
                    if (log[i].Contains(text)) { logCursor = i + 1; return -1; }
            }
            // Screen text is matched by substring in the last drawn frame and leaves the log
            // cursor alone, so text still on screen matches again at once.
            if (GUI.LastFrame.Any(c => OnScreen(c) && c.text.Contains(text))) return -1;
            // Both checks run before each frame, so text already present passes without a frame. A
            // timeout is reported only after one more failed check.
            if (clock.Elapsed.TotalSeconds > end)
            {
                Console.WriteLine("timed out waiting for: " + text);
                return 1;
            }
            Frame();
        }
    }

    static bool OnScreen(DrawnControl c)
    {
        // Any overlap counts, so a control partly off the screen still counts as on it.
        return c.rect.Overlaps(new Rect(0, 0, Screen.width, Screen.height));
    }

    /// <summary>The front-most control on screen with this text, preferring those that take clicks.</summary>
    static DrawnControl FindControl(string text)
    {
        // Needs the exact text, unlike until, which matches a part.
        List<DrawnControl> drawn = GUI.LastFrame.Where(c => OnScreen(c) && c.text == text).ToList();
        // Later-drawn controls lie on top, so the last match is the front-most. Labels, textures
        // and boxes are returned only when no other control has the text.
        DrawnControl clickable = drawn.LastOrDefault(c => c.kind != "Label" && c.kind != "Texture" && c.kind != "Box");
        return clickable ?? drawn.LastOrDefault();
    }

    static void PrintScreen()
    {
        foreach (DrawnControl c in GUI.LastFrame.Where(OnScreen))
        {
            Rect r = c.rect;
            string alpha = c.alpha < 1f ? string.Format(" alpha {0:0.00}", c.alpha) : "";
            Console.WriteLine(string.Format("{0} \"{1}\" at {2:0},{3:0} {4:0}x{5:0}{6}", c.kind, c.text, r.x, r.y, r.width, r.height, alpha));
        }
    }

    static void PrintObjects(string filter)
    {
        foreach (GameObject go in Engine.AllObjects())
        {
            // The filter is a name substring. The objects command with no argument passes an empty
            // filter, which matches every active object.
            if (!go.activeInHierarchy || !go.name.Contains(filter)) continue;
            Vector3 p = go.transform.position;
            Console.WriteLine(string.Format("{0} [{1}] at ({2:0.##}, {3:0.##}, {4:0.##}) facing {5:0}", go.name, go.tag, p.x, p.y, p.z, go.transform.eulerAngles.y));
            // What a player sees of a drawn object: the sprite-sheet cell its material shows and its tint.
            if (go.renderer != null)
            {
                Material m = go.renderer.material;
                Console.WriteLine(string.Format("  sprite ({0:0.##}, {1:0.##}) colour ({2:0.##}, {3:0.##}, {4:0.##})", m.mainTextureOffset.x, m.mainTextureOffset.y, m.color.r, m.color.g, m.color.b));
            }
            if (go.light != null) Console.WriteLine(string.Format("  light range {0:0.##}", go.light.range));
        }
    }
}
