using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The journal, the codex, the hint guide and the help (jobs J23-J25), opened from the options of a game in progress,
/// and what the journal, codex, statistics and achievements keep in a saved game.
/// </summary>
public class JournalCodexTests
{
    // The start scene's game-wide objects, then a new game in the arena, with the options open.
    internal static void StartGameWithOptions()
    {
        StartIn("arena", null);
        Player.GUI.ShowOptionsWindow();
        // A frame so the options window is drawn before the first tap.
        EngineHost.Frame();
    }

    [Fact]
    public void JournalListsTheActiveQuestUnreadUntilItIsTapped()
    {
        StartGameWithOptions();
        JournalEngine.AddJournalEntry("MQ102", "TheDirectRoute");

        string screen = Tap("Journal");
        Assert.Contains("Journal - Active", screen);
        Assert.Contains("The Direct Route.", screen);
        Assert.Contains("<journalUnreadCriticalIcon>", screen);
        Assert.Contains("<plusIcon>", screen);

        // Tapping the entry marks it read: the unread icon and the plus both go.
        screen = Tap(3);
        Assert.Contains("<journalCriticalIcon>", screen);
        Assert.DoesNotContain("<plusIcon>", screen);

        // The second tab lists completed quests, and this one is still active.
        screen = Tap(2);
        Assert.Contains("Journal - Completed", screen);
        Assert.DoesNotContain("The Direct Route", screen);
    }

    [Fact]
    public void CodexEntryIsAnnouncedOnceAndReadFromItsCategory()
    {
        StartGameWithOptions();
        // The options are closed so the "Codex Updated" notice shows on the game screen.
        Tap("Close");
        int xp = Player.Character.GetXP();

        Assert.NotNull(CodexEngine.AddCodexEntry("Characters", "Ashe"));
        EngineHost.Frame();
        Assert.Contains("Codex Updated", EngineHost.PrintScreen());
        // A new entry gives 10 XP; adding it again gives nothing, and an unknown tag or category
        // returns null.
        Assert.Equal(xp + 10, Player.Character.GetXP());
        CodexEngine.AddCodexEntry("Characters", "Ashe");
        Assert.Equal(xp + 10, Player.Character.GetXP());
        Assert.Null(CodexEngine.AddCodexEntry("Characters", "Nobody"));
        Assert.Null(CodexEngine.AddCodexEntry("Nowhere", "Ashe"));

        Player.GUI.ShowOptionsWindow();
        EngineHost.Frame();
        string screen = Tap("Codex");
        Assert.Contains("Codex - Characters", screen);
        // The first Characters entry is still unknown; Ashe, the second, is the new one.
        Assert.Contains("Unknown #1", screen);
        Assert.Contains("<codexIconNewEntry>", screen);
        Assert.Contains("<plusIcon>", screen);

        // six category tabs, then the entries: Ashe is the second
        screen = Tap(8);
        Assert.Contains("A member of the Eldwyn delegation", screen);
        // Closing the entry marks it read, so it shows its category icon and no plus.
        screen = Tap("Close");
        Assert.Contains("<codexIconCharacter>", screen);
        Assert.DoesNotContain("<plusIcon>", screen);
    }

    [Fact]
    public void HintGuideAndHelpAreReadFromTheOptions()
    {
        StartGameWithOptions();
        // the guide is a paid product: the test pays for it
        StoreLicenseManager.AnswerPaid(true);
        LicenseEngine.BuyLicense(Constants.IAP_PRODUCT_CODE_GUIDE, null);
        EngineHost.Run(1.5f);
        // Set back to unpaid once the 1.5 s run has let the purchase go through.
        StoreLicenseManager.AnswerPaid(false);

        string screen = Tap("Hint Guide");
        Assert.Contains("Walkthrough", screen);
        Assert.Contains("Chapter 1: Shar", screen);
        screen = Tap(3);
        Assert.Contains("Combat", screen);
        screen = Tap(4);
        Assert.Contains("Tactics: Combat", screen);
        Assert.Contains("Keep healing potions on the quick bar.", screen);

        // close goes back to the options
        screen = Tap(1);
        Assert.Contains("Save Game", screen);

        screen = Tap("Help");
        Assert.Contains("Drag the joystick to walk", screen);
        screen = Tap(2);
        Assert.Contains("the action button shows what you can do", screen);
    }

    [Fact]
    public void CodexJournalStatsAndAchievementsComeBackWithTheSavedGame()
    {
        StartGameWithOptions();
        CodexEngine.AddCodexEntry("Characters", "Ashe");
        JournalEngine.AddJournalEntry("MQ202", "ThePlagueEnded");
        Player.Character.ApplyCoins(250000);
        // Completing MQ202 counts as one quest completed.
        Assert.Equal(1, Stats.QuestsCompleted);
        Game.Save(2);

        // a new game starts from nothing
        Enter("arena");
        // Index 1 in Characters is Ashe, as the codex test shows.
        Assert.False(CodexEngine.GetCodexEntry("Characters", 1).isVisible);
        Assert.Equal(0, JournalEngine.GetJournalSize());
        Assert.Equal(0, Stats.QuestsCompleted);

        Assert.True(Game.Load(2));
        EngineHost.Run(3f);
        Assert.True(CodexEngine.GetCodexEntry("Characters", 1).isVisible);
        Assert.True(JournalEngine.GetJournalEntry(0).complete);
        Assert.Equal(1, Stats.QuestsCompleted);
        // A lower bound, not an exact count of the coins found.
        Assert.True(Stats.CoinsFound >= 250000);

        // the achievement earned before the save is held again
        AchievementEngine.OnSaveData();
        int version;
        byte[] data;
        Assert.True(Game.GetObjectData(null, "_Achievements", out version, out data));
        ByteStream stream = new ByteStream(data);
        // The achievement data is a count followed by each tag: one achievement, AC110.
        Assert.Equal(1, stream.ReadInt());
        Assert.Equal("AC110", stream.ReadString());
    }
}
