/*
 * Rank 2 Precise Strike: adds a flat 5 to the damage modifier.
 */
using UnityEngine;

public class AttackPreciseStrike2 : AttackPreciseStrike {
	
	
	public AttackPreciseStrike2() {
	}
	
	public override int GetAttackRank() {
		return 2;
	}
	
	protected override int GetRankDamageModifier() {
		return 5;
	}
}
