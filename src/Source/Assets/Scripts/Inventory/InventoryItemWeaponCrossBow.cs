/*
 * A ranged crossbow that needs reloading. It is held in the hand set on each instance, left by
 * default, and stowed at a fixed offset turned 90 degrees about Z.
 */
using UnityEngine;

public class InventoryItemWeaponCrossBow : InventoryItemWeaponRanged
{
    public HandType	handOrientation = HandType.Left;

    #region Behaviors

    public override HandType GetHand()
    {
        return (handOrientation);
    }

    public override Vector3 GetStowOffset(Combatant attacker)
    {
        return (new Vector3(-0.075f, 0, 0.3f));
    }

    public override Quaternion GetStowRotation(Combatant attacker)
    {
        return(Quaternion.Euler(0, 0, 90));
    }

    public override bool GetIsReloadRequired()
    {
        return (true);
    }

    #endregion
}
