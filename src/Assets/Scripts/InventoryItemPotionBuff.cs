/*
 * A potion that applies timed ability changes, each lasting duration.
 */
using UnityEngine;

public class InventoryItemPotionBuff : InventoryItemPotion
{
	public AbilityType[] abilityList;
	public int[] amountList;
	public int duration = 60;

	public InventoryItemPotionBuff()
	{
	}

	protected override void Drink(Character drinker)
	{
		base.Drink(drinker);

		// Entries pair up by index, so amountList needs at least as many entries as abilityList.
		for (int i = 0; i < abilityList.Length; i++)
		{
			EffectAbilityChange e = new EffectAbilityChange(duration, abilityList[ i ], amountList[ i ]);
			drinker.ApplyEffect(e);
		}
	}
}
