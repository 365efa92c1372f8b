using UnityEngine;

/// <summary>
/// A coating applied to the wielded weapon: for a while each blow also deals its kind of damage
/// </summary>
public class InventoryItemCoating : InventoryItem
{
    public DamageType       damageType = DamageType.Fire;
    public int              damageDice = 1;
    public int              duration = 120;

    #region Properties

    public override ItemClassificationType Classification
    {
        get { return ItemClassificationType.Potion; }
    }

    public override string Type
    {
        get { return ("Weapon Coating"); }
    }

    #endregion

    #region Behaviors

    public override bool CanUse()
    {
        return (Player.Character.Weapon != null && Player.Character.Weapon.GetAllowsCoatings());
    }

    public override int Use()
    {
        if (!this.CanUse())
        {
            return (1);
        }

        Player.HUD.PlaySound(pickupSound);
        Player.Character.ApplyEffect(this.CreateEffect());

        return (0);
    }

    /// <summary>
    /// The effect the coating puts on the one who applies it
    /// </summary>
    public virtual Effect CreateEffect()
    {
        return (new EffectWeaponCoating(duration, damageType, damageDice));
    }

    #endregion
}
