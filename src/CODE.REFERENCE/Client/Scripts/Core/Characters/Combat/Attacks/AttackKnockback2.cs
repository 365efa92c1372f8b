/*
 * Rank 2 Knockback: after the critical knockback and any melee camera shake, the target, if still
 * non-null and alive at that point, is also stunned for Rules.d2(2); blocks behave as in the base
 * Knockback.
 */
using System.Collections;
using UnityEngine;

public class AttackKnockback2 : AttackKnockback {
		
	public AttackKnockback2() {
	}
	
	public override int GetAttackRank() {
		return 2;
	}
	
	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType attackInfo, Combatant target) {
		if (Rules.IsKnockbackPossible(attacker, target)) {
			ShowVisualEffect(attacker, target, true);
			target.Knockback(attacker, Constants.KNOCKBACK_CRITICAL_DISTANCE);
			if (attackInfo.isRanged == false) {
				yield return StartCoroutine(Player.Camera1.CriticalShake(0.25f));
			}
			if (target != null && target.Alive) {
				EffectStun stun = new EffectStun(Rules.d2(2)); 
				target.ApplyEffect(stun);
			}
			yield return new WaitForSeconds(0.25f);
			ShowVisualEffect(attacker, target, false);
		}			
	}
}
