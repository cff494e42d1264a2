// The program's start: the host loads the boot scene (or the bot scene) and runs frames while typed
// lines on standard input act as the user's hands.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        /// <summary>
        /// Arguments: [--scene Boot|DroidCenter] [--data &lt;folder for prefs and logs&gt;], or --export-paths &lt;file&gt;,
        /// the editor tool's part: the fish/path table saved as scene XML, and nothing run.
        /// </summary>
        public static void Main(string[] args)
        {
            string scene = Scenes.Boot;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--scene")
                {
                    scene = args[i + 1];
                }
                else if (args[i] == "--data")
                {
                    Application.persistentDataPath = args[i + 1];
                }
                else if (args[i] == "--export-paths")
                {
                    ((PathConfigDatabase)Resources.Load("Database/PathConfigDatabase")).GetSceneContainer().Save(args[i + 1]);
                    return;
                }
            }
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }) { IsBackground = true }.Start();

            var host = new Host(scene);
            string shown = "";
            while (!host.Quit)
            {
                while (!host.Quit && lines.TryTake(out var line))
                {
                    host.Do(line);
                }
                host.Frame();
                // What OnGUI drew (the bot center's form and tallies), printed when it changes.
                string drawn = string.Join(Environment.NewLine, GUILayout.LastFrame);
                if (drawn != shown)
                {
                    shown = drawn;
                    EngineLoop.Out.WriteLine(drawn);
                }
            }
        }
    }
}
