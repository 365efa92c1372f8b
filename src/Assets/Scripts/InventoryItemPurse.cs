/*
 * A purse that, when used, plays the pickup sound and credits its coins to the player.
 */
using UnityEngine;

public class InventoryItemPurse : InventoryItem
{
	public int coins = 1;

	public InventoryItemPurse()
	{	
	}

	public override int Use()
	{
		Player.HUD.PlaySound(pickupSound);
		Player.Character.ApplyCoins(coins);
	
		return 0;
	}
}
