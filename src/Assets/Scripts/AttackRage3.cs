/*
 * Rank-3 rage at level 3, rising to 5 while Player.Character, not the attacker passed in, is under
 * half its maximum health.
 */
using UnityEngine;

public class AttackRage3 : AttackRage
{
	#region Membership
	public AttackRage3() : base() {}

    public override int GetAttackRank()
    {
        return 3;
    }

    protected override int GetRageLevel(Combatant attacker)
    {
        if (Player.Character.GetHealthPoints() < Player.Character.GetMaxHealthPoints() / 2)
            return 5;

        return 3;
    }

	#endregion
}
