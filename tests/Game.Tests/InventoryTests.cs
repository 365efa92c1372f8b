/*
 * Tests the inventory, equipment, effect list and store pricing directly, without a scene or taps.
 * MakePlayer assembles a bare player object and lets one frame pass. The tests then add items by
 * template name or as built objects, move them between inventories, equip them against the
 * player's slots, tick effects and read store prices as the Barter rank changes.
 */
using UnityEngine;
using Xunit;

public class InventoryTests
{
    // The "/Player" object with what the item and effect code reaches through Player.Character and Player.Inventory;
    // a frame lets its animations settle, as gear can't change during one.
    static Player MakePlayer()
    {
        GameObject go = new GameObject("Player");
        GameObject model = new GameObject("Model");
        model.transform.parent = go.transform;
        model.AddComponent(typeof(Animation));
        go.AddComponent(typeof(ShaderManager));
        go.AddComponent(typeof(Inventory));
        Player player = (Player)go.AddComponent(typeof(Player));
        EngineHost.Frame();
        return player;
    }

    [Fact]
    public void EachItemTakesASlotAndTheKnapsackAddsSlots()
    {
        TestEngine.Reset();
        MakePlayer();
        Inventory inventory = Player.Inventory;
        inventory.SetMaximumInventorySize(3);

        // Each potion takes its own slot, while an unknown template name adds nothing and returns
        // false.
        Assert.True(inventory.AddInventoryItem("it_po_healing"));
        Assert.True(inventory.AddInventoryItem("it_po_healing"));
        Assert.False(inventory.AddInventoryItem("it_no_such_item"));
        Assert.Equal(2, inventory.GetInventorySize());
        Assert.Equal(2, inventory.CountItems("it_po_healing"));

        GameObject sack = new GameObject("it_ct_knapsack");
        InventoryItemKnapsack knapsack = (InventoryItemKnapsack)sack.AddComponent(typeof(InventoryItemKnapsack));
        Assert.True(inventory.CanAddInventoryItem(knapsack));
        // The knapsack fits in the last free slot and raises the maximum from 3 to 18.
        inventory.AddInventoryItem(sack);
        Assert.Equal(3, inventory.GetInventorySize());
        Assert.Equal(18, inventory.GetMaximumInventorySize());

        // Setting the maximum back to 3 with three items held leaves no room, so the knapsack is
        // refused until taking a potion frees a slot.
        inventory.SetMaximumInventorySize(3);
        Assert.False(inventory.CanAddInventoryItem(knapsack));
        InventoryItem taken = inventory.TakeInventoryItem("it_po_healing");
        Assert.Equal("Healing Potion", taken.DisplayName);
        Assert.True(inventory.CanAddInventoryItem(knapsack));
    }

    [Fact]
    public void ItemsMoveBetweenInventoriesAndSortByName()
    {
        TestEngine.Reset();
        Inventory chest = (Inventory)new GameObject("Chest").AddComponent(typeof(Inventory));
        Inventory bag = (Inventory)new GameObject("Bag").AddComponent(typeof(Inventory));
        chest.AddInventoryItem("it_wp_longsword");
        chest.AddInventoryItem("it_po_antidote");

        // TakeInventoryItem(0) detaches the first item, and AddInventoryItem reparents it under
        // the bag.
        bag.AddInventoryItem(chest.TakeInventoryItem(0));
        Assert.Equal(1, chest.GetInventorySize());
        Assert.Same(bag.transform, bag.GetInventoryItem(0).transform.parent);

        // an item taken and not put anywhere is gone the next frame
        InventoryItem antidote = chest.TakeInventoryItem("it_po_antidote");
        // Unity defers Destroy until the frame ends; after that, the item compares equal to null.
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.True(antidote == null);

        bag.AddInventoryItem("it_po_healing");
        // Sorting puts the potion before the long sword; PutInventoryItemNames then adds both to
        // the chest by name.
        bag.SortInventory();
        Assert.Equal(new[] { "it_po_healing", "it_wp_longsword" }, bag.GetInventoryItemNames());
        chest.PutInventoryItemNames(bag.GetInventoryItemNames());
        Assert.Equal(2, chest.CountItems("it_po_healing") + chest.CountItems("it_wp_longsword"));
    }

