/*
 * Checks the debug codes typed through the options window, the debug window reached from the HUD,
 * and the achievements reported through Unity's Social API. EnterCode walks the options UI to the
 * code field and returns the screen printed after Enter, so callers assert on the reply text and
 * then tap Done to go back. ReportedAchievements gathers the ids of completed achievements and
 * reads the list right after LoadAchievements, so it relies on the callback having run by then.
 * Each fact starts from JournalCodexTests.StartGameWithOptions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using static TestEngine;

/// <summary>
/// The debug codes and the debug window (J30), the statistics and the achievements they report (J31).
/// </summary>
public class CodesAchievementTests
{
    // From the options: Debug Codes, the code typed on the keyboard, Enter; returns the answer's screen.
    static string EnterCode(string code)
    {
        Tap("Debug Codes");
        Tap(1);
        EngineHost.Type(code);
        // One frame passes between typing and Enter, so the typed text is applied before Enter is
        // tapped.
        EngineHost.Frame();
        return Tap("Enter");
    }

    static List<string> ReportedAchievements()
    {
        List<string> ids = new List<string>();
        Social.LoadAchievements(delegate(IAchievement[] all)
        {
            foreach (IAchievement a in all)
                if (a.completed) ids.Add(a.id);
        });
        return ids;
    }

    [Fact]
    public void DebugCodeTypedOnTheKeyboardDeliversTheItem()
    {
        JournalCodexTests.StartGameWithOptions();

        string screen = EnterCode("xyzzy item it_po_healing");
        Assert.Contains("Received Item: Healing Potion", screen);
        Assert.NotNull(Player.Inventory.GetInventoryItem("it_po_healing"));

        // Done leaves the code reply and returns to the options, which show Save Game.
        screen = Tap("Done");
        Assert.Contains("Save Game", screen);
    }

    [Fact]
    public void DebugCodesSetAbilitiesAndRefuseWhatTheyDoNotKnow()
    {
        JournalCodexTests.StartGameWithOptions();

        Assert.Contains("Dexterity: 9", EnterCode("x ability dex 9"));
        Assert.Equal(9, Player.Character.GetAbility(AbilityType.Dexterity));
        Tap("Done");
        // 17 is refused and Dexterity stays at 9 from the previous code.
        Assert.Contains("Dexterity: 9", EnterCode("x ability dex 17"));
        Tap("Done");
        // A failed command is echoed in upper case after "Debug command failed:"; "heal" on its
        // own fails too.
        Assert.Contains("Debug command failed: X ITEM IT_NO_SUCH_THING", EnterCode("x item it_no_such_thing"));
        Tap("Done");
        Assert.Contains("Debug command failed: HEAL", EnterCode("heal"));
    }

    [Fact]
    public void DebugWindowGrantsLicencesOnlyFromTheHudButtonInDebugMode()
    {
        JournalCodexTests.StartGameWithOptions();
        Tap("Close");
        DebugWindow debug = (DebugWindow)Player.GUI.GetComponent(typeof(DebugWindow));

        // outside the editor there is no debug mode: the HUD's debug button (top centre) is hidden and dead
        Assert.False(Settings.DebugMode);
        Assert.DoesNotContain("<DebugButton>", EngineHost.PrintScreen());
        // Tapping where the hidden button would be does nothing and leaves the debug window
        // disabled.
        EngineHost.Tap(512, 38);
        EngineHost.Run(0.2f);
        Assert.False(debug.enabled);

        try
        {
            Settings.DebugMode = true;
            // Hiding and showing the HUD again makes it show the debug button now that debug mode
            // is on.
            Player.HUD.Visible = false;
            Player.HUD.Visible = true;
            EngineHost.Run(0.1f);
            EngineHost.Tap(512, 38);
            EngineHost.Run(0.2f);
            Assert.True(debug.enabled);
            Assert.Contains("License #1", EngineHost.PrintScreen());
            Tap("Close");
        }
        finally
        {
            // Debug mode is switched back off even if an assert fails, so later facts see it off.
            Settings.DebugMode = false;
        }

        // the code "win" opens the restricted window: no licence or pet commands
        Player.GUI.ShowOptionsWindow();
        EngineHost.Frame();
        // The "win" code opens the window without debug mode, but the licence and pet commands are
        // absent and no licence is granted.
        string screen = EnterCode("x win");
        Assert.True(debug.enabled);
        Assert.Contains("End Ch1", screen);
        Assert.DoesNotContain("License #1", screen);
        Assert.DoesNotContain("Revoke All", screen);
        Assert.DoesNotContain("Dog", screen);
        Assert.False(LicenseEngine.GetIsLicensed(Constants.IAP_PRODUCT_CODE_GUIDE));
    }

    [Fact]
    public void RichPlayerEarnsAnAchievementReportedToThePlatform()
    {
        JournalCodexTests.StartGameWithOptions();
        // the game signs in once per launch; this test stands for a launch
        AchievementEngine.Start();
        Assert.True(Social.localUser.authenticated);

        int found = Stats.CoinsFound;
        // Coins applied are added to CoinsFound; 1000 is not enough for AC110, but 251000 in all
        // earns it.
        Player.Character.ApplyCoins(1000);
        Assert.Equal(found + 1000, Stats.CoinsFound);
        Assert.DoesNotContain("AC110", ReportedAchievements());

        Player.Character.ApplyCoins(250000);
        Assert.Contains("AC110", ReportedAchievements());
    }

    [Fact]
    public void EveryAreaEnteredOnceEarnsTheExplorerAchievement()
    {
        JournalCodexTests.StartGameWithOptions();
        AchievementEngine.Start();
        // The starting area already counts as one area entered.
        Assert.Equal(1, Stats.AreasEntered);

        // the arena again counts nothing; every other area once
        Stats.PegAreaEnter("arena");
        // NUM_AREAS - 2 new areas, each entered twice but counted once, bring the total to 1 +
        // (NUM_AREAS - 2) = NUM_AREAS - 1, one short of AC101.
        for (int i = 1; i < Constants.NUM_AREAS - 1; i++)
        {
            Stats.PegAreaEnter("AR" + (1000 + i));
            Stats.PegAreaEnter("AR" + (1000 + i));
        }
        Assert.Equal(Constants.NUM_AREAS - 1, Stats.AreasEntered);
        Assert.DoesNotContain("AC101", ReportedAchievements());

        // One more area not entered before completes the count and earns AC101.
        Stats.PegAreaEnter("AR2999");
        Assert.Contains("AC101", ReportedAchievements());
    }
}
