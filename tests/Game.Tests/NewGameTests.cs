using System.IO;
using UnityEngine;
using Xunit;

public class NewGameTests
{
    static void Tap(string text) { Assert.True(EngineHost.TapButton(text), text); EngineHost.Run(0.1f); }

    [Fact]
    public void Explore()
    {
        TestEngine.Reset();
        Scenes.RegisterAll();
        Application.LoadLevel(Scenes.First);
        EngineHost.Run(5f);
        Tap("New Game"); Tap("Create New Character"); Tap("Next >"); Tap("Next >"); Tap("Next >"); Tap("Next >");
        for (int i = 0; i < 5; i++) { Assert.True(EngineHost.TapButton(1)); EngineHost.Run(0.1f); }
        Tap("Next >");
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.AppendLine(Screen.width + "x" + Screen.height);
        foreach (var it in EngineHost.ScreenItems) sb.AppendLine(it + " " + it.Rect.x + "," + it.Rect.y + " " + it.Rect.width + "x" + it.Rect.height);
        File.WriteAllText("/tmp/t10/skills.txt", sb.ToString());
    }
}
