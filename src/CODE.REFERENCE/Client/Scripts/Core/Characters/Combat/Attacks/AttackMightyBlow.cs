/*
 * Mighty Blow rank 1: a heavy strike that turns a block into a hit when damage is possible and
 * adds twice a base weapon damage roll. Hits show the effect for 0.75 seconds with a camera shake
 * on melee; subclasses add knockdown.
 */
using System.Collections;
using UnityEngine;

public class AttackMightyBlow : Attack {
		
	public AttackMightyBlow() {
	}
	
	public override AttackType GetAttackType() {
		return AttackType.MightyBlow;
	}
	
	public override string GetAttackName() {
		return "Mighty Blow";
	}
	
	public override int GetAttackRank() {
		return 1;
	}
	
	public override float GetCooldownTime() {
		return 20f;
	}
	
	protected override IEnumerator AttackCoroutine(Combatant attacker, Combatant target) {
		AttackInfoType attackInfo = attacker.Weapon.Attack(attacker, this, target, 0, false);
		// Only blocks are converted; misses and dodges stand.
		if (attackInfo.result == AttackResultType.Block) {
			if (target != null && target.IsDamagePossible(attacker)) {
				attackInfo.result = AttackResultType.Hit;	
			}	
		}
		
		// Two times one roll, not two rolls: rating 4 plus a roll of 3 gives 7, so the modifier is
		// 14.
		attackInfo.damageModifier = 2 * RollBaseWeaponDamage(attacker);
		float animTime = PlayAttackAnimation(attacker, attackInfo, target, 3);
		float impactTime = attacker.Weapon.GetAnimationContactTime(attackInfo);	
		Leap(attacker, attackInfo, target, impactTime);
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
		ShowVisualEffect(attacker, target, true);
		if (attackInfo.isRanged == false) {
			yield return StartCoroutine(Player.Camera1.CriticalShake(0.25f));
		}
		yield return new WaitForSeconds(0.75f);
		ShowVisualEffect(attacker, target, false);
	}
}
