/*
 * Defines a rage attack that needs no target and has a 60-second cooldown. Its coroutine shows the
 * visual effect, plays the victory pose and shout, and flashes the rage skin. It then applies an
 * EffectRage whose level comes from GetRageLevel. Higher ranks override only that level hook.
 */
using UnityEngine;
using System.Collections;

public class AttackRage : Attack
{
	#region Membership
	public AttackRage() : base() {}

    public override AttackType GetAttackType()
    {
        return AttackType.Rage;
    }

    public override string GetAttackName()
    {
        return "Rage";
    }

    public override int GetAttackRank()
    {
        return 1;
    }

    public override float GetCooldownTime()
    {
		return 60.0f;
	}

    public override bool IsTargetRequired()
    {
        return false;
    }

    protected override IEnumerator AttackCoroutine(Combatant attacker, Combatant target)
    {
        ShowVisualEffect(attacker, null, true);
        
        attacker.OnAttackImpactPoint();
        attacker.Animations.PlayConversationAnimation(ConversationAnimationType.Victory);

		ShoutAttack(attacker);
		
        // Toggles the rage material on and off three times with 0.33 s waits; the final removal
        // comes after five waits, about 1.65 s, so the skin ends without the rage material.
        SkinEffect.Add(attacker, GameMaterialType.Rage);
        yield return new WaitForSeconds (0.33f);
        SkinEffect.Remove(attacker, GameMaterialType.Rage);
        yield return new WaitForSeconds (0.33f);
        SkinEffect.Add(attacker, GameMaterialType.Rage);
        yield return new WaitForSeconds (0.33f);
        SkinEffect.Remove(attacker, GameMaterialType.Rage);
        yield return new WaitForSeconds (0.33f);
        SkinEffect.Add(attacker, GameMaterialType.Rage);
        yield return new WaitForSeconds (0.33f);
        SkinEffect.Remove(attacker, GameMaterialType.Rage);

        ShowVisualEffect(attacker, null, false);

        // Derived ranks change only this level; the first EffectRage argument stays 30 for every
        // rank.
        int level = GetRageLevel(attacker);
		EffectRage e = new EffectRage(30, level);
        attacker.ApplyEffect(e);
    }

    protected virtual int GetRageLevel(Combatant attacker)
    {
        return 1;
    }

	#endregion
}
