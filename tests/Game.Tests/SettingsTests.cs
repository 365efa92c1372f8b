using System.IO;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The settings (SettingsWindow, Settings): from the start menu's settings icon and from the options in game; the
/// settings file is written on closing and read back when the program starts again.
/// </summary>
public class SettingsTests
{
    // taps the n-th slider of the screen at a fraction of its width
    static void Slide(int n, float fraction)
    {
        foreach (EngineHost.ScreenItem item in EngineHost.ScreenItems)
        {
            // n counts down only on sliders, so it is 1-based: Slide(1, ...) taps the first
            // slider.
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
        StartToMenu();
        Tap(5, 0.1f);   // the settings icon
        // The bracketed numbers are the button indices that Tap(int) uses: 8, 9 and 10 are the
        // three detail buttons.
        Assert.Contains("Graphics Settings\nTextures Detail:\nGraphics Detail:\nLighting Detail:\n[8: High]\n[9: High]\n[10: Medium]", EngineHost.PrintScreen());

        // high graphics with high lighting is heavy: the warning shows, Continue keeps it
        Tap(10, 0.1f);
        Assert.Contains("Warning", EngineHost.PrintScreen());
        Tap("Continue", 0.1f);
        Tap(8, 0.1f);   // textures and graphics down to Low: the engine takes them at once
        Tap(9, 0.1f);
        // Low textures give a texture limit of 2 and Low graphics give quality level 1; both are
        // checked again after the restart.
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Tap("Sound", 0.1f);
        // Slider 1 is the music volume and slider 2 the master volume, read back below through
        // AudioListener.volume.
        Slide(1, 0.9f);
        Slide(2, 0.2f);
        Tap("Controls", 0.1f);
        Tap("Off", 0.1f);
        // Close writes the settings file.
        Tap("Close", 0.1f);
        Assert.Contains("[1: New Game]", EngineHost.PrintScreen());

        // the program starts again
        EngineHost.Reset();
        // The engine values are put back by hand, so after the restart only the settings file can
        // set them again.
        AudioListener.volume = 1f;
        QualitySettings.masterTextureLimit = 0;
        QualitySettings.SetQualityLevel(0);
        // The same data folder as before, so the settings file written at Close is found.
        EngineHost.PersistentDataPath = data;
        StartToMenu();
        Assert.Equal(SettingsType.High, Settings.LightingDetail);
        Assert.Equal(0.9f, Settings.MusicVolume, 2);
        Assert.True(Settings.TouchMovement);
        Assert.Equal(0.2f, AudioListener.volume, 2);
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void ResetRestoresTheDefaultsOfEveryValueOnItsTabOnly()
    {
        TestEngine.Reset();
        StartToMenu();
        Tap(5, 0.1f);

        // the warning's Reset puts the graphics tab back
        Tap(10, 0.1f);
        Tap("Reset", 0.1f);
        Assert.Equal(SettingsType.Medium, Settings.LightingDetail);
        Assert.DoesNotContain("Warning", EngineHost.PrintScreen());

        Tap("Sound", 0.1f);
        Tap("On", 0.1f);
        Slide(1, 0.75f);
        Slide(2, 0.25f);
        Settings.Verbose = true;
        Tap("Reset", 0.1f);
        // The Sound tab's defaults: the first toggle On, then sliders at 0.5 and 1.
        Assert.Contains("[8: On]\nslider 0.5\nslider 1", EngineHost.PrintScreen());
        Assert.True(Settings.Verbose);   // the Game tab's value is left alone

        Tap("Controls", 0.1f);
        Tap("On", 0.1f);
        Tap("Off", 0.1f);
        Slide(1, 0.75f);
        Assert.Contains("[8: On]\n[9: Off]\nslider 3.5", EngineHost.PrintScreen());
        Tap("Reset", 0.1f);
        // The Controls tab's defaults: Off, On and a slider at 2.
        Assert.Contains("[8: Off]\n[9: On]\nslider 2", EngineHost.PrintScreen());
    }

    [Fact]
    public void SettingsFromTheOptionsInGameCloseBackToTheOptionsAndAreSaved()
    {
        StartIn("arena", null);
        string data = EngineHost.PersistentDataPath;

        Player.GUI.ShowOptionsWindow();
        EngineHost.Run(0.1f);
        Tap("Settings", 0.1f);
        Tap("Game", 0.1f);
        Tap("Medium", 0.1f);
        Assert.Equal(SettingsType.High, Settings.Difficulty);
        // Changing a value does not write the file; only Close does.
        Assert.False(File.Exists(Path.Combine(data, "settings")));
        Tap("Close", 0.1f);
        Assert.True(File.Exists(Path.Combine(data, "settings")));
        // Closing returns to the options window it was opened from in game, not to the start menu.
        Assert.Contains("Save Game", EngineHost.PrintScreen());
        Assert.DoesNotContain("Game Settings", EngineHost.PrintScreen());
    }
}
