/*
 * Rank-2 rage: the base coroutine runs unchanged, but the applied rage level is 2.
 */
using UnityEngine;

public class AttackRage2 : AttackRage
{
	#region Membership
	public AttackRage2() : base() {}

    public override int GetAttackRank()
    {
        return 2;
    }

    protected override int GetRageLevel(Combatant attacker)
    {
        return 2;
    }

	#endregion
}
