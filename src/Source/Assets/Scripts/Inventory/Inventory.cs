using UnityEngine;
using System.Collections;

/// <summary>
/// The items held by the player, a container or a store: each item is a child object of the inventory,
/// one slot each, listed in the order they were added until sorted
/// </summary>
public class Inventory : MonoBehaviour
{
    public int maximumSize = 20;

    private ArrayList items = new ArrayList();

    // Items taken out this frame: they move whole if added to an inventory, else they are destroyed.
    private static ArrayList takenItems = new ArrayList();

    #region Adding

    /// <summary>
    /// Whether there is a free slot for the item
    /// </summary>
    public bool CanAddInventoryItem(InventoryItem item)
    {
        return (item != null && items.Count < maximumSize);
    }

    /// <summary>
    /// Adds a new item made from the item prefab "Items/name"
    /// </summary>
    /// <returns>false if there is no such item</returns>
    public bool AddInventoryItem(string itemName)
    {
        GameObject blueprint = Resources.Load("Items/" + itemName) as GameObject;
        if (blueprint == null)
        {
            return (false);
        }

        blueprint.name = itemName;
        return (AddInventoryItem(blueprint));
    }

    /// <summary>
    /// Adds the item: one just taken from another inventory moves here whole, anything else is copied
    /// </summary>
    public bool AddInventoryItem(InventoryItem item)
    {
        if (item == null)
        {
            return (false);
        }

        if (!takenItems.Contains(item))
        {
            return (AddInventoryItem(item.gameObject));
        }

        takenItems.Remove(item);
        Hold(item);
        if (IsPlayerInventory())
        {
            item.OnItemPickup();
        }
        RefreshQuickBar();
        return (true);
    }

    /// <summary>
    /// Adds a copy of an item object or prefab. Quest rewards must never be lost, so this does not check
    /// for a free slot: the windows check CanAddInventoryItem first.
    /// </summary>
    public bool AddInventoryItem(GameObject blueprint)
    {
        InventoryItem item = Copy(blueprint);
        if (item == null)
        {
            return (false);
        }

        if (IsPlayerInventory())
        {
            item.OnItemPickup();
        }
        RefreshQuickBar();
        return (true);
    }

    private InventoryItem Copy(GameObject blueprint)
    {
        if (blueprint == null || blueprint.GetComponent(typeof(InventoryItem)) == null)
        {
            return (null);
        }

        GameObject itemObject = (GameObject)Instantiate(blueprint);
        itemObject.name = blueprint.name;

        InventoryItem item = (InventoryItem)itemObject.GetComponent(typeof(InventoryItem));
        Hold(item);
        return (item);
    }

    private void Hold(InventoryItem item)
    {
        item.transform.parent = transform;
        item.gameObject.SetActive(false);
        items.Add(item.gameObject);
    }

    private bool IsPlayerInventory()
    {
        return (GetComponent(typeof(Player)) != null);
    }

    // The quick bar shows how many of its items the player holds, and empties a slot whose item is all gone.
    private void RefreshQuickBar()
    {
        if (IsPlayerInventory() && Player.HUD != null)
        {
            Player.HUD.QuickBar.Refresh();
        }
    }

    #endregion

    #region Queries

    /// <summary>
    /// The number of items held, one slot each
    /// </summary>
    public int GetInventorySize()
    {
        return (items.Count);
    }

    public int GetMaximumInventorySize()
    {
        return (maximumSize);
    }

    public void SetMaximumInventorySize(int size)
    {
        maximumSize = size;
    }

    public bool ContainsItem(string itemName)
    {
        return (FindItem(itemName) >= 0);
    }

    /// <summary>
    /// The number of items of that name
    /// </summary>
    public int CountItems(string itemName)
    {
        int count = 0;
        for (int i = 0; i < items.Count; i++)
        {
            if (((GameObject)items[i]).name == itemName)
            {
                count++;
            }
        }
        return (count);
    }

    /// <summary>
    /// The item at the index, or null
    /// </summary>
    public InventoryItem GetInventoryItem(int index)
    {
        if (index < 0 || index >= items.Count)
        {
            return (null);
        }
        return ((InventoryItem)((GameObject)items[index]).GetComponent(typeof(InventoryItem)));
    }

    /// <summary>
    /// The first item of that name, or null
    /// </summary>
    public InventoryItem GetInventoryItem(string itemName)
    {
        return (GetInventoryItem(FindItem(itemName)));
    }

    private int FindItem(string itemName)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (((GameObject)items[i]).name == itemName)
            {
                return (i);
            }
        }
        return (-1);
    }

    #endregion

    #region Taking

    /// <summary>
    /// Takes the item at the index out of the inventory. The caller may read it, or add it to another
    /// inventory this frame; otherwise it is destroyed the next frame.
    /// </summary>
    /// <returns>the item taken, or null</returns>
    public InventoryItem TakeInventoryItem(int index)
    {
        InventoryItem item = GetInventoryItem(index);
        if (item == null)
        {
            return (null);
        }

        // Gear leaves the player's body with the item.
        if (IsPlayerInventory() && item.IsEquipped())
        {
            item.Unequip();
        }

        items.RemoveAt(index);
        item.transform.parent = null;
        takenItems.Add(item);
        StartCoroutine(DestroyTakenItem(item));
        RefreshQuickBar();

        return (item);
    }

    private IEnumerator DestroyTakenItem(InventoryItem item)
    {
        yield return null;

        if (takenItems.Contains(item))
        {
            takenItems.Remove(item);
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// Takes an item of that name out of the inventory, one the player isn't wearing if there is one
    /// </summary>
    /// <returns>the item taken, or null</returns>
    public InventoryItem TakeInventoryItem(string itemName)
    {
        int index = FindItem(itemName);
        if (index >= 0 && IsPlayerInventory())
        {
            for (int i = index; i < items.Count; i++)
            {
                InventoryItem item = GetInventoryItem(i);
                if (item.name == itemName && !item.IsEquipped())
                {
                    index = i;
                    break;
                }
            }
        }

        return (TakeInventoryItem(index));
    }

    /// <summary>
    /// Destroys every item
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < items.Count; i++)
        {
            Destroy((GameObject)items[i]);
        }
        items.Clear();
    }

    #endregion

    #region Whole inventory

    /// <summary>
    /// Orders the items by display name
    /// </summary>
    public void SortInventory()
    {
        items.Sort(InventoryItemSorter.SortInventoryItemsByName());
    }

    /// <summary>
    /// Replaces the items with copies of the other inventory's items
    /// </summary>
    public void CopyInventoryFrom(Inventory other)
    {
        Clear();
        for (int i = 0; i < other.GetInventorySize(); i++)
        {
            Copy(other.GetInventoryItem(i).gameObject);
        }
    }

    /// <summary>
    /// The names of the items, in order, for saving
    /// </summary>
    public string[] GetInventoryItemNames()
    {
        string[] names = new string[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            names[i] = ((GameObject)items[i]).name;
        }
        return (names);
    }

    /// <summary>
    /// Replaces the items with the saved ones, made again from their prefabs; this is not a pickup
    /// </summary>
    public void PutInventoryItemNames(string[] names)
    {
        Clear();
        for (int i = 0; i < names.Length; i++)
        {
            GameObject blueprint = Resources.Load("Items/" + names[i]) as GameObject;
            if (blueprint != null)
            {
                blueprint.name = names[i];
                Copy(blueprint);
            }
        }
    }

    #endregion
}
