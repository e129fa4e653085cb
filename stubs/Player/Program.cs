// Stand-in for the Unity player: loads the first scene, runs frames about 30 times a second and
// feeds the engine the commands typed on standard input, one per line:
//   click X Y      click at GUI coordinates (1024x640, y down)
//   type TEXT      type the rest of the line into the focused text field
//   key NAME       press and release a key (KeyCode name: Escape, Return, A...)
//   hold NAME / release NAME
//   wait SECONDS   keep running frames that long before the next command
//   screen         print what the last GUI pass drew, one draw a line
//   objects        print the scene's active objects and where they stand (what the camera would
//                  show of a 3D scene such as the fight map)
//   load SCENE     load a scene by name (Application.LoadLevel), e.g. the fight map "mapfight",
//                  which no scene loader names
//   quit           end the run
// The run ends on quit, on Application.Quit, or at the end of input once the commands are done.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    static readonly Queue<string> commands = new Queue<string>();
    static bool inputEnded;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = new System.Text.UTF8Encoding(false);
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                lock (commands) commands.Enqueue(line);
            lock (commands) inputEnded = true;
        });
        reader.IsBackground = true;
        reader.Start();

        Scenes.RegisterAll();
        string scene = null;
        Engine.LoadLevel(args.Length > 0 ? args[0] : "map0");
        var clock = Stopwatch.StartNew();
        double waitUntil = 0;   // seconds on the clock before the next command runs
        int skipFrames = 0;     // frames an input (or a scene swap) needs before the next command sees it
        double nextFrame = 0;
        int urlsShown = 0;      // Application.OpenURL calls printed so far
        while (!Engine.Quit)
        {
            try { Engine.Frame(); }
            catch (Exception e) { Console.Error.WriteLine("frame: " + e); }
            if (skipFrames > 0) skipFrames--;
            // A device would open these in its browser; here they are printed.
            lock (Engine.OpenedUrls)
                for (; urlsShown < Engine.OpenedUrls.Count; urlsShown++) Console.WriteLine("== open url " + Engine.OpenedUrls[urlsShown]);
            if (Engine.LoadedLevelName != scene)
            {
                // The swap comes at the end of a frame: the new scene draws in the next one.
                if (scene != null) skipFrames = Math.Max(skipFrames, 1);
                scene = Engine.LoadedLevelName;
                Console.WriteLine("== scene " + scene);
            }
            while (skipFrames == 0 && clock.Elapsed.TotalSeconds >= waitUntil && !Engine.Quit)
            {
                string line;
                lock (commands)
                {
                    if (commands.Count == 0)
                    {
                        if (inputEnded) Finish();
                        break;
                    }
                    line = commands.Dequeue();
                }
                line = line.Trim();
                string word = line, rest = "";
                int sp = line.IndexOf(' ');
                if (sp >= 0) { word = line.Substring(0, sp); rest = line.Substring(sp + 1); }
                try
                {
                    switch (word)
                    {
                        case "": break;
                        case "click":
                            string[] xy = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            Engine.Click(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                            skipFrames = 3;
                            break;
                        case "type": Engine.Type(rest); skipFrames = 1; break;
                        case "key": Engine.Key(rest.Trim()); skipFrames = 2; break;
                        case "hold": Engine.Hold(rest.Trim()); skipFrames = 1; break;
                        case "release": Engine.Release(rest.Trim()); skipFrames = 1; break;
                        case "wait":
                            waitUntil = clock.Elapsed.TotalSeconds + double.Parse(rest, CultureInfo.InvariantCulture);
                            break;
                        case "screen":
                            Console.WriteLine("-- screen (" + Engine.LoadedLevelName + ")");
                            foreach (Draw d in Engine.Draws) Console.WriteLine(d);
                            Console.WriteLine("--");
                            break;
                        case "objects":
                            Console.WriteLine("-- objects (" + Engine.LoadedLevelName + ")");
                            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
                                Console.WriteLine(o.name + " " + ((GameObject)o).transform.position);
                            Console.WriteLine("--");
                            break;
                        case "load": Application.LoadLevel(rest.Trim()); skipFrames = 1; break;
                        case "quit": Finish(); break;
                        default: Console.WriteLine("? " + line); break;
                    }
                }
                catch (FormatException) { Console.WriteLine("? " + line); }
                catch (IndexOutOfRangeException) { Console.WriteLine("? " + line); }
                Console.Out.Flush();
            }
            nextFrame += 1.0 / 30;
            double ahead = nextFrame - clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep((int)(ahead * 1000));
            else nextFrame = clock.Elapsed.TotalSeconds;
        }
        Finish();
        return 0;
    }

    static void Finish()
    {
        Console.WriteLine("== end");
        Console.Out.Flush();
        // The game's socket thread is not a background thread; end the process as the player would.
        Environment.Exit(0);
    }
}
