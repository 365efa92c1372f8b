using UnityEngine;

/// <summary>
/// A weapon property that adds damage of its kind to every blow
/// </summary>
public class InventoryItemPropertyDamage : InventoryItemProperty
{
    public DamageType       damageType = DamageType.Fire;
    public int              damageDice = 1;

    /// <summary>
    /// Rolls the extra damage of one blow
    /// </summary>
    public Damage GetDamage()
    {
        return (new Damage(damageType, Rules.d2(damageDice)));
    }
}
