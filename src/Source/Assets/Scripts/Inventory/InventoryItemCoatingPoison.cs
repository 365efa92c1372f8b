using UnityEngine;

/// <summary>
/// A poison coating: for a while each blow of the wielded weapon poisons what it strikes
/// </summary>
public class InventoryItemCoatingPoison : InventoryItemCoating
{
    #region Behaviors

    public override Effect CreateEffect()
    {
        return (new EffectWeaponCoatingPoison(duration, damageDice));
    }

    #endregion
}
