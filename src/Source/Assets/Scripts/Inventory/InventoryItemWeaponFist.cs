/*
 * An unarmed weapon that disallows both special attacks and leap attacks.
 */
using UnityEngine;

public class InventoryItemWeaponFist : InventoryItemWeapon
{
        #region Behaviors

        public override bool GetAllowsSpecialAttacks()
        {
            return (false);
        }

        public override bool GetAllowsLeapAttacks()
        {
            return (false);
        }

        #endregion
}
