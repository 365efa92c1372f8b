using UnityEngine;

/// <summary>
/// The combatant's weapon is coated: each blow also deals damage of the coating's kind
/// </summary>
public class EffectWeaponCoating : Effect
{
    protected DamageType damageType;
    protected int damageDice;
    private InventoryItemProperty property;

    public EffectWeaponCoating(int duration, DamageType damageType, int damageDice) : base(duration)
    {
        this.damageType = damageType;
        this.damageDice = damageDice;
    }

    public override EffectType Type
    {
        get { return EffectType.WeaponCoating; }
    }

    public override bool IsHarmful()
    {
        return false;
    }

    public override bool Replaces(Effect other)
    {
        // A weapon holds one coating at a time.
        return other is EffectWeaponCoating;
    }

    protected override void OnStart()
    {
        property = CreateProperty();
        target.WeaponCoating = new WeaponCoating(property, damageType);
    }

    protected override void OnEnd()
    {
        if (target.WeaponCoating != null && target.WeaponCoating.Property == property)
        {
            target.WeaponCoating.Destroy();
            target.WeaponCoating = null;
        }
    }

    /// <summary>
    /// The property the coating lends the weapon, held on the combatant while the coating lasts
    /// </summary>
    protected virtual InventoryItemProperty CreateProperty()
    {
        InventoryItemPropertyDamage damage = (InventoryItemPropertyDamage)target.gameObject.AddComponent(typeof(InventoryItemPropertyDamage));
        damage.damageType = damageType;
        damage.damageDice = damageDice;
        return damage;
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt((int)damageType);
        stream.WriteInt(damageDice);
    }
}
