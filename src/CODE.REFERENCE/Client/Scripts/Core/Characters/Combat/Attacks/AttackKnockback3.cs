/*
 * Rank 3 Knockback: like rank 2, but the stun after the critical knockback lasts Rules.d2(3); it
 * is applied only to a target still non-null and alive once any camera shake ends, and blocks
 * behave as in the base Knockback.
 */
using System.Collections;
using UnityEngine;

public class AttackKnockback3 : AttackKnockback {
		
	public AttackKnockback3() {
	}
	
	public override int GetAttackRank() {
		return 3;
	}

	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType attackInfo, Combatant target) {
		if (Rules.IsKnockbackPossible(attacker, target)) {
			ShowVisualEffect(attacker, target, true);
			target.Knockback(attacker, Constants.KNOCKBACK_CRITICAL_DISTANCE);
			if (attackInfo.isRanged == false) {
				yield return StartCoroutine(Player.Camera1.CriticalShake(0.25f));
			}
			if (target != null && target.Alive) {
				EffectStun stun = new EffectStun(Rules.d2(3)); 
				target.ApplyEffect(stun);
			}			
			yield return new WaitForSeconds(0.25f);
			ShowVisualEffect(attacker, target, false);
		}			
	}
}
