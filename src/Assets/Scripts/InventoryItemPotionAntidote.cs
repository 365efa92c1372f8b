/*
 * A potion that removes one effect type from the drinker, Poison by default, and shows an antidote
 * visual effect.
 */
using UnityEngine;

public class InventoryItemPotionAntidote : InventoryItemPotion
{
	public EffectType effectType = EffectType.Poison;

	public InventoryItemPotionAntidote()
	{
	}

	protected override void Drink(Character drinker)
	{
		base.Drink(drinker);

		// remove effect
		drinker.RemoveEffect(effectType);

		VisualEffect.ApplyToCreature(drinker, ModelNodeType.Crown, VisualEffectType.PotionAntidote, 0.33f);
	}
}