    [Fact]
    public void GearGoesIntoItsSlotAndTwoHandsPushOutTheShield()
    {
        TestEngine.Reset();
        Player player = MakePlayer();
        Inventory inventory = Player.Inventory;
        inventory.AddInventoryItem("it_sh_buckler1");
        inventory.AddInventoryItem("it_wp_longsword");
        inventory.AddInventoryItem("it_wp_longbow");
        InventoryItem buckler = inventory.GetInventoryItem("it_sh_buckler1");
        InventoryItem sword = inventory.GetInventoryItem("it_wp_longsword");
        InventoryItem bow = inventory.GetInventoryItem("it_wp_longbow");

        // A one-handed sword and a buckler can be worn together.
        buckler.Equip();
        sword.Equip();
        Assert.Same(buckler, player.Shield);
        Assert.Same(sword, player.Weapon);

        // The two-handed bow unequips the sword and pushes out the shield; wearing the buckler
        // again takes the bow off.
        bow.Equip();
        Assert.Same(bow, player.Weapon);
        Assert.False(sword.IsEquipped());
        Assert.Null(player.Shield);

        buckler.Equip();
        Assert.Same(buckler, player.Shield);
        Assert.False(bow.IsEquipped());

        // selling one of two swords leaves the one in hand
        sword.Equip();
        // With two long swords held, taking one by name removes the one not in hand.
        inventory.AddInventoryItem("it_wp_longsword");
        inventory.TakeInventoryItem("it_wp_longsword");
        Assert.Same(sword, player.Weapon);
        Assert.Equal(1, inventory.CountItems("it_wp_longsword"));

        // gear taken away comes off
        inventory.TakeInventoryItem("it_sh_buckler1");
        Assert.Null(player.Shield);
    }

    [Fact]
    public void AnEffectEndsWhenItsDurationRunsOut()
    {
        TestEngine.Reset();
        Player player = MakePlayer();
        EffectList effects = new EffectList(player);

        // The effect lasts three ticks and applies its rank change on Add, so after two ticks it
        // is still in force.
        effects.Add(new EffectSkillChange(3, SkillType.Unlock, 2));
        Assert.Equal(2, player.GetSkillRank(SkillType.Unlock));
        effects.Tick();
        effects.Tick();
        Assert.True(effects.Contains(EffectType.SkillChange));

        // saved and loaded with the time it has left
        EffectList loaded = new EffectList(player);
        // The copy loaded from the array ends on its first tick and the rank returns to 0, while
        // clearing the original leaves the rank at 2.
        loaded.FromArray(effects.ToArray());
        effects.Clear();
        Assert.Equal(2, player.GetSkillRank(SkillType.Unlock));
        loaded.Tick();
        Assert.False(loaded.Contains(EffectType.SkillChange));
        Assert.Equal(0, player.GetSkillRank(SkillType.Unlock));

        // full resistance keeps a harmful effect off
        player.ApplyEffectAdjustment(EffectType.Stun, 100);
        effects.Add(new EffectStun(5));
        Assert.False(effects.Contains(EffectType.Stun));
    }

    [Fact]
    public void StorePricesFollowTheBarterRank()
    {
        TestEngine.Reset();
        Player player = MakePlayer();
        GameObject merchant = new GameObject("Merchant");
        merchant.AddComponent(typeof(Inventory));
        Store store = (Store)merchant.AddComponent(typeof(Store));
        // Only the potion counts as unlimited stock below; the dagger does not.
        store.Inventory.AddInventoryItem("it_po_healing");
        store.Inventory.AddInventoryItem("it_wp_dagger");
        InventoryItem potion = store.Inventory.GetInventoryItem("it_po_healing");

        // cost 250: no Barter doubles what the player pays and halves what the store pays
        Assert.Equal(500, store.GetItemSellPrice(potion));
        Assert.Equal(125, store.GetItemBuyPrice(potion));

        // Barter rank 3 brings both prices to the cost of 250.
        player.ApplySkillAdjustment(SkillType.Barter, 3);
        Assert.Equal(250, store.GetItemSellPrice(potion));
        Assert.Equal(250, store.GetItemBuyPrice(potion));
        // A SellPriceAdjustment of 150 makes the player pay 375, which is 150% of 250 at this
        // rank.
        store.SellPriceAdjustment = 150;
        Assert.Equal(375, store.GetItemSellPrice(potion));

        Assert.True(store.GetHasUnlimitedStock(potion));
        Assert.False(store.GetHasUnlimitedStock(store.Inventory.GetInventoryItem("it_wp_dagger")));
        // RemoveItem takes the dagger out of the store's inventory.
        store.RemoveItem("it_wp_dagger");
        Assert.False(store.Inventory.ContainsItem("it_wp_dagger"));
    }
}
