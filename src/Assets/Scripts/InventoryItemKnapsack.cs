using UnityEngine;

/* Note:  we call it a knapsack to not conflict with the Sack container */
public class InventoryItemKnapsack : InventoryItem
{
	public int slots = 15;

	public InventoryItemKnapsack()
	{
	}

	public override string Type 
	{
		get { return "Container"; }
	}

	public override void OnItemPickup()
	{
		base.OnItemPickup();

		int slots = Player.Inventory.GetMaximumInventorySize();
		Player.Inventory.SetMaximumInventorySize(slots + this.slots);
	}
}
