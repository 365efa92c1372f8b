using UnityEngine;

/// <summary>
/// A merchant's stock and prices, shown in the StoreWindow. The stock is the Inventory beside it.
/// The store sells at the item's cost marked up by the player's Barter rank (Rules.GetItemPrice) and buys
/// at the cost marked down by the same factor; the adjustments are percentages scripts can change.
/// </summary>
public class Store : MonoBehaviour
{
    public string DisplayName;
    public int SellPriceAdjustment = 100;
    public int BuyPriceAdjustment = 100;
    public bool unlimitedStock;

    /// <summary>
    /// The items for sale
    /// </summary>
    public Inventory Inventory
    {
        get { return (Inventory)GetComponent(typeof(Inventory)); }
    }

    /// <summary>
    /// What the player pays for the item
    /// </summary>
    public int GetItemSellPrice(InventoryItem item)
    {
        return (Rules.GetItemPrice(item, SellPriceAdjustment));
    }

    /// <summary>
    /// What the store pays the player for the item
    /// </summary>
    public int GetItemBuyPrice(InventoryItem item)
    {
        if (item.cost <= 0)
        {
            return (0);
        }

        float markup = Rules.GetItemPrice(item, 100) / (float)item.cost;
        int price = (int)(item.cost * BuyPriceAdjustment / 100.0f / markup);
        return (Mathf.Max(price, 1));
    }

    /// <summary>
    /// Whether the store never runs out of the item: commodities restock themselves
    /// </summary>
    public bool GetHasUnlimitedStock(InventoryItem item)
    {
        return (unlimitedStock || item.commodity);
    }

    /// <summary>
    /// Takes every item of that name out of the stock
    /// </summary>
    public void RemoveItem(string itemName)
    {
        while (Inventory.ContainsItem(itemName))
        {
            Inventory.TakeInventoryItem(itemName);
        }
    }

    /// <summary>
    /// Opens the store window of the player
    /// </summary>
    public void Open(GameObject player)
    {
        Inventory.SortInventory();

        StoreWindow window = (StoreWindow)player.GetComponent(typeof(StoreWindow));
        if (window != null)
        {
            window.Show(this);
        }
    }
}
