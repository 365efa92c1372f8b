/*
 * Tests the in-game store and its licences from start to finish. Each test resets the engine,
 * makes the store answer unpaid and starts at the menu through StartAtMenu.
 * StoreLicenseManager.AnswerPaid is then turned to true only around the purchases that should
 * succeed, and back to false straight after. ForgetLicenses drops LicenseEngine's in-memory
 * licences so that later queries show what a purchase left behind, as after a restart. Results are
 * read from the screen text, from LicenseEngine's queries and from the inventories that
 * DeliverAllProducts fills.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The Ossian Store and the licences: the store stand-in answers not paid unless the test itself says otherwise.
/// </summary>
public class StoreTests
{
    static void StartAtMenu()
    {
        // The order matters: Reset gives a fresh data folder and clears the licences, and the
        // unpaid answer is set before StartToMenu, so the menu start cannot be granted anything.
        TestEngine.Reset();
        StoreLicenseManager.AnswerPaid(false);
        StartToMenu();
    }

    // the licences file is read again, as when the program starts anew
    static void ForgetLicenses()
    {
        // This is the same reflection TestEngine.Reset uses. It sets only the private static field
        // and leaves the data folder alone, so what GetIsLicensed answers next depends on what an
        // earlier purchase wrote.
        typeof(LicenseEngine).GetField("licenses", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void BuyingFromTheStartMenuIsRefusedAndGrantsNothing()
    {
        StartAtMenu();
        Tap("Store and Free Stuff", 0.1f);
        Assert.Contains("Warrior Pack", EngineHost.PrintScreen());
        Tap("Buy for $0.99", 0.1f);
        // The connecting text shows at once, but the store's answer arrives only after simulated
        // time, so 1.5 s is run before the result is read.
        Assert.Contains("... Connecting to Store ...", EngineHost.PrintScreen());
        EngineHost.Run(1.5f);
        string screen = EngineHost.PrintScreen();
        Assert.Contains("Not Successful", screen);
        Assert.Contains("Payment was not completed", screen);
        Assert.False(LicenseEngine.GetIsLicensed(Constants.IAP_PRODUCT_CODE_WARRIOR));

        // a code-locked product: the code typed is sent, and refused
        Tap("Return to Store", 0.1f);
        Tap(5, 0.1f);
        Assert.Contains("Purse of Plenty", EngineHost.PrintScreen());
        Tap("Buy for $0.99", 0.1f);
        // Tap(1) picks the first button of the buy screen, and EngineHost.Type must then find
        // something that takes text, as its assertion requires.
        Tap(1, 0.1f);
        Assert.True(EngineHost.Type("free4all"));
        EngineHost.Run(0.1f);
        Tap("Next >", 1.5f);
        // The message shows the code in upper case, so FREE4ALL is what gets checked, even though
        // it was typed in lower case.
        Assert.Contains("The unlock code FREE4ALL is not valid.", EngineHost.PrintScreen());

        // a restore finds nothing
        Tap("Return to Store", 0.1f);
        Tap("Restore", 1.5f);
        Assert.Contains("Successful Restore", EngineHost.PrintScreen());
        Assert.Empty(LicenseEngine.GetRestoredProducts());
        // Every product the engine lists, by index from 0 to GetProductCount minus one, is
        // checked, not only the two tried above.
        for (int i = 0; i < LicenseEngine.GetProductCount(); i++)
            Assert.False(LicenseEngine.GetIsLicensed(LicenseEngine.GetProduct(i).Id));
        Inventory chest = (Inventory)new GameObject("Chest - IAP").AddComponent(typeof(Inventory));
        // With nothing licensed, delivery into a chest named like the hideout's IAP chest must
        // leave it empty.
        LicenseEngine.DeliverAllProducts(chest);
        Assert.Equal(0, chest.GetInventorySize());
    }

    [Fact]
    public void ALicenceBoughtWhenTheTestPaysIsKeptAndDeliveredOnce()
    {
        StartAtMenu();
        StoreLicenseManager.AnswerPaid(true);
        LicenseEngine.BuyLicense(Constants.IAP_PRODUCT_CODE_PURSE, "ANY");
        // Straight after BuyLicense there is no message yet, because the result comes only once
        // simulated time has run.
        Assert.Null(LicenseEngine.GetBuyResultMessage());
        EngineHost.Run(1.5f);
        Assert.True(LicenseEngine.GetBuyResult());
        // The purse was bought with any code and the song with a null code, and both succeed while
        // the answer is paid.
        LicenseEngine.BuyLicense(Constants.IAP_PRODUCT_CODE_SONG, null);
        EngineHost.Run(1.5f);
        StoreLicenseManager.AnswerPaid(false);

        ForgetLicenses();
        // The purse is still licensed after forgetting, so its licence outlived the in-memory
        // copy; the warrior pack was never bought.
        Assert.True(LicenseEngine.GetIsLicensed(Constants.IAP_PRODUCT_CODE_PURSE));
        Assert.False(LicenseEngine.GetIsLicensed(Constants.IAP_PRODUCT_CODE_WARRIOR));

        // the hideout's chest gets the purse and the book on entering, once in a game
        PlotTable.Clear();
        // PlotTable.Clear gives a fresh game's plot state. Delivery is then called twice, yet only
        // two items arrive, so the second call adds nothing.
        Inventory chest = (Inventory)new GameObject("Chest - IAP").AddComponent(typeof(Inventory));
        LicenseEngine.DeliverAllProducts(chest);
        LicenseEngine.DeliverAllProducts(chest);
        Assert.Equal(2, chest.GetInventorySize());
        // GetInventoryItem returns the base item type, so the cast is needed to read the purse's
        // 500 coins.
        Assert.Equal(500, ((InventoryItemPurse)chest.GetInventoryItem("it_ex_purse_bonus")).coins);
        Assert.Equal("Song of the Sands", chest.GetInventoryItem("it_bk_song").DisplayName);
    }

    // each pack: the items it puts on, and those it leaves in the inventory
    [Theory]
    [InlineData("Warrior Pack: $0.99", new[] { "it_ar_chainmail", "it_wp_longsword_hero", "it_sh_buckler1" }, new string[0])]
    [InlineData("Rogue Pack: $0.99", new[] { "it_ar_leather_northern", "it_wp_dagger_momentum" }, new[] { "it_wp_shortsword_acrobat" })]
    [InlineData("Mage Pack: $0.99", new[] { "it_ar_robe_arcane", "it_wp_staff_arcane" }, new string[0])]
    public void AStarterPackPaidInTheTestIsDeliveredAndWornInTheFirstArea(string pack, string[] worn, string[] carried)
    {
        StartAtMenu();
        StoreLicenseManager.AnswerPaid(true);
        // The answer stays paid for the whole run of the new game, so the pack chosen on the
        // starter-pack screen is bought. The buttons lead from the menu through character choice
        // to Play.
        foreach (string button in new[] { "New Game", "Select Pre-Generated Character", "Next >", "Choose Starter Pack", pack, "Play" })
        {
            Tap(button, 0.1f);
        }
        EngineHost.Run(3f);
        StoreLicenseManager.AnswerPaid(false);
        EngineHost.Tap(50, 50);
        EngineHost.Run(0.1f);
        // A tap anywhere and then Skip >> with 30 s run take the game past the opening into the
        // first area, AR1000.
        Tap("Skip >>", 30f);
        Assert.Equal("AR1000", Application.loadedLevelName);
        // worn[0] must be the armour and worn[1] the weapon, so each pack's data lists them in
        // that order. Further worn entries, such as the buckler, are only checked as equipped.
        Assert.Equal(worn[0], Player.Character.Armour.name);
        Assert.Equal(worn[1], Player.Character.Weapon.name);
        foreach (string item in worn)
            Assert.True(Player.Inventory.GetInventoryItem(item).IsEquipped(), item);
        foreach (string item in carried)
            Assert.False(Player.Inventory.GetInventoryItem(item).IsEquipped(), item);

        // the hint guide is offered in the options only once it is bought
        Tap(1, 1f);
        EngineHost.Tap(72, 77);
        EngineHost.Run(0.2f);
        Assert.DoesNotContain("Hint Guide", Tap("Options"));
        // The answer is paid only for the Hint Guide purchase; the store's fifth button opens the
        // guide and the buy reply confirms it.
        StoreLicenseManager.AnswerPaid(true);
        Tap("Ossian Store");
        Tap(5);
        Assert.Contains("The Hint Guide is now available from the Options.", Tap("Buy for $1.99", 1.5f));
        StoreLicenseManager.AnswerPaid(false);
        Tap("Return to Store");
        Tap("Close");
        // Once the store is closed, Options now lists the guide, and opening it shows the
        // walkthrough.
        Assert.Contains("Walkthrough", Tap("Hint Guide"));
    }
}
