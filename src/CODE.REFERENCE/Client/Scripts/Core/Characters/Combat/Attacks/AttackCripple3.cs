/*
 * Rank 3 Cripple: the hit adds bleeding (10, 1) to a Rules.d2(6) stun, and slows with value 50 for
 * the stun length plus Rules.d2(3); the effect shows for 1.5 seconds.
 */
using System.Collections;
using UnityEngine;

public class AttackCripple3 : AttackCripple {
		
	public AttackCripple3() {
	}
	
	public override int GetAttackRank() {
		return 3;
	}
	
	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType info, Combatant target) {
		ShowVisualEffect(attacker, target, true);
		int dur = Rules.d2(6);
		target.ApplyEffect(new EffectStun(dur));
		target.ApplyEffect(new EffectBleeding(10, 1));
		int dur2 = dur + Rules.d2(3);
		target.ApplyEffect(new EffectSlowMovement(dur2, 50));
		yield return new WaitForSeconds(1.5f);
		ShowVisualEffect(attacker, target, false);	
	}
}
