/*
 * A lockpick that, when used, plays the pickup sound and applies a skill effect that raises Unlock
 * by bonus.
 */
using UnityEngine;

public class InventoryItemLockpick : InventoryItem
{
	public int bonus = 1;

	public InventoryItemLockpick()
	{
	}

	public override int Use()
	{
		Player.HUD.PlaySound(pickupSound);

		EffectSkillChange effect = new EffectSkillChange(60, SkillType.Unlock, bonus);
		Player.Character.ApplyEffect(effect);

		return 1;
	}
}
