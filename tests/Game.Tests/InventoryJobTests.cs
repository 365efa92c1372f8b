/*
 * Plays through item handling by tapping the printed HUD and reading back the screen text. StartIn
 * is given a setup delegate in which Ahead places an object one unit from the origin, with a
 * sphere trigger that advertises its action. TapAction presses the action button, TapRow presses a
 * list row found by its text, and TapPortrait presses the portrait at its screen rectangle. After
 * the taps, each test checks the inventories, coins and locks, and whether an emptied container
 * has been destroyed.
 */
using System.Text;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The player's things in an area: the inventory from the portrait and the quick bar, containers and the party's
/// storage chest opened with the action button, locks and keys, and a merchant's store from a conversation.
/// </summary>
public class InventoryJobTests
{
    // The HUD's action button, in GUI coordinates, where Scenes places it
    const float ActionX = 921.6f, ActionY = 652.8f;

    // Something a step ahead of the party, with the trigger that offers its action on the HUD
    static T Ahead<T>(string name, HudActionType action, params System.Type[] components) where T : Component
    {
        // One of the given components must be a SceneObject; otherwise the cast below yields null
        // and setting DisplayName fails.
        GameObject go = Scenes.Object(name, null, components);
        go.transform.position = new Vector3(0f, 0f, 1f);
        Scenes.Object("Model", go.transform, typeof(MeshRenderer), typeof(Animation));
        GameObject trigger = Scenes.Object("Trigger", go.transform, typeof(SphereCollider), typeof(TriggerHudAction));
        SphereCollider sphere = (SphereCollider)trigger.GetComponent(typeof(SphereCollider));
        sphere.isTrigger = true;
        // The trigger sits one unit from the origin, and a radius of 1.5 lets it reach the party
        // standing a step behind it.
        sphere.radius = 1.5f;
        ((TriggerHudAction)trigger.GetComponent(typeof(TriggerHudAction))).actionType = action;
        ((SceneObject)go.GetComponent(typeof(SceneObject))).DisplayName = name;
        Scenes.Fill(go);
        return (T)go.GetComponent(typeof(T));
    }

    static void TapAction()
    {
        EngineHost.Tap(ActionX, ActionY);
        // Runs three seconds after the tap, the longest wait among these helpers, before the test
        // reads the screen.
        EngineHost.Run(3f);
    }

    // Taps the row of a list that shows the text
    static void TapRow(string text)
    {
        // Takes the first screen item whose text matches exactly and taps its middle; when none
        // matches, the test fails and prints the screen.
        foreach (EngineHost.ScreenItem item in EngineHost.ScreenItems)
            if (item.Text == text)
            {
                EngineHost.Tap(item.Rect.x + item.Rect.width / 2, item.Rect.y + item.Rect.height / 2);
                EngineHost.Run(0.2f);
                return;
            }
        Assert.Fail(text + " not on\n" + EngineHost.PrintScreen());
    }

