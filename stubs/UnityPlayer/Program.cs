// Stand-in for the Unity player: the start of the game here (see README, "Start"). It builds the scenes the game
// loads (Scenes), loads the first one, runs the frame loop and reads the player's commands from standard input,
// printing the screen after each.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const float TapTime = 0.1f;      // a tap: the touch begins, ends, and the game reacts
    const float StartTime = 0.5f;    // long enough for the first screen to show

    const string Usage = "commands: tap N | tap TEXT | tap X Y | type TEXT | wait SECONDS | screen | quit";

    public static int Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                EngineHost.PersistentDataPath = args[++i];
            }
            else if (args[i] == "--platform" && i + 1 < args.Length && Enum.IsDefined(typeof(RuntimePlatform), args[i + 1]))
            {
                EngineHost.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]);
            }
            else
            {
                Console.Error.WriteLine("usage: UnityPlayer [--data DIR] [--platform NAME]   (" + string.Join(", ", Enum.GetNames(typeof(RuntimePlatform))) + ")");
                return 2;
            }
        }

        Scenes.RegisterAll();
        Application.LoadLevel(Scenes.First);
        EngineHost.Run(StartTime);
        Console.Write(EngineHost.PrintScreen());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            if (line == "quit")
            {
                break;
            }
            string error = Run(line);
            if (error != null)
            {
                Console.WriteLine(error);
            }
            else
            {
                Console.Write(EngineHost.PrintScreen());
            }
            Console.WriteLine();
        }
        return 0;
    }

    // Runs one command; returns what went wrong, or null.
    static string Run(string line)
    {
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        float x, y, seconds;
        int n;

        switch (command)
        {
            case "screen":
                return null;
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                {
                    return "wait SECONDS: a number of seconds";
                }
                EngineHost.Run(seconds);
                return null;
            case "type":
                if (!EngineHost.Type(rest))
                {
                    return "no on-screen keyboard is open";
                }
                EngineHost.Run(TapTime);
                return null;
            case "tap":
                string[] parts = rest.Split(' ');
                if (parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    EngineHost.Tap(x, y);
                }
                else if (int.TryParse(rest, out n) ? !EngineHost.TapButton(n) : rest.Length == 0 || !EngineHost.TapButton(rest))
                {
                    return "no such button on the screen: " + rest;
                }
                EngineHost.Run(TapTime);
                return null;
            default:
                return Usage;
        }
    }
}
