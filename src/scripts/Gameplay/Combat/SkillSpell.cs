/*
 * Learnable entry for one rank of a spell, whose usage text shows both cooldown and mana cost.
 */
using UnityEngine;

public class SkillSpell : Skill
{
	//
	// Members
	//

	public SpellType spellType;


	//
	// Constructors
	//

	public SkillSpell(SpellType type, int rank)
	{
		spellType = type;
		this.rank = rank;
	}


	//
	// Methods
	//

	public override string GetUsageInfo()
	{
		if (usageString == null)
		{
			// The text is built once and cached, so later changes to cooldown or mana do not show
			// up in it.
			usageString = "Cooldown: " + cooldown + " Mana: " + mana;
		}

		return usageString;
	}

	public override bool IsActive()
	{
		return true;
	}

	public override bool CanLearn(Character c)
	{
		if (c.GetSpellRank(spellType) + 1 != this.rank)
		{
			return false;
		}

		return base.CanLearn(c);
	}

	public override bool HasLearned(Character c)
	{
		return (c.GetSpellRank(spellType) >= this.rank);
	}

	public override void Learn(Player c)
	{
		c.ActionLearnSpell(spellType, rank);
	}

	public override void Unlearn(Player c)
	{
		c.ActionLearnSpell(spellType, rank - 1);

		// remove from action bar if acquired
		Player.HUD.ActionBar.RemoveSpell(spellType);
	}

	public override bool CanUnlearn(Character c)
	{
		// The rank-1 Heal entry is always refused, so Unlearn can never drop Heal to rank 0; other
		// entries defer to the base check.
		if (spellType == SpellType.Heal && rank == 1)
		{
			return false;
		}

		return base.CanUnlearn(c);
	}
}
