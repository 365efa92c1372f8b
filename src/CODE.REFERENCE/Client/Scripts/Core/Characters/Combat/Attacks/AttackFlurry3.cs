/*
 * Rank 3 Flurry: each struck enemy takes extra damage from its own RollBaseWeaponDamage roll, and
 * hits knock back the critical distance.
 */
using System.Collections;
using UnityEngine;

public class AttackFlurry3 : AttackFlurry {
		
	public AttackFlurry3() {
	}
	
	public override int GetAttackRank() {
		return 3;
	}
	
	protected override int GetRankDamageModifier(Combatant attacker) {
		return RollBaseWeaponDamage(attacker);
	}
	
	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType info, Combatant target) {
		if (target != null && Rules.IsKnockbackPossible(attacker, target)) {
			target.Knockback(attacker, Constants.KNOCKBACK_CRITICAL_DISTANCE);	
		}
		yield return null;
	}
}
