/*
 * Rank 3 Mighty Blow: like rank 2, but the knockdown lasts 3 plus Rules.d2(2); the effect still
 * shows for 0.75 seconds whether or not knockdown happens.
 */
using System.Collections;
using UnityEngine;

public class AttackMightyBlow3 : AttackMightyBlow {
		
	public AttackMightyBlow3() {
	}
	
	public override int GetAttackRank() {
		return 3;
	}
	
	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType attackInfo, Combatant target) {
		ShowVisualEffect(attacker, target, true);
		if (Rules.IsKnockdownPossible(attacker, target)) {
			int dur = 3 + Rules.d2(2);
			target.Knockdown(attacker, dur);
			if (attackInfo.isRanged == false) {
				yield return StartCoroutine(Player.Camera1.CriticalShake(0.25f));
			}
		}
		yield return new WaitForSeconds(0.75f);
		ShowVisualEffect(attacker, target, false);
	}
}
