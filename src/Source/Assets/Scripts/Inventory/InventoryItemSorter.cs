/*
 * Sorts inventory item GameObjects alphabetically by their InventoryItem display name and breaks
 * ties by the object's name, for use with non-generic IComparer sorts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InventoryItemSorter : IComparer
{
    #region IComparer implementation

    /// <summary>
    /// Both arguments must be GameObjects that carry an InventoryItem component; otherwise the
    /// casts or the member accesses throw.
    /// </summary>
    int IComparer.Compare(System.Object a, System.Object b)
    {
        GameObject aGob = (GameObject)a;
        GameObject bGob = (GameObject)b;

        InventoryItem item1 = ((InventoryItem)aGob.GetComponent(typeof(InventoryItem)));
        InventoryItem item2 = ((InventoryItem)bGob.GetComponent(typeof(InventoryItem)));

        int comparison = item1.DisplayName.CompareTo(item2.DisplayName);
        if (comparison == 0) {
            comparison = item1.name.CompareTo(item2.name);
        }

        return (comparison);
    }

    public static IComparer SortInventoryItemsByName()
    {
        return (new InventoryItemSorter());
    }

    #endregion
}
