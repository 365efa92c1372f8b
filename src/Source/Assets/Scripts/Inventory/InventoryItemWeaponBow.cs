/*
 * A ranged bow held in the left hand and stowed at a fixed offset, whatever the attacker.
 */
using UnityEngine;

public class InventoryItemWeaponBow : InventoryItemWeaponRanged
{
    #region Behaviors

    public override HandType GetHand()
    {
        return (HandType.Left);
    }

    public override Vector3 GetStowOffset(Combatant attacker)
    {
        return (new Vector3(-0.075f, 0, 0.3f));
    }

    #endregion
}
