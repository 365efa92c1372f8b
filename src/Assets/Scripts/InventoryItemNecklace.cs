/*
 * A trinket necklace that fills the character's single necklace slot. Equipping swaps out any
 * necklace already worn. Both equipping and unequipping do nothing unless the player can change
 * gear.
 */
using UnityEngine;

public class InventoryItemNecklace : InventoryItem
{
	public InventoryItemNecklace()
	{
	}

	public override ItemClassificationType Classification
	{
		get { return ItemClassificationType.Trinket; }
	}

	public override string Type
	{
		get { return "Necklace"; }
	}

	public override void Equip(bool isAnimated)
	{
		if (CanPlayerChangeGear())
		{
			// The old necklace's Unequip clears the slot, so it must run before this one is
			// assigned.
			if (Player.Character.Necklace != null)
			{
				Player.Character.Necklace.Unequip();
			}

			Player.Character.Necklace = this;

			if (isAnimated)
			{
				VisualEffect.ApplyToCreature(Player.Character, ModelNodeType.Chest, VisualEffectType.Equip, 1.0f);
			}
			
			base.Equip();
		}
	}

	public override void Equip()
	{
		Equip(true);
	}

	public override void Unequip()
	{
		if (CanPlayerChangeGear())
		{
			base.Unequip();
			Player.Character.Necklace = null;

			ValidateEquipment();
		}
	}

	public override bool IsEquippable() 
	{
		return true; 
	}
	
	public override bool IsEquipped() 
	{
		return Player.Character.Necklace == this;
	}
}
