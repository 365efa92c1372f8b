/*
 * A potion that restores a percentage of the drinker's maximum mana, skipped when the percentage
 * is not positive.
 */
using UnityEngine;

public class InventoryItemPotionMana : InventoryItemPotion
{
	public int manaPercent = 50;

	public InventoryItemPotionMana()
	{
	}

	protected override void Drink(Character drinker)
	{
		base.Drink(drinker);
		
		// Apply Mana points
		if (manaPercent > 0)
		{
			// For example, a maximum of 33 at 50% gives 1650/100 = 16 points after truncation.
			int points = drinker.GetMaxManaPoints() * manaPercent/100;
			drinker.ApplyMana(points);
			VisualEffect.ApplyToCreature(drinker, ModelNodeType.Crown, VisualEffectType.PotionMana, 0.33f);
		}
	}
}
