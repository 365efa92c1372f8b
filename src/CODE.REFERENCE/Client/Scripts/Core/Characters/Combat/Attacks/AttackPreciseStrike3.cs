/*
 * Rank 3 Precise Strike: adds a flat 10 to the damage modifier.
 */
using UnityEngine;

public class AttackPreciseStrike3 : AttackPreciseStrike {
		
	public AttackPreciseStrike3() {
	}
	
	public override int GetAttackRank() {
		return 3;
	}
	
	protected override int GetRankDamageModifier() {
		return 10;
	}
}
