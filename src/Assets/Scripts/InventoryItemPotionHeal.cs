/*
 * A potion that restores a percentage of the drinker's maximum health.
 */
using UnityEngine;

public class InventoryItemPotionHeal : InventoryItemPotion
{
	public int healPercent = 50;

	public InventoryItemPotionHeal()
	{
	}

	protected override void Drink(Character drinker)
	{
		base.Drink(drinker);

		if (healPercent > 0)
		{
			// Integer math truncates: a maximum of 85 at 50% gives 4250/100 = 42 points.
			int points = drinker.GetMaxHealthPoints() * healPercent/100;
			drinker.ApplyHealth(points);
			VisualEffect.ApplyToCreature(drinker, ModelNodeType.Crown, VisualEffectType.PotionHeal, 0.33f);
		}
	}
}
