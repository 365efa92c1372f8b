/*
 * Tests saving and loading through the running game. StartGameInArena resets the engine and
 * registers an arena whose chest holds 30 coins. It then loads the start menu, makes a male
 * character and enters the arena. Each test changes the state, saves to a slot and changes the
 * state again. It then comes back through the start menu's Load Game, the death window or Continue
 * Game. The restored values must match the saved ones, not the later ones.
 */
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// Saving (the options window, the conversation's autosave), the start menu's Continue and Load Game, and the death
/// screen, through the scenes the start program builds.
/// </summary>
public class SaveContinueLoadTests
{
    // The start menu, then a new game in the arena, which holds a chest with 30 coins.
    static void StartGameInArena()
    {
        TestEngine.Reset();
        Scenes.RegisterAll();
        // The builder runs each time the arena level loads, so every entry creates a fresh chest
        // with 30 coins; a load must overwrite those coins with the saved value.
        EngineHost.RegisterScene("arena", delegate
        {
            Scenes.Area("arena");
            GameObject chest = Scenes.Object("Chest", null, typeof(Inventory), typeof(Chest));
            Chest c = (Chest)chest.GetComponent(typeof(Chest));
            c.guid = "chest-1";
            c.Coins = 30;
        });
        Application.LoadLevel(Constants.START_AREA_NAME);
        EngineHost.Run(5f);
        Player.Character.Create(GenderType.Male);
        Enter("arena");
    }

    static Chest FindChest()
    {
        return (Chest)Object.FindObjectOfType(typeof(Chest));
    }

    static void Die()
    {
        Player.Character.ApplyDeath(null, DeathType.Normal);
        EngineHost.Run(8f);
    }

    static bool IsCodexEntryVisible(string category, string tag)
    {
        // Walks the category's entries by index and matches them by tag; a tag that is not found
        // counts as not visible.
        for (int i = 0; i < CodexEngine.GetCodexEntryCount(category); i++)
        {
            CodexEntry entry = CodexEngine.GetCodexEntry(category, i);
            if (entry.tag == tag)
            {
                return entry.isVisible;
            }
        }
        return false;
    }

    [Fact]
    public void LoadGameBringsTheSavedGameBackInItsArea()
    {
        StartGameInArena();
        Player player = Player.Character;
        player.firstName = "Zayd";
        player.ApplyExperiencePoints(1000);
        player.ApplyCoins(250);
        Player.Inventory.AddInventoryItem("it_sh_buckler1");
        Player.Inventory.GetInventoryItem("it_sh_buckler1").Equip(false);
        PlotTable.SetPlotFlag("MQ101_MATHIS", "Talked", 2);
        JournalEngine.AddJournalEntry("MQ101", "MurderAndIntrigue");
        CodexEngine.AddCodexEntry("Characters", "Ashe");
        Player.Map.ShowMapPoint("AR1200", true, false);
        // Emptying the chest before the save lets the last check show that the chest's coins come
        // from the save, not from the scene's 30.
        FindChest().Coins = 0;
        // 1000 experience points lift the new character to level 2.
        Assert.Equal(2, player.GetLevel());

        // the options window saves to slot 2
        Player.GUI.ShowOptionsWindow();
        EngineHost.Run(0.2f);
        Tap("Save Game");
        // Tapping the empty slot 2 saves there, and the Game Saved message confirms it.
        Tap("Slot 2: Empty");
        Assert.Contains("Game Saved: Slot 2", EngineHost.PrintScreen());

        // play on, then leave for the start menu
        player.firstName = "Other";
        player.ApplyCoins(-100);
        Player.Inventory.TakeInventoryItem("it_sh_buckler1");
        PlotTable.SetPlotFlag("MQ101_MATHIS", "Talked", 0);
        JournalEngine.AddJournalEntry("MQ102", "TheDirectRoute");
        CodexEngine.AddCodexEntry("Characters", "LordMathis");
        Player.Map.ShowMapPoint("AR1200", false, false);
        FindChest().Coins = 50;
        // Restart(-1) returns to the start menu without loading a slot, unlike a restart given a
        // slot number.
        Game.Restart(-1);
        EngineHost.Run(5f);

        // the list: the empty (dimmed) auto save slot does not load, slot 2 does
        Tap("Load Game");
        // The first entry is the empty, dimmed auto save; tapping it leaves the Load Game list on
        // screen.
        Tap(1, 2f);
        Assert.Contains("Load Game", EngineHost.PrintScreen());
        // The third entry loads slot 2, and five seconds let the arena come up.
        Tap(3, 5f);

        Assert.Equal("arena", Application.loadedLevelName);
        player = Player.Character;
        Assert.Equal("Zayd", player.firstName);
        Assert.Equal(2, player.GetLevel());
        Assert.Equal(250, player.Coins);
        Assert.True(Player.Inventory.GetInventoryItem("it_sh_buckler1").IsEquipped());
        Assert.Equal(2, PlotTable.GetPlotFlag("MQ101_MATHIS", "Talked"));
        Assert.Equal(1, JournalEngine.GetJournalSize());
        Assert.Equal("MQ101", JournalEngine.GetJournalEntry(0).tag);
        Assert.True(IsCodexEntryVisible("Characters", "Ashe"));
        // LordMathis was added after the save, so that entry must be hidden again.
        Assert.False(IsCodexEntryVisible("Characters", "LordMathis"));
        Assert.True(Player.Map.GetIsMapPointVisible("AR1200"));
        Assert.Equal(0, FindChest().Coins);
    }

    [Fact]
    public void DeathScreenLoadsTheLastSaveEvenWithoutAnAutoSave()
    {
        StartGameInArena();
        Player.Character.ApplyCoins(40);
        // Slot 4 holds 40 coins; the 60 added afterwards must be lost on load.
        Game.Save(4);
        Player.Character.ApplyCoins(60);

        Die();
        Assert.Contains("You Have Fallen", EngineHost.PrintScreen());
        // With no auto save made in this test, Load Last Save loads slot 4, the last one written.
        Tap("Load Last Save");
        EngineHost.Run(5f);
        Assert.Equal("arena", Application.loadedLevelName);
        Assert.True(Player.Character.Alive);
        Assert.Equal(40, Player.Character.Coins);
    }

    [Fact]
    public void AutoSaveFillsSlotZeroAndContinueLoadsTheLatestSave()
    {
        StartGameInArena();
        // A bare object with a Conversation receives the call here, the way a conversation's Do
        // call would send it.
        GameObject mathis = Scenes.Object("Mathis", null, typeof(Conversation));
        Player.Character.ApplyCoins(10);
        // as a conversation's <Do Call="CNA_SaveGame"/> runs it
        mathis.SendMessage("CNA_SaveGame", "");
        // The autosave goes to Constants.AUTOSAVE_SLOT, and its slot name starts with the Auto
        // Save prefix.
        Assert.StartsWith("Auto Save - ", GameDirectory.GetSlotName(Constants.AUTOSAVE_SLOT));
        Player.Character.ApplyCoins(20);
        // Slot 6, written after the autosave, becomes the latest save, with 10 + 20 = 30 coins.
        Game.Save(6);

        Die();
        Tap("Exit to Menu");
        EngineHost.Run(5f);
        Assert.Equal(Constants.START_AREA_NAME, Application.loadedLevelName);
        // Continue Game loads the latest save, slot 6, and not the earlier autosave with 10 coins;
        // the 30 coins show which one loaded.
        Tap("Continue Game");
        EngineHost.Run(5f);
        Assert.Equal("arena", Application.loadedLevelName);
        Assert.Equal(30, Player.Character.Coins);
    }
}
