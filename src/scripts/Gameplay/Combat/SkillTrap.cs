/*
 * Defines a trap skill with a fixed twelve-second cooldown; using it only opens the player's trap
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillTrap : SkillActive
{
	//
	// Methods
	//

	public override float GetCooldownTime()
	{
		return 12f;
	}

	public override SkillType GetSkillType()
	{
		return SkillType.Trap;
	}

	public override string GetSkillName()
	{
		return "Trap";
	}

	public override IEnumerator Use(Combatant owner)
	{
		// character gui dialog prompt window
		Player.GUI.ShowTrapWindow();

		// Waits one frame, then the coroutine ends.
		yield return null;
	}
}
