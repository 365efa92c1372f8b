/*
 * Rank 2 Mighty Blow: a hit also knocks the target down with duration 3 when knockdown is
 * possible, and only then shakes the camera on melee.
 */
using System.Collections;
using UnityEngine;

public class AttackMightyBlow2 : AttackMightyBlow {
		
	public AttackMightyBlow2() {
	}
	
	public override int GetAttackRank() {
		return 2;
	}

	protected override IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType attackInfo, Combatant target) {
		ShowVisualEffect(attacker, target, true);
		if (Rules.IsKnockdownPossible(attacker, target)) {
			target.Knockdown(attacker, 3);
			if (attackInfo.isRanged == false) {
				yield return StartCoroutine(Player.Camera1.CriticalShake(0.25f));
			}			
		}
		yield return new WaitForSeconds(0.75f);
		ShowVisualEffect(attacker, target, false);
	}
}
