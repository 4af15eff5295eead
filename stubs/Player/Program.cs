// The start: a console host that plays Unity's part. It builds the boot scene, runs frames of 1/60 s
// and reads typed commands from standard input so that a person can use the program:
//   frames N | click path | call path Component.Method [args] | type path text | key KeyCode
//   mouse x y [button] | axis name value | tracker attach|detach | gaze x y | place path x y w h
//   scene name Type [field=value ...] | add Type [parent] [field=value ...] | component name file.lua
//   dump [path] | quit
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FenviRenV2");
            string server = null;
            int bootFrames = 300;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--server") server = args[i + 1];
                else if (args[i] == "--frames") bootFrames = int.Parse(args[i + 1]);
            }
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            BootScene.Build(data, server);
            Commands.Frames(bootFrames);
            Console.WriteLine("> ready (frame " + Time.frameCount + "); type a command, 'quit' to stop");
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                if (line.Trim().Length == 0) continue;
                try { Commands.Run(line, Console.Out); }
                catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e)); }
            }
            if (!Application.quitRequested) Application.Quit();
            return 0;
        }
    }
}
