/*
 * Rank-2 shatter that keeps the base behaviour and only retunes it: damage penalty -3, armor
 * rating reduction -4, duration 8.
 */
using UnityEngine;

public class AttackShatter2 : AttackShatter
{
	#region Membership
	public AttackShatter2() : base() {}

    public override int GetAttackRank()
    {
        return 2;
    }

    protected override int GetDamagePenalty()
    {
        return -3;
    }

    protected override int GetArmorRatingReduction()
    {
        return -4;
    }

    protected override int GetDuration()
    {
        return 8;
    }
	#endregion
}
