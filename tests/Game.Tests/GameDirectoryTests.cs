/*
 * Checks the save-slot directory on disk, under the data folder that TestEngine.Reset returns.
 * Slot names are stored per slot, with a prefix for the autosave slot; Copy duplicates a slot's
 * files and Clear empties a slot. Calling Init a second time shows that the names and the copied
 * save survive a restart.
 */
using System.IO;
using Xunit;

public class GameDirectoryTests
{
    [Fact]
    public void SlotsAreNamedCopiedAndClearedOnDisk()
    {
        string data = TestEngine.Reset();
        GameDirectory.Init();
        Assert.False(GameDirectory.ContainsSave(3));
        Assert.True(GameDirectory.ContainsSave(Constants.SCRATCH_SLOT));
        Assert.Equal("Scratch", GameDirectory.GetSlotName(Constants.SCRATCH_SLOT));

        File.WriteAllText(GameDirectory.PathToFile(3, "game.sav"), "x");
        GameDirectory.SetSlotName(3, "Zayd", "noon", "portrait_1");
        GameDirectory.SetSlotName(Constants.AUTOSAVE_SLOT, "Zayd", "dawn", "portrait_1");
        Assert.Equal("Auto Save - dawn", GameDirectory.GetSlotName(Constants.AUTOSAVE_SLOT));

        GameDirectory.Copy(3, 5);
        // Slot 7 holds nothing, so copying it gives slot 6 no save.
        GameDirectory.Copy(7, 6);
        Assert.True(File.Exists(Path.Combine(data, "Slot5", "game.sav")));
        Assert.False(GameDirectory.ContainsSave(6));

        // the index file is read back as the game starts again
        GameDirectory.Init();
        Assert.Equal("Zayd - noon", GameDirectory.GetSlotName(3));
        Assert.True(GameDirectory.ContainsSave(5));

        GameDirectory.Clear(3);
        Assert.False(GameDirectory.ContainsSave(3));
        Assert.Equal("Empty", GameDirectory.GetSlotName(3));
    }
}
