/*
 * Rank 2 Cripple: the hit stuns for Rules.d2(6) and slows movement with value 66 for that stun
 * plus Rules.d2(1), showing the effect for 1.25 seconds.
 */
using System.Collections;
using UnityEngine;

public class AttackCripple2 : AttackCripple {
		
	public AttackCripple2() {
	}
	
	public override int GetAttackRank() {
		return 2;
	}
	
	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType info, Combatant target) {
		ShowVisualEffect(attacker, target, true);
		int dur = Rules.d2(6);
		target.ApplyEffect(new EffectStun(dur));
		int dur2 = dur + Rules.d2(1);
		target.ApplyEffect(new EffectSlowMovement(dur2, 66));
		yield return new WaitForSeconds(1.25f);
		ShowVisualEffect(attacker, target, false);	
	}
}
