using System.IO;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The start, as the start program drives it: the logo, the Unity logo, the start menu, and the credits from the
/// web menu and back.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartShowsTheLogosThenTheMenuAndTheCreditsReturnToIt()
    {
        string data = TestEngine.Reset();
        Scenes.RegisterAll();
        // The waits below follow the start: the logo first, then the Unity logo, then the menu at
        // about 5 s.
        Application.LoadLevel(Scenes.First);

        EngineHost.Run(0.5f);
        Assert.Contains("The Shadow Sun® is a registered trademark of Talsalia Studios Inc.", EngineHost.PrintScreen());
        EngineHost.Run(1.5f);
        Assert.Contains("<unityLogo>", EngineHost.PrintScreen());
        EngineHost.Run(3f);
        string menu = EngineHost.PrintScreen();
        Assert.Contains("[1: New Game]\n[2: Load Game]\n[3: Store and Free Stuff]\n<webIcon>\n[4: <none>]\n<settingsIcon>\n[5: <none>]", menu);
        Assert.DoesNotContain("Continue Game", menu);
        Assert.Contains("Version", menu);

        // the web icon opens the web menu; "< Back" returns
        Tap(4, 0.1f);
        Assert.Contains("[1: Credits]\n[2: www.gamemaker.example]\n[3: < Back]", EngineHost.PrintScreen());
        Tap("< Back", 0.1f);
        Assert.Contains("[1: New Game]", EngineHost.PrintScreen());

        // a save in the last slot: the menu offers to continue once it starts again
        File.WriteAllText(Path.Combine(data, "Slot0", "game.sav"), "");

        // the credits roll in the "end" area, then the game restarts to the menu
        Tap(4, 0.1f);
        Tap("Credits", 3f);
        Assert.Equal("end", Application.loadedLevelName);
        Assert.Contains("Thank you for playing!", EngineHost.PrintScreen());
        // The credits are tapped before Skip >> is tapped; the Skip >> tap itself asserts the
        // button is on the screen.
        EngineHost.Tap(500, 100);
        EngineHost.Run(0.1f);
        Tap("Skip >>", 3f);
        Assert.Equal("start", Application.loadedLevelName);
        Assert.Contains("[1: Continue Game]\n[2: New Game]\n[3: Load Game]\n[4: Store and Free Stuff]", EngineHost.PrintScreen());
        // One Player after going back to the start scene: the restart does not duplicate the
        // game-wide objects.
        Assert.Single(Object.FindObjectsOfType(typeof(Player)));
    }
}
