/*
 * Stealth toggle skill: Use switches party stealth on or off depending on the owner's current
 * combat mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillStealth : SkillActive
{
	//
	// Methods
	//

	public override float GetCooldownTime()
	{
		return 6f;
	}

	public override SkillType GetSkillType()
	{
		return SkillType.Stealth;
	}

	public override string GetSkillName()
	{
		return "Stealth";
	}
	
	public override bool IsSkillAllowed(Combatant owner)
	{
		// ignore if we're already in stealth
		if (!owner.Alive) return false;	
		// Leaving stealth is always allowed, but entering it during combat is refused with a HUD
		// message.
		if (owner.CombatMode != CombatModeType.Stealth && owner.Combat)
		{
			Player.HUD.DisplayMessage("Cannot Stealth During Combat", HudMessageType.Popup);
			return false;
		}

		return true;
	}

	public override IEnumerator Use(Combatant owner)
	{
		// toggle
		if (owner.CombatMode == CombatModeType.Stealth)
		{
			// Turning stealth off applies to the whole party through Party.ActionStealth.
			Party.ActionStealth(false);
		}
		else
		{
			Party.ActionStealth(true);
		}

		yield return null;
	}
}
