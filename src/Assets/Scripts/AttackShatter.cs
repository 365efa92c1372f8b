/*
 * Implements an attack with rank 1 and a cooldown time of 15 that leaps at the target, strikes at
 * the weapon's contact time, and on a hit lowers the target's armour rating for a while.
 * AttackCoroutine drives the swing and the firing, and AttackHitCoroutine applies the hit effects.
 * The three virtual getters at the end supply the numbers, so a subclass can change the penalty,
 * the reduction or the duration without touching either coroutine.
 */
using UnityEngine;
using System.Collections;

public class AttackShatter : Attack
{
	#region Membership
	public AttackShatter() : base() {}

    public override AttackType GetAttackType()
    {
        return AttackType.Shatter;
    }

	public override int GetAttackRank()
	{
		return 1;
	}

	public override float GetCooldownTime()
	{
		return 15.0f;
	}

	public override string GetAttackName()
    {
        return "Shatter";
    }
	
	protected override IEnumerator AttackCoroutine(Combatant attacker, Combatant target)
	{
		AttackInfoType attackInfo = attacker.Weapon.Attack(attacker, this, target, 0, false);
        // The knockback modifier of -1000 and the damage penalty (-5 by default) are written into
        // the hit info before it is used to play the animation and to fire.
        attackInfo.knockbackModifier = -1000;
        attackInfo.damageModifier = GetDamagePenalty();
		float animTime = PlayAttackAnimation(attacker, attackInfo, target, 2);
		float impactTime = attacker.Weapon.GetAnimationContactTime(attackInfo);
		
		Leap(attacker, attackInfo, target, impactTime);
		
		// The wait is split at the impact time: the attacker tracks the target until contact,
		// fires, and then tracks for the rest of the animation (animTime minus impactTime).
		yield return StartCoroutine(TrackTarget(attacker, target, impactTime));
		
		attacker.ActionPlaySound(this.impactSfx);
        attacker.Weapon.Fire(attacker, attackInfo, target);
		yield return StartCoroutine(TrackTarget(attacker, target, animTime-impactTime));
	}

    protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType attackInfo, Combatant target)
    {
        ShowVisualEffect(attacker, target, true);
        if (target != null && target.Alive)
        {
            VisualEffect.ApplyToCreature((Character)target, ModelNodeType.Chest, VisualEffectType.ImpactEarth, 0.3f);

            // With the default values, the target's armour rating changes by -2 for a duration of
            // 6.
            EffectRatingChange erc = new EffectRatingChange(GetDuration(), RatingType.Armour, GetArmorRatingReduction());
            target.ApplyEffect(erc);
        }
        yield return new WaitForSeconds (0.1f);
        ShowVisualEffect(attacker, target, false);
    }

    protected virtual int GetDamagePenalty()
    {
        return -5;
    }

    protected virtual int GetArmorRatingReduction()
    {
        return -2;
    }

    protected virtual int GetDuration()
    {
        return 6;
    }
	#endregion
}
