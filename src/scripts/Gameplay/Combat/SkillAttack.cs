/*
 * Learnable entry for one rank of an attack; learning and unlearning set the player's attack rank
 * through ActionLearnAttack.
 */
using UnityEngine;

public class SkillAttack : Skill
{
	//
	// Members
	//

	public AttackType attackType;


	//
	// Constructors
	//

	public SkillAttack(AttackType type, int rank)
	{
		this.attackType = type;
		this.rank = rank;
	}


	//
	// Methods
	//

	public override string GetUsageInfo()
	{
		if (usageString == null)
		{
			usageString = "Cooldown: " + cooldown;
		}

		return usageString;
	}

	public override bool IsActive()
	{
		return true;
	}

	public override bool CanLearn(Character c)
	{
		// Only the next rank can be learned: with attack rank 1, a rank-2 entry goes on to the
		// base checks while a rank-3 entry is refused.
		if (c.GetAttackRank(attackType) + 1 != rank)
		{
			return false;
		}

		return base.CanLearn(c);
	}

	public override bool HasLearned(Character c)
	{
		return (c.GetAttackRank(attackType) >= rank);
	}

	public override void Learn(Player c)
	{
		c.ActionLearnAttack(attackType, rank);
	}

	public override void Unlearn(Player c)
	{
		// Unlearning drops the attack to the rank just below this entry.
		c.ActionLearnAttack(attackType, rank - 1);

		// remove from action bar if acquired
		Player.HUD.ActionBar.RemoveAttack(attackType);
	}
}
