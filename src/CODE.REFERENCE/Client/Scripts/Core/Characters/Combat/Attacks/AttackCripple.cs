/*
 * Cripple rank 1: a stepping or leaping strike whose hit stuns the target and briefly shows the
 * impact effect.
 */
using System.Collections;
using UnityEngine;

public class AttackCripple : Attack {
		
	public AttackCripple() {
	}
	
	public override AttackType GetAttackType() {
		return AttackType.Cripple;
	}
	
	public override string GetAttackName() {
		return "Cripple";
	}
	
	public override int GetAttackRank() {
		return 1;
	}
	
	public override float GetCooldownTime() {
		return 25f;
	}
	
	protected override IEnumerator AttackCoroutine(Combatant attacker, Combatant target) {		
		float stepDistance = 0.25f;
		AttackInfoType attackInfo = attacker.Weapon.Attack(attacker, this, target, 0, false);
		
		float animTime = PlayAttackAnimation(attacker, attackInfo, target, 5);
		float impactTime = attacker.Weapon.GetAnimationContactTime(attackInfo);		
		
		// Melee steps forward 0.25, or that step is added to the leap distance; a ranged weapon
		// stays put when not leaping.
		if (attackInfo.isLeap == false) {
			if (attacker.Weapon.GetIsRanged() == false) {
				attacker.Movement.AddForce(Vector3.forward, stepDistance, impactTime);
			}
		} else {
			attackInfo.distance += stepDistance;
			Leap(attacker, attackInfo, target, impactTime);
		}
		// Faces the target until the contact time, then plays the impact sound and fires, then
		// keeps facing for the remaining animTime - impactTime.
		yield return StartCoroutine(TrackTarget(attacker, target, impactTime));
		
		attacker.ActionPlaySound(impactSfx);
		attacker.Weapon.Fire(attacker, attackInfo, target);						
		yield return StartCoroutine(TrackTarget(attacker, target, animTime - impactTime));	
	}
	
	// Default hit logic for basic attacks (resolved in Attack.Resolve), override
	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType info, Combatant target) {
		ShowVisualEffect(attacker, target, true);
		// Stun length is Rules.d2(5); the effect stays visible for one second.
		int dur = Rules.d2(5);
		target.ApplyEffect(new EffectStun(dur));	
		yield return new WaitForSeconds(1.0f);
		ShowVisualEffect(attacker, target, false);
	}	
}
