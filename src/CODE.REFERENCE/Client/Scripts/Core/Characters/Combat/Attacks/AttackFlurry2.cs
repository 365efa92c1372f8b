/*
 * Rank 2 Flurry: same sweep as rank 1, but each hit enemy that can be knocked back is pushed the
 * major distance.
 */
using System.Collections;
using UnityEngine;

public class AttackFlurry2 : AttackFlurry {
		
	public AttackFlurry2() {
	}
	
	public override int GetAttackRank() {
		return 2;
	}
	
	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType info, Combatant target) {
		if (target != null && Rules.IsKnockbackPossible(attacker, target)) {
			target.Knockback(attacker, Constants.KNOCKBACK_MAJOR_DISTANCE);	
		}
		yield return null;
	}
}
