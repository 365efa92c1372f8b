/*
 * Coats the weapon with a hit property carrying the poison dice in place of a plain damage
 * property, and keeps the base coating's start, end and replacement rules.
 */
using UnityEngine;

/// <summary>
/// The combatant's weapon is coated with poison: each blow poisons what it strikes
/// </summary>
public class EffectWeaponCoatingPoison : EffectWeaponCoating
{
    public EffectWeaponCoatingPoison(int duration, int damageDice) : base(duration, DamageType.Poison, damageDice)
    {
    }

    public override EffectType Type
    {
        get { return EffectType.WeaponCoatingPoison; }
    }

    protected override InventoryItemProperty CreateProperty()
    {
        InventoryItemPropertyHit poison = (InventoryItemPropertyHit)target.gameObject.AddComponent(typeof(InventoryItemPropertyHit));
        poison.damageDice = damageDice;
        return poison;
    }

    public override void Write(ByteStream stream)
    {
        // Writes the type, duration and dice, the layout EffectList.Read expects for the poison
        // coating case.
        stream.WriteInt((int)Type);
        stream.WriteInt(duration);
        stream.WriteInt(damageDice);
    }
}
