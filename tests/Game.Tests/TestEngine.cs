using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// The engine's state is global: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts the engine stand-in back to an empty world with a fresh data folder before each test
/// </summary>
public static class TestEngine
{
    public static string Reset()
    {
        EngineHost.Reset();
        // what the game keeps in statics from one play to the next, as a new program start would have it
        Game.Paused = false;
        Cutscene.Playing = false;
        typeof(ConversationEngine).GetField("isPlaying", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        string path = Path.Combine(Path.GetTempPath(), "shadowsun-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        EngineHost.PersistentDataPath = path;
        return path;
    }
}
