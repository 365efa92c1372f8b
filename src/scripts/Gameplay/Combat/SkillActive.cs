/*
 * Base for skills that run as components: subclasses override the cooldown, type, name, permission
 * check and Use coroutine. The icon shown follows the player's rank in the skill that GetSkillType
 * returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class SkillActive : MonoBehaviour
{
	//
	// Members
	//

	public Texture icon1;
	public Texture icon2;
	public Texture icon3;

	//
	// Properties
	//

	public Texture Icon
	{
		get
		{
			// Rank 0 or 1 gives icon1, rank 2 gives icon2, and rank 3 or above gives icon3.
			int rank = Player.Character.GetSkillRank(this.GetSkillType());
			if (rank <= 1) return this.icon1;
			if (rank <= 2) return this.icon2;
			return this.icon3;
		}
	}

	//
	// Methods
	//	

	public virtual float GetCooldownTime()
	{
		return 30f;
	}

	public virtual SkillType GetSkillType()
	{
		return SkillType.None;
	}

	public virtual string GetSkillName()
	{
		return null;
	}

	public virtual bool IsSkillAllowed(Combatant owner)
	{	
		if (!owner.Alive) return false;	

		return true;
	}

	public virtual IEnumerator Use(Combatant owner)
	{
		yield return null;
	}
}
