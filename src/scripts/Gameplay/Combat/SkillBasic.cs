/*
 * Learnable entry for one rank of a plain skill, which compares ranks after taking off the
 * character's skill adjustment.
 */
using UnityEngine;

public class SkillBasic : Skill
{
	//
	// Members
	//

	public SkillType skillType;


	//
	// Constructors
	//

	public SkillBasic(SkillType type, int rank)
	{
		skillType = type;
		this.rank = rank;
	}


	//
	// Methods
	//

	public override string GetUsageInfo()
	{
		// Passive skills report automatic use and never build the cached cooldown text.
		if (!IsActive()) return "Use: Automatic";

		if (usageString == null)
		{
			usageString = "Cooldown: " + cooldown;
		}

		return usageString;
	}

	public override bool CanLearn(Character c)
	{
		// Example: skill rank 3 with adjustment 1 counts as learned rank 2, so only a rank-3 entry
		// can be learned next.
		int rank = c.GetSkillRank(skillType) - c.GetSkillAdjustment(skillType);
		if (rank + 1 != this.rank)
		{
			return false;
		}

		return base.CanLearn(c);
	}

	public override bool HasLearned(Character c)
	{
		int rank = c.GetSkillRank(skillType) - c.GetSkillAdjustment(skillType);
		return (rank >= this.rank);
	}

	public override void Learn(Player c)
	{
		c.ActionLearnSkill(skillType, rank);
	}

	public override void Unlearn(Player c)
	{
		c.ActionLearnSkill(skillType, rank - 1);

		// remove from action bar if acquired
		Player.HUD.ActionBar.RemoveSkill(skillType);
	}
}
