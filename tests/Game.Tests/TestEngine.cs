using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is global: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts the engine stand-in back to an empty world with a fresh data folder before each test
/// </summary>
public static class TestEngine
{
    /// <summary>
    /// Returns the new data folder, so a test can point a restarted engine back at it.
    /// </summary>
    public static string Reset()
    {
        EngineHost.Reset();
        // what the game keeps in statics from one play to the next, as a new program start would have it
        Game.Paused = false;
        Cutscene.Playing = false;
        // isPlaying and licenses are private statics, so reflection sets them; the null cache
        // makes the licences be read from the new folder.
        typeof(ConversationEngine).GetField("isPlaying", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(LicenseEngine).GetField("licenses", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // A new GUID folder for each call keeps the saves and settings of earlier tests out of
        // this one.
        string path = Path.Combine(Path.GetTempPath(), "shadowsun-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        EngineHost.PersistentDataPath = path;
        return path;
    }

    /// <summary>
    /// Taps the button with that text, asserting it is on the screen, then runs the seconds; returns the screen after
    /// </summary>
    public static string Tap(string button, float seconds = 0.2f)
    {
        // The failure message carries the whole screen, to show which buttons were there instead.
        Assert.True(EngineHost.TapButton(button), button + " not on the screen:\n" + EngineHost.PrintScreen());
        EngineHost.Run(seconds);
        return EngineHost.PrintScreen();
    }

    /// <summary>
    /// Taps the n-th button of the screen, asserting it is there, then runs the seconds; returns the screen after
    /// </summary>
    public static string Tap(int button, float seconds = 0.2f)
    {
        Assert.True(EngineHost.TapButton(button), button + " not on the screen:\n" + EngineHost.PrintScreen());
        EngineHost.Run(seconds);
        return EngineHost.PrintScreen();
    }

    /// <summary>
    /// Resets, then loads the start scene with its game-wide objects for a frame; when content is given, the area's
    /// scene builds it after the area's own
    /// </summary>
    public static void StartScene(string area, Action content)
    {
        Reset();
        Scenes.RegisterAll();
        if (content != null)
        {
            // The area's scene is registered again to build the area first and the test's content
            // after it.
            EngineHost.RegisterScene(area, delegate { Scenes.Area(area); content(); });
        }
        Application.LoadLevel(Constants.START_AREA_NAME);
        // One frame lets the start scene's objects start up before a game is played.
        EngineHost.Frame();
    }

    /// <summary>
    /// Plays a new game from the area's map waypoint (WP_ARENA_FROM_MAP, WP_xxxx_FROM_MAP for ARxxxx) with the plot
    /// flags ("VAR|FLAG") set, and runs 3 s for the area to load
    /// </summary>
    public static void Enter(string area, params string[] flags)
    {
        // "arena" gives WP_ARENA_FROM_MAP; "AR1301" drops its first two letters and gives
        // WP_1301_FROM_MAP.
        Game.Play(area, "WP_" + (area == "arena" ? "ARENA" : area.Substring(2)) + "_FROM_MAP");
        foreach (string flag in flags)
        {
            // "SQ006_SCORPION|WatchmanLeft" sets flag WatchmanLeft of SQ006_SCORPION to 1; the
            // flags are set after Play but before the 3 s run, so the area's events see them on
            // loading.
            PlotTable.SetPlotFlag(Script.GetListItem(flag, 1), Script.GetListItem(flag, 2), 1);
        }
        EngineHost.Run(3f);
    }

    /// <summary>
    /// A new male character entering the area (see StartScene and Enter); returns the player
    /// </summary>
    public static Player StartIn(string area, Action content, params string[] flags)
    {
        StartScene(area, content);
        // The character is created before Play, so the new game starts with it.
        Player.Character.Create(GenderType.Male);
        Enter(area, flags);
        return Player.Character;
    }

    /// <summary>
    /// Starts the program from its first scene and runs 5 s, past the logos to the start menu
    /// </summary>
    public static void StartToMenu()
    {
        // There is no Reset here; callers reset the engine first.
        Scenes.RegisterAll();
        Application.LoadLevel(Scenes.First);
        EngineHost.Run(5f);
    }
}
