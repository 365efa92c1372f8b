/*
 * Rank-3 shatter: a milder damage penalty of -1 than rank 2, a deeper armor reduction of -6 and a
 * longer duration of 10.
 */
using UnityEngine;

public class AttackShatter3 : AttackShatter
{
	#region Membership
	public AttackShatter3() : base() {}

    public override int GetAttackRank()
    {
        return 3;
    }

    protected override int GetDamagePenalty()
    {
        return -1;
    }

    protected override int GetArmorRatingReduction()
    {
        return -6;
    }

    protected override int GetDuration()
    {
        return 10;
    }
	#endregion
}
