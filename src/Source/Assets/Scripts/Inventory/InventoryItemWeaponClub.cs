/*
 * A club whose stowed placement changes only while the attacker holds a shield, shifting along X
 * and tilting 7.5 degrees about X. A null attacker or no shield gives zero offset and identity
 * rotation.
 */
using UnityEngine;

public class InventoryItemWeaponClub : InventoryItemWeapon
{
    #region Behaviors

    public override Vector3 GetStowOffset(Combatant attacker)
    {
        if (attacker != null)
        {
            if ( attacker.IsHoldingShield() )
            {
                return (new Vector3(0.015f, 0, 0));
            }
        }
        return (Vector3.zero);
    }

    public override Quaternion GetStowRotation(Combatant attacker)
    {
        if (attacker != null)
        {
            if ( attacker.IsHoldingShield() )
            {
                return(Quaternion.Euler(7.5f, 0, 0));
            }
        }
        return(Quaternion.identity);
    }

    #endregion
}
