/*
 * Knockback rank 1: a single leaping or shouting strike whose hit throws the target the critical
 * distance and whose block still pushes it the major distance. A hit from a melee attack also
 * shakes the camera before the effect is hidden.
 */
using System.Collections;
using UnityEngine;

public class AttackKnockback : Attack {
		
	public AttackKnockback() {
	}
	
	public override AttackType GetAttackType() {
		return AttackType.Knockback;
	}
	
	public override int GetAttackRank() {
		return 1;
	}
	
	public override float GetCooldownTime() {
		return 15f;
	}
	
	public override string GetAttackName() {
		return "Knockback";
	}
	
	protected override IEnumerator AttackCoroutine(Combatant attacker, Combatant target) {
		AttackInfoType attackInfo = attacker.Weapon.Attack(attacker, this, target, 0, false);
		attackInfo.knockbackModifier = -1000; // Don't want Dock from weapon + Knockback, so it cancels itself.
		float animTime = PlayAttackAnimation(attacker, attackInfo, target, 2);
		float impactTime = attacker.Weapon.GetAnimationContactTime(attackInfo);
		Leap(attacker, attackInfo, target, impactTime);		
		// Leap shouts on its own when it leaps, so the shout here covers non-leap attacks.
		if (attackInfo.isLeap == false) {		
			ShoutAttack(attacker);
		}
		yield return StartCoroutine(TrackTarget(attacker, target, impactTime));		
		attacker.ActionPlaySound(impactSfx);
		attacker.Weapon.Fire(attacker, attackInfo, target);						
		yield return StartCoroutine(TrackTarget(attacker, target, animTime - impactTime));		
	}
	
	// Default hit logic for basic attacks (resolved in Attack.Resolve), override
	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType attackInfo, Combatant target) {
		// If knockback is not possible nothing happens, not even the effect.
		if (Rules.IsKnockbackPossible(attacker, target)) {
			ShowVisualEffect(attacker, target, true);
			target.Knockback(attacker, Constants.KNOCKBACK_CRITICAL_DISTANCE);
			if (attackInfo.isRanged == false) {
				// Awaited, so the shake finishes before the 0.25 second wait and the effect is
				// hidden.
				yield return StartCoroutine(Player.Camera1.CriticalShake(0.25f));
			}
			yield return new WaitForSeconds(0.25f);
			ShowVisualEffect(attacker, target, false);
		}			
	}
		
	/// <summary>
	/// Unlike the base class, a blocked Knockback still moves the target, only a shorter distance.
	/// </summary>
	protected override IEnumerator AttackBlockCoroutine(Combatant attacker, AttackInfoType info, Combatant target) {
		if (Rules.IsKnockbackPossible(attacker, target)) {
			ShowVisualEffect(attacker, target, true);
			target.Knockback(attacker, Constants.KNOCKBACK_MAJOR_DISTANCE);
			yield return new WaitForSeconds(0.25f);
			ShowVisualEffect(attacker, target, false);			
		}				
	}
}
