using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// Saving a game to a slot and loading it back (Game.Save/Load, Level, ByteStream), through the scenes the start
/// program builds.
/// </summary>
public class SaveLoadTests
{
    [Fact]
    public void SavedGameLoadsBackThePlayerThePlotAndWhereThePartyStood()
    {
        StartIn("arena", null);
        Assert.Equal("arena", Application.loadedLevelName);
        Player player = Player.Character;
        player.firstName = "Zayd";
        player.ApplyCoins(250);
        player.transform.position = new Vector3(3f, 0f, 4f);
        PlotTable.SetPlotFlag("MQ101_MATHIS", "Talked", 2);

        Game.Save(3);
        Assert.True(GameDirectory.ContainsSave(3));
        // The slot name starts with the character's full name; only the first name is set here, so
        // the surname comes from the character the new game made.
        Assert.StartsWith("Zayd Smith - ", GameDirectory.GetSlotName(3));
        Assert.Equal(3, GameDirectory.GetLastSaveSlot());

        // play on: the state changes after the save
        player.firstName = "Other";
        player.ApplyCoins(-100);
        player.transform.position = Vector3.zero;
        PlotTable.SetPlotFlag("MQ101_MATHIS", "Talked", 0);

        // back to the start menu, which loads the slot (as the death window's "Load Last Save" does)
        Game.Restart(3);
        // Restart goes back through the start menu, so the slot is loaded only after a few seconds
        // of engine time.
        EngineHost.Run(3f);
        Assert.Equal("arena", Application.loadedLevelName);
        // A single Game object shows the restart did not leave a second copy of the game-wide
        // objects.
        Assert.Single(Object.FindObjectsOfType(typeof(Game)));
        Assert.Equal("Zayd", Player.Character.firstName);
        Assert.Equal(250, Player.Character.Coins);
        Assert.Equal(2, PlotTable.GetPlotFlag("MQ101_MATHIS", "Talked"));
        Assert.Equal(new Vector3(3f, 0f, 4f), Player.Character.transform.position);
    }

    [Fact]
    public void LoadingAnEmptySlotIsRefusedAndTheGameGoesOn()
    {
        StartIn("arena", null);
        PlotTable.SetPlotFlag("MQ101_MATHIS", "Talked", 1);

        Assert.False(GameDirectory.ContainsSave(5));
        // Load on an empty slot returns false and leaves the area and the plot flags as they were.
        Assert.False(Game.Load(5));
        EngineHost.Run(1f);
        Assert.Equal("arena", Application.loadedLevelName);
        Assert.Equal(1, PlotTable.GetPlotFlag("MQ101_MATHIS", "Talked"));
        // The refused load does not create the slot.
        Assert.False(GameDirectory.ContainsSave(5));
    }
}
