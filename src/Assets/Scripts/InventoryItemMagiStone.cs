/*
 * An equippable stone that switches the player's enemy detection on when equipped and off when
 * unequipped.
 */
using UnityEngine;

public class InventoryItemMagiStone : InventoryItem
{
	public InventoryItemMagiStone()
	{
	}

	public override bool IsEquippable() 
	{
		return true; 
	}
	
	/// <summary>
	/// The equipped state is not stored on the item; it is read from the character's DetectEnemies
	/// flag.
	/// </summary>
	public override bool IsEquipped() 
	{
		return Player.Character.DetectEnemies;
	}

	public override void Equip()
	{
		base.Equip();
		Player.HUD.PlaySound(pickupSound);
		Player.Character.DetectEnemies = true;
	}

	public override void Unequip()
	{
		base.Unequip();
		Player.HUD.PlaySound(pickupSound);
		Player.Character.DetectEnemies = false;
	}
}
