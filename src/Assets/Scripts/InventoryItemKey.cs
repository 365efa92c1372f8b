/*
 * A key item, classed as a plot item and reported with the type Key.
 */
using UnityEngine;

public class InventoryItemKey : InventoryItem
{
	public InventoryItemKey()
	{
	}

	public override ItemClassificationType Classification
	{
		get { return ItemClassificationType.Plot; }
	}

	public override string Type 
	{
		get { return "Key"; }
	}
}
