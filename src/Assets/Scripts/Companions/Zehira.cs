using UnityEngine;
using System.Collections;

public class Zehira : Companion 
{
	public SpellFireBolt fireBoltSpell;

	//
	// Levelup matrix
	// Need Con Od Dm Ss Cs  Ra  Df
	//		Pr Ch Ra Sl Rh St Sp   Lg Wp Mp Ac Sc Bl Lb It Ap

	int[,] levelupMatrix = {
							// Life Pr  Ma Ra Ch Sl Dr Ww Sh Wi Wr Ra Rh Dg Ca Mh Bl Ap Sc
							{ 19,    2,  5,  5,  4,  5,  8,  8, 0, 1, 1, 3, 0, 0, 0, 0, 0, 0, 0},
							{ 28,    2,  5,  5,  4,  5,  9,  8, 0, 1, 1, 3, 0, 0, 0, 0, 0, 0, 0},
							{ 37,    2,  5,  5,  4,  5, 10,  8, 0, 1, 1, 3, 0, 0, 0, 0, 0, 0, 0},
							{ 46,    4,  5,  5,  4,  5, 10,  9, 0, 2, 2, 2, 0, 0, 0, 0, 0, 0, 0},
							{ 55,    4,  5,  5,  4,  5, 10, 10, 0, 2, 2, 2, 0, 0, 0, 0, 0, 0, 0},
							{ 64,    4,  5,  6,  4,  5, 10, 10, 0, 2, 2, 2, 0, 0, 0, 0, 0, 0, 0},
							{ 73,    6,  5,  6,  4,  6, 10, 10, 0, 2, 3, 2, 0, 0, 0, 0, 0, 0, 0},
							{ 82,    6,  5,  7,  4,  6, 10, 10, 0, 2, 3, 2, 0, 0, 0, 0, 0, 0, 0},
							{ 91,    6,  5,  7,  4,  7, 10, 10, 0, 2, 3, 1, 0, 0, 0, 0, 0, 0, 0},
							{100,    6,  5,  8,  4,  7, 10, 10, 0, 2, 3, 1, 0, 0, 0, 0, 0, 0, 0}};

	protected override IEnumerator CombatActionMode1()
	{
		if (IsTargetInSpellRange(Target) == true)
		{
			RotateTowards(TargetTransform.position);

			if (IsAttackPossible() == true)
			{
				yield return StartCoroutine(CastFireBolt());
			}
		}
		else
		{
			MoveTowards(TargetTransform.position, true, fireBoltSpell.GetSpellRange());
		}
	}

	protected override IEnumerator CombatActionMode2()
	{
		myBillboard.PostCombatMessage("* Meditate *");

		float duration  = myAnimationManager.PlayMeditate();
		yield return new WaitForSeconds(duration - 0.5f);

		duration  = myAnimationManager.PlayMeditate();
		yield return new WaitForSeconds(duration);

		// Zehira gives the player a share of the player's maximum mana.
		float mp = (5 * Player.Character.GetMaxManaPoints() / 30);
		Player.Character.ApplyMana(Mathf.CeilToInt(mp));

		yield return new WaitForSeconds(2.0f);
	}

	IEnumerator CastFireBolt()
	{
		yield return StartCoroutine(EnterCombatStance(TargetTransform));
		yield return StartCoroutine(fireBoltSpell.PlayCastAnimation(this, Target));

		// If this, the caster, is still alive at cast time, cast the spell.

		if (Alive == true)
			yield return StartCoroutine(fireBoltSpell.Cast(this, Target));

		yield return StartCoroutine(PauseBetweenAttacks(attackDelayTime));
	}

	protected override bool IsTargetInRange(Combatant target)
	{
		return IsTargetInSpellRange(target);
	}

	bool IsTargetInSpellRange(Combatant target)
	{
		if ((target != null) && (fireBoltSpell != null))
		{
			return (Geometry.IsWithinDistance(transform.position, target.transform.position, fireBoltSpell.GetSpellRange()));
		}
		else
		{
			return false;
		}
	}

	public override int	GetSpellRank(SpellType spellID)
	{
		return 1; 
	}

	protected override bool	GetIsRangedAttacker()
	{
		return true;
	}

	public override void	CommandAttack(Combatant newTarget)
	{
		base.CommandAttack(newTarget);

		// If I was meditating and the player commands an attack, start attacking.  This makes it
		// unnecessary to issue a command after commanding an attack, which was less than intuitive.
		if (CompanionMode == CompanionModeType.Support)
			CompanionMode = CompanionModeType.Attack;
	}

	protected override int GetLevelupMatrixValue(int n, int c)
	{
		return levelupMatrix[n - 1, c];
	}

	protected override void OnCompanionModeChanged()
	{
		if (CompanionMode == CompanionModeType.Support)
			myAnimationManager.PlayMeditate();
	
		if (CompanionMode == CompanionModeType.Attack)
			myAnimationManager.PlayConversationAnimation(ConversationAnimationType.Victory);
	
		base.OnCompanionModeChanged();
	}

	public override string Description
	{
		get
		{
			return TalkTable.Get(28);
		}
	}

	public override string DescriptionAttack
	{
		get
		{
			return TalkTable.Get(29);
		}
	}

	public override string DescriptionSupport
	{
		get
		{
			return TalkTable.Get(30);
		}
	}

	public override string GetDamageDescription()
	{
		return fireBoltSpell.GetDamageDescription(this);
	}
}
