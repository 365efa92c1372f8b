/*
 * Precise Strike rank 1: a strike that converts blocks and dodges into hits when damage is
 * possible and deals bonus damage to a target that is not active. The bonus is set at contact time
 * from a rank modifier plus, against an inactive target, twice a base weapon damage roll.
 */
using System.Collections;
using UnityEngine;

public class AttackPreciseStrike : Attack {
	
	public AttackPreciseStrike() {
	}
	
	public override AttackType GetAttackType() {
		return AttackType.PreciseStrike;
	}
	
	public override string GetAttackName() {
		return "Precise Strike";
	}
	
	public override int GetAttackRank() {
		return 1;
	}
	
	public override float GetCooldownTime() {
		return 20f;
	}
	
	protected override IEnumerator AttackCoroutine(Combatant attacker, Combatant target) {
		AttackInfoType attackInfo = attacker.Weapon.Attack(attacker, this, target, 0, false);
		if (attackInfo.result == AttackResultType.Block || attackInfo.result == AttackResultType.Dodge) {
			if (target.IsDamagePossible(attacker)) {
				attackInfo.result = AttackResultType.Hit;	
			}	
		}
		
		float animTime = PlayAttackAnimation(attacker, attackInfo, target, 2);
		float impactTime = attacker.Weapon.GetAnimationContactTime(attackInfo);			
		// Unlike the other strikes, this never shouts when it does not leap.
		Leap(attacker, attackInfo, target, impactTime);
		yield return StartCoroutine(TrackTarget(attacker, target, impactTime));		
		attacker.ActionPlaySound(impactSfx);
		// Computed after the wait for contact, so Active is read as the target is when the blow
		// lands.
		attackInfo.damageModifier = GetRankDamageModifier();				
		if (target != null && target.Active == false) {
			attackInfo.damageModifier += 2 * RollBaseWeaponDamage(attacker);
		}
		attacker.Weapon.Fire(attacker, attackInfo, target);						
		yield return StartCoroutine(TrackTarget(attacker, target, animTime - impactTime));		
	}
	
	// Default hit logic for basic attacks (resolved in Attack.Resolve), override
	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType info, Combatant target) {
		ShowVisualEffect(attacker, target, true);
		yield return new WaitForSeconds(1.25f);
		ShowVisualEffect(attacker, target, false);
	}
	
	protected virtual int GetRankDamageModifier() {
		return 0;
	}
}
