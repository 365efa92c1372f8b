/*
 * Flurry rank 1: one animation whose contact moment strikes every eligible enemy nearby, not just
 * the chosen target. A ranged weapon fires at enemies inside a wide cone ahead; a melee weapon
 * rolls a separate attack against each enemy within 2 units and resolves hits and blocks here.
 * Subclasses vary the knockback on hit and the extra damage from GetRankDamageModifier.
 */
using System.Collections;
using UnityEngine;

public class AttackFlurry : Attack {
	
	public AttackFlurry() {
	}
	
	public override AttackType GetAttackType() {
		return AttackType.Flurry;
	}
	
	public override string GetAttackName() {
		return "Flurry";
	}
	
	public override int GetAttackRank() {
		return 1;
	}
	
	public override float GetCooldownTime() {
		return 15f;
	}
	
	// Override for basic targeting logic
	protected override IEnumerator AttackCoroutine(Combatant attacker, Combatant target) {
		
		// Not awaited, so the effect runs alongside the attack on its own timing.
		StartCoroutine(ShowFlurryVfx(attacker));
		
		if (attacker.Weapon.GetIsRanged()) {
			// This roll on the chosen target only drives the animation; each struck enemy gets its
			// own roll below.
			AttackInfoType attackInfo = attacker.Weapon.Attack(attacker, this, target, 0, false);
			
			float animTime = PlayAttackAnimation(attacker, attackInfo, target, 4);
			float impactTime = attacker.Weapon.GetAnimationContactTime(attackInfo);
			yield return StartCoroutine(TrackTarget(attacker, target, impactTime));
			
			// Fire Ranged weapon in cone				
			float coneAngle = 175f;
			float coneRange = attacker.Weapon.GetWeaponRange();			
			
			// Check if enemies in cone
			Vector3[] points = Geometry.Cone(this.transform, coneRange, coneAngle);			
			Vector3 coneCenter = attacker.transform.position + attacker.transform.TransformDirection(Vector3.forward * (coneRange / 2f));
			Collider[] targets = Physics.OverlapSphere(coneCenter, coneRange / 2f, attacker.GetAttackLayer());
			if (targets != null) {
				for (int i = 0; i < targets.Length; i++) {				
					// Takes the Combatant from the collider's root object, so hits on child
					// colliders count; others are skipped.
					Combatant defender = targets[i].transform.root.GetComponent(typeof(Combatant)) as Combatant;
					if (defender != null) {
						if (Geometry.IsPointInPolygon(points, defender.transform.position.x, defender.transform.position.z)) {							
							if (Rules.IsDamagePossible(attacker, defender)) {
								if (Geometry.IsWithinSight(attacker.transform.position, defender.transform.position)) {
									attackInfo = attacker.Weapon.Attack(attacker, this, defender, 0, false);
									attackInfo.damageModifier = GetRankDamageModifier(attacker);
									// Ranged hits go through Weapon.Fire, not the Hit and Resolve
									// path the melee branch uses.
									attacker.Weapon.Fire(attacker, attackInfo, defender);
									defender.ShowNamePlate(true, false, 1f);
								}
							}
						}
					}					
				}
			}
			yield return new WaitForSeconds(animTime - impactTime);			
		} else {						
			AttackInfoType attackInfo = attacker.Weapon.Attack(attacker, this, target, 0, false);
			
			float animTime = PlayAttackAnimation(attacker, attackInfo, target, 4);
			float impactTime = attacker.Weapon.GetAnimationContactTime(attackInfo);									
			yield return StartCoroutine(TrackTarget(attacker, target, impactTime));
			
			// Broad hit check radius in melee
			Collider[] targets = Physics.OverlapSphere(attacker.transform.position, 2f, attacker.GetAttackLayer());
			if (targets != null) {				
				for (int i = 0; i < targets.Length; i++) {					
					Combatant defender = targets[i].transform.root.GetComponent(typeof(Combatant)) as Combatant;
					if (defender != null && Rules.IsDamagePossible(attacker, defender)) {
						attackInfo = attacker.Weapon.Attack(attacker, this, defender, 0, false);
						// Misses and dodges are ignored; a block plays the defender's block
						// animation and applies the block instead of damage.
						if (attackInfo.result == AttackResultType.Hit) {
							attackInfo.damageModifier = GetRankDamageModifier(attacker);
							attacker.Weapon.Hit(attacker, defender, attackInfo);
							Resolve(attacker, attackInfo, defender);
							defender.ShowNamePlate(true, false, 1f);
						} else if (attackInfo.result == AttackResultType.Block) {
							defender.Animations.PlayBlock(attacker, attackInfo);
							defender.ApplyBlock(attacker);
						}
					}
				}
			}
			yield return new WaitForSeconds(animTime - impactTime);
		}
		attacker.OnAttackImpactPoint();	
	}
	
	// Default hit logic for basic attacks (resolved in Attack.Resolve), override
	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType info, Combatant target) {
		if (target != null && Rules.IsKnockbackPossible(attacker, target)) {
			target.Knockback(attacker, Constants.KNOCKBACK_MINOR_DISTANCE);
		}			
		yield return null;
	}
	
	/// <summary>
	/// Extra damage for each struck enemy, zero at rank 1.
	/// </summary>
	protected virtual int GetRankDamageModifier(Combatant attacker) {
		return 0;
	}
	
	/// <summary>
	/// With no target the effect stays at its current spot, shown from 0.25 to 1.25 seconds.
	/// </summary>
	IEnumerator ShowFlurryVfx(Combatant attacker) {
		yield return new WaitForSeconds(0.25f);
		ShowVisualEffect(attacker, null, true);	
		yield return new WaitForSeconds(1.0f);	
		ShowVisualEffect(attacker, null, false);
	}
}
