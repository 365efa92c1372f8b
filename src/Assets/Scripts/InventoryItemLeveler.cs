/*
 * A consumable that plays its sound and then grants the player experience, skill and ability
 * points in a single use.
 */
using UnityEngine;

public class InventoryItemLeveler : InventoryItem
{
	public int experiencePoints;
	public int skillPoints;
	public int abilityPoints;
	public AudioClip sound;

	public InventoryItemLeveler()
	{
	}

	public override int Use()
	{
		Player.HUD.PlaySound(sound);
	
		// Each kind of point is applied only when positive, so zero or negative amounts are
		// skipped.
		if (experiencePoints > 0)
		{
			Player.Character.ApplyExperiencePoints(experiencePoints);
		}

		if (skillPoints > 0)
		{
			Player.Character.ApplySkillPoints(skillPoints);
		}

		if (abilityPoints > 0)
		{
			Player.Character.ApplyAbilityPoints(abilityPoints);
		}
	
		return 0;
	}
}
