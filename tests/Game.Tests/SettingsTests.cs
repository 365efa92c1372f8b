using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The settings (SettingsWindow, Settings): from the start menu's settings icon and from the options in game; the
/// settings file is written on closing and read back when the program starts again.
/// </summary>
public class SettingsTests
{
    static void StartToMenu(string data)
    {
        EngineHost.PersistentDataPath = data;
        Scenes.RegisterAll();
        Application.LoadLevel(Scenes.First);
        EngineHost.Run(5f);
    }

    static void Tap(string button)
    {
        Assert.True(EngineHost.TapButton(button), button);
        EngineHost.Run(0.1f);
    }

    // taps the n-th slider of the screen at a fraction of its width
    static void Slide(int n, float fraction)
    {
        foreach (EngineHost.ScreenItem item in EngineHost.ScreenItems)
        {
            if (item.Kind == EngineHost.ScreenItemKind.Slider && --n == 0)
            {
                EngineHost.Tap(item.Rect.x + fraction * item.Rect.width, item.Rect.y + item.Rect.height / 2);
                EngineHost.Run(0.1f);
                return;
            }
        }
        Assert.Fail("no slider");
    }

    [Fact]
    public void SettingsChangedAtTheStartMenuAreSavedAndReadBackAtTheNextStart()
    {
        string data = TestEngine.Reset();
        StartToMenu(data);
        Assert.True(EngineHost.TapButton(5));   // the settings icon
        EngineHost.Run(0.1f);
        Assert.Contains("Graphics Settings\nTextures Detail:\nGraphics Detail:\nLighting Detail:\n[8: High]\n[9: High]\n[10: Medium]", EngineHost.PrintScreen());

        // high graphics with high lighting is heavy: the warning shows, Continue keeps it
        Assert.True(EngineHost.TapButton(10));
        EngineHost.Run(0.1f);
        Assert.Contains("Warning", EngineHost.PrintScreen());
        Tap("Continue");
        Tap("Sound");
        Slide(1, 0.9f);
        Slide(2, 0.2f);
        Tap("Controls");
        Tap("Off");
        Tap("Close");
        Assert.Contains("[1: New Game]", EngineHost.PrintScreen());

        // the program starts again
        EngineHost.Reset();
        AudioListener.volume = 1f;
        StartToMenu(data);
        Assert.Equal(SettingsType.High, Settings.LightingDetail);
        Assert.Equal(0.9f, Settings.MusicVolume, 2);
        Assert.True(Settings.TouchMovement);
        Assert.Equal(0.2f, AudioListener.volume, 2);
    }

    [Fact]
    public void ResetRestoresTheDefaultsOfEveryValueOnItsTabOnly()
    {
        StartToMenu(TestEngine.Reset());
        Assert.True(EngineHost.TapButton(5));
        EngineHost.Run(0.1f);

        // the warning's Reset puts the graphics tab back
        Assert.True(EngineHost.TapButton(10));
        EngineHost.Run(0.1f);
        Tap("Reset");
        Assert.Equal(SettingsType.Medium, Settings.LightingDetail);
        Assert.DoesNotContain("Warning", EngineHost.PrintScreen());

        Tap("Sound");
        Tap("On");
        Slide(1, 0.75f);
        Slide(2, 0.25f);
        Settings.Verbose = true;
        Tap("Reset");
        Assert.Contains("[8: On]\nslider 0.5\nslider 1", EngineHost.PrintScreen());
        Assert.True(Settings.Verbose);   // the Game tab's value is left alone

        Tap("Controls");
        Tap("On");
        Tap("Off");
        Slide(1, 0.75f);
        Assert.Contains("[8: On]\n[9: Off]\nslider 3.5", EngineHost.PrintScreen());
        Tap("Reset");
        Assert.Contains("[8: Off]\n[9: On]\nslider 2", EngineHost.PrintScreen());
    }

    [Fact]
    public void SettingsFromTheOptionsInGameCloseBackToTheOptionsAndAreSaved()
    {
        string data = TestEngine.Reset();
        Scenes.RegisterAll();
        Application.LoadLevel(Constants.START_AREA_NAME);
        EngineHost.Frame();
        Player.Character.Create(GenderType.Male);
        Game.Play("arena", "WP_ARENA_FROM_MAP");
        EngineHost.Run(3f);

        Player.GUI.ShowOptionsWindow();
        EngineHost.Run(0.1f);
        Tap("Settings");
        Tap("Game");
        Tap("Medium");
        Assert.Equal(SettingsType.High, Settings.Difficulty);
        Assert.False(File.Exists(Path.Combine(data, "settings")));
        Tap("Close");
        Assert.True(File.Exists(Path.Combine(data, "settings")));
        Assert.Contains("Save Game", EngineHost.PrintScreen());
        Assert.DoesNotContain("Game Settings", EngineHost.PrintScreen());
    }
}