    static void TapPortrait()
    {
        // GetScreenRect measures from the bottom of the screen, while taps take GUI coordinates
        // from the top, so y is flipped with Screen.height and moved up by half the height to
        // reach the middle.
        Rect r = Player.HUD.playerButton.GetScreenRect();
        EngineHost.Tap(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
        EngineHost.Run(0.5f);
    }

    static GameObject Item(string name, System.Type kind)
    {
        // Builds a bare item of the given component type, named after its template; the tests use
        // it for a key, a money bag or a knapsack instead of adding an item by name.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        ((InventoryItem)go.AddComponent(kind)).DisplayName = name;
        return go;
    }

    [Fact]
    public void PortraitOpensTheInventoryToUnequipUseAndDestroyAndTheQuickBarUsesItsPotions()
    {
        Player player = StartIn("arena", null);
        for (int i = 0; i < 3; i++)
            Player.Inventory.AddInventoryItem("it_po_healing");
        Player.Inventory.AddInventoryItem("it_ar_leather_northern");
        Player.Inventory.GetInventoryItem("it_ar_leather_northern").Equip();
        player.ApplyHealth(-10);
        player.ApplyCoins(1500);

        // Three potions, the worn leather armour, 10 lost health and 1500 coins set up what the
        // screen prints: the potion stack count, 15s for the coins, 4 of 20 slots used and armour
        // 1.
        TapPortrait();
        string screen = EngineHost.PrintScreen();
        Assert.Contains("Healing Potion (3)", screen);
        Assert.Contains("15s\n4/20", screen);
        Assert.Contains("<inventoryArmourIcon>\n1\n", screen);
        // Unequipping empties the armour slot icon and drops armour to 0; the potions category
        // then hides the armour from the list.
        TapRow("Northern Leather Armour");
        Tap("Unequip");
        Assert.Null(player.Armour);
        Assert.Contains("<inventorySlotArmourIcon>", EngineHost.PrintScreen());
        Assert.Contains("<inventoryArmourIcon>\n0\n", EngineHost.PrintScreen());
        Tap("<inventoryCategoryPotionsIcon>");
        Assert.Contains("\nPotions\n", EngineHost.PrintScreen());
        Assert.DoesNotContain("Northern Leather Armour", EngineHost.PrintScreen());

        // Using one potion heals the 10 lost points back to 20 and the row's count drops to 2;
        // that row is then put into quick bar slot 1.
        TapRow("Healing Potion (3)");
        Tap("Use");
        EngineHost.Run(2f);
        Assert.Equal(20, player.GetHealthPoints());
        TapRow("Healing Potion (2)");
        Tap("Quick Bar");
        Tap("1");
        Tap("Close");

        // the quick bar rolls out with the potions' count; a tap drinks one
        Tap("<QuickBar>");
        EngineHost.Run(1f);
        Assert.Contains("<it_po_healing>\n2\n", EngineHost.PrintScreen());
        // Drinking from the quick bar restores the health again and leaves one potion, so the slot
        // no longer shows a count of 2.
        player.ApplyHealth(-10);
        Tap("<it_po_healing>");
        EngineHost.Run(2f);
        Assert.Equal(20, player.GetHealthPoints());
        Assert.Equal(1, Player.Inventory.CountItems("it_po_healing"));
        Assert.DoesNotContain("<it_po_healing>\n2\n", EngineHost.PrintScreen());

        // destroying the last one, after the question, empties its quick bar slot
        TapPortrait();
        TapRow("Healing Potion");
        Tap("Destroy");
        Assert.Contains("Destroy this item?", EngineHost.PrintScreen());
        Tap("Yes");
        Assert.False(Player.Inventory.ContainsItem("it_po_healing"));
        Assert.Null(Player.HUD.QuickBar.GetItem(1));
    }

    [Fact]
    public void ChestOpensToTakeAnItemAndRefusesWhatAFullInventoryCannotHold()
    {
        Chest chest = null;
        StartIn("arena", delegate
        {
            // The chest holds two items and the player has room for one, so one take succeeds and
            // Take All must refuse the rest.
            chest = Ahead<Chest>("Chest", HudActionType.OpenChest, typeof(Inventory), typeof(Chest));
            chest.Inventory.AddInventoryItem("it_po_antidote");
            chest.Inventory.AddInventoryItem("it_wp_dagger");
        });
        Player.Inventory.SetMaximumInventorySize(1);

        TapAction();
        Assert.Contains("Slots Available: 1", EngineHost.PrintScreen());
        TapRow("Dagger");
        Assert.True(Player.Inventory.ContainsItem("it_wp_dagger"));
        // With the dagger already taken and no free slot, Take All shows the full-inventory
        // message and leaves the antidote in the chest.
        Tap("Take All");
        Assert.Contains("Your inventory is full.", EngineHost.PrintScreen());
        Assert.True(chest.Inventory.ContainsItem("it_po_antidote"));
        Tap("OK");

        // with room, Take All empties the chest, which is then gone
        Player.Inventory.SetMaximumInventorySize(20);
        Tap("Take All");
        EngineHost.Run(1f);
        Assert.True(Player.Inventory.ContainsItem("it_po_antidote"));
        // Unity's overloaded == makes a destroyed component compare equal to null, which is how
        // the test sees that the emptied chest was removed.
        Assert.True(chest == null);
    }

    [Fact]
    public void LootBagsMoneyBagPaysAndLeavesAndTheKnapsackAddsSlots()
    {
        LootDrop bag = null;
        Player player = StartIn("arena", delegate
        {
            // The loot bag prefab is loaded from Resources, then filled with a silver money bag
            // and a knapsack built by Item.
            GameObject go = (GameObject)Object.Instantiate(Resources.Load("Placeables/pl_xx_lootbag"));
            go.transform.position = new Vector3(0f, 0f, 1f);
            bag = (LootDrop)go.GetComponent(typeof(LootDrop));
            GameObject money = Item("it_mb_silver", typeof(InventoryItemMoneyBag));
            ((InventoryItemMoneyBag)money.GetComponent(typeof(InventoryItemMoneyBag))).coinType = CoinType.Silver;
            bag.Inventory.AddInventoryItem(money);
            bag.Inventory.AddInventoryItem(Item("it_ct_knapsack", typeof(InventoryItemKnapsack)));
        });
        Player.Inventory.SetMaximumInventorySize(1);

        TapAction();
        Tap("Take All");
        EngineHost.Run(1f);
        // The money bag turns into coins rather than an inventory item, and the test only bounds
        // the amount.
        Assert.InRange(player.Coins, 500, 2 * 4948);
        Assert.Equal(new[] { "it_ct_knapsack" }, Player.Inventory.GetInventoryItemNames());
        // The knapsack, the one item kept, raised the maximum from the 1 set above to 16.
        Assert.Equal(16, Player.Inventory.GetMaximumInventorySize());
        Assert.True(bag == null);
    }

    [Fact]
    public void StorageChestTakesAndKeepsWhatIsPutButNotTheLastWornCopy()
    {
        PartyStorageChest storage = null;
        StartIn("arena", delegate
        {
            storage = Ahead<PartyStorageChest>("Storage", HudActionType.OpenChest, typeof(Inventory), typeof(PartyStorageChest));
            storage.Inventory.AddInventoryItem("it_wp_dagger");
        });
        Player.Inventory.AddInventoryItem("it_po_healing");
        Player.Inventory.AddInventoryItem("it_rg_crown");
        // The crown ring is worn and is the only copy, so the Put list leaves it out.
        Player.Inventory.GetInventoryItem("it_rg_crown").Equip();

        TapAction();
        TapRow("Dagger");
        Assert.True(Player.Inventory.ContainsItem("it_wp_dagger"));
        // Put switches the list to the player's items, and tapping a row moves that item into
        // storage.
        Tap("Put");
        string screen = EngineHost.PrintScreen();
        Assert.Contains("Party Inventory", screen);
        Assert.DoesNotContain("Crown Ring", screen);
        TapRow("Healing Potion");
        Assert.True(storage.Inventory.ContainsItem("it_po_healing"));
        Tap("Close");
        EngineHost.Run(2f);
        // The storage chest still exists after closing and two more seconds.
        Assert.True(storage != null);
    }

    [Fact]
    public void LockedChestRefusesWithoutSkillOrKeyAndOpensWithItsKey()
    {
        Chest chest = null;
        Player player = StartIn("arena", delegate
        {
            chest = Ahead<Chest>("Chest", HudActionType.UnlockChest, typeof(Inventory), typeof(Lock), typeof(Chest));
            Lock lck = (Lock)chest.GetComponent(typeof(Lock));
            lck.isLocked = true;
            lck.KeyName = "it_ky_chest";
            // Tier 2 needs an Unlock rank of 2, so with rank 1 the message changes to a failure
            // and the chest stays locked.
            lck.DifficultyRating = 2;
            chest.Inventory.AddInventoryItem("it_po_antidote");
        });

        TapAction();
        Assert.Contains("Locked: Tier 2 Open Locks Skill Required", EngineHost.PrintScreen());
        player.ApplySkillAdjustment(SkillType.Unlock, 1);
        TapAction();
        Assert.Contains("Unlock Failed: Tier 2 Open Locks Skill Required", EngineHost.PrintScreen());
        Assert.True(chest.Locked);

        // With the key in the inventory the lock opens, the key is used up and the chest shows its
        // antidote.
        Player.Inventory.AddInventoryItem(Item("it_ky_chest", typeof(InventoryItemKey)));
        TapAction();
        Assert.False(chest.Locked);
        Assert.False(Player.Inventory.ContainsItem("it_ky_chest"));
        Assert.Contains("Antidote", EngineHost.PrintScreen());
    }

    [Fact]
    public void LockYieldsToTheSkillAtItsTierForExperienceUnlessItNeedsTheKey()
    {
        Player player = StartIn("arena", null);
        Lock lck = (Lock)new GameObject("Lock").AddComponent(typeof(Lock));
        lck.isLocked = true;
        lck.KeyName = "it_ky_gate";
        lck.DestroyKeyAfterUse = false;
        lck.DifficultyRating = 2;
        // Unlock returns true when it refuses and false when it opens, as the three calls below
        // show; rank 2 meets the tier, but KeyRequired still refuses.
        player.ApplySkillAdjustment(SkillType.Unlock, 2);

        lck.KeyRequired = true;
        Assert.True(lck.Unlock());
        EngineHost.Frame();
        Assert.Contains("Key Required", EngineHost.PrintScreen());

        lck.KeyRequired = false;
        Assert.False(lck.Unlock());
        EngineHost.Frame();
        Assert.Contains("Unlock Success: Tier 2 Skill", EngineHost.PrintScreen());
        // The skill unlock grants the skill-use experience.
        Assert.Equal(Constants.XP_SKILL_USE, player.GetXP());

        // a key kept after use
        lck.isLocked = true;
        // The lock is set locked again so the same lock can test the key path; since
        // DestroyKeyAfterUse is false, the key stays in the inventory.
        lck.KeyRequired = true;
        Player.Inventory.AddInventoryItem(Item("it_ky_gate", typeof(InventoryItemKey)));
        Assert.False(lck.Unlock());
        Assert.True(Player.Inventory.ContainsItem("it_ky_gate"));
    }

    [Fact]
    public void MerchantsStoreFromTheConversationSellsWhatThePlayerCanAffordAndBuysTheirGoods()
    {
        Store store = null;
        Player player = StartIn("arena", delegate
        {
            // The conversation file is built in memory by setting TextAsset's bytes through
            // reflection; its one reply calls CNA_OpenStore with the store object's name.
            Conversation talk = Ahead<Conversation>("Merchant", HudActionType.Talk, typeof(Commoner), typeof(Conversation));
            TextAsset file = new TextAsset();
            typeof(TextAsset).GetProperty("bytes").SetValue(file, Encoding.UTF8.GetBytes(
                "<N><N><Text>Wares?</Text><N><Text>Show me.</Text><Do Call=\"CNA_OpenStore\" Param=\"Store - Smithy\"/></N></N></N>"));
            talk.ConversationFile = file;
            store = (Store)Scenes.Object("Store - Smithy", null, typeof(Inventory), typeof(Store)).GetComponent(typeof(Store));
            store.DisplayName = "Smithy";
            store.Inventory.AddInventoryItem("it_po_healing");
            store.Inventory.AddInventoryItem("it_wp_dagger");
        });
        player.ApplyCoins(600);
        Player.Inventory.AddInventoryItem("it_wp_longsword");

        TapAction();
        Assert.Contains("Wares?", EngineHost.PrintScreen());
        Tap(1, 3f);
        string screen = EngineHost.PrintScreen();
        Assert.Contains("Smithy", screen);
        Assert.Contains("Dagger\n10s\n", screen);

        // the potion, a commodity, stays in stock
        Tap("<buyNowIcon>");
        // Buy Now takes the potion for 500 out of 600 coins; the potion is a commodity, so the
        // store still holds one.
        Assert.Equal(100, player.Coins);
        Assert.True(Player.Inventory.ContainsItem("it_po_healing"));
        Assert.True(store.Inventory.ContainsItem("it_po_healing"));
        TapRow("Dagger");
        Tap("Buy Item");
        // The dagger costs 10s, more than the 100 coins left, so the purchase is refused.
        Assert.Contains("You do not have enough money.", EngineHost.PrintScreen());
        Tap("OK");
        Tap("Back to Store");

        // the long sword sold is offered by the store; a sold commodity is not added to its stock
        Tap("Sell");
        TapRow("Long Sword");
        Tap("Sell Item");
        TapRow("Healing Potion");
        Tap("Sell Item");
        // 100 left after buying, plus 600 for the long sword and 125 for the potion, which is the
        // store's buy price at no Barter rank.
        Assert.Equal(100 + 600 + 125, player.Coins);
        Assert.True(store.Inventory.ContainsItem("it_wp_longsword"));
        Assert.Equal(1, store.Inventory.CountItems("it_po_healing"));
        Assert.Equal(0, Player.Inventory.GetInventorySize());
    }
}
