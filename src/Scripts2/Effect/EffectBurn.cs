using UnityEngine;

/// <summary>
/// Damage over time: the combatant burns, a roll of its damage dice every five seconds
/// </summary>
public class EffectBurn : Effect
{
    private int damageDice;

    public EffectBurn(int duration, int damageDice) : base(duration)
    {
        this.damageDice = damageDice;
    }

    public override EffectType Type
    {
        get { return EffectType.Burn; }
    }

    protected override void OnTick()
    {
        ApplyPeriodicDamage(DamageType.Fire, damageDice, VisualEffectType.ImpactFire);
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt(damageDice);
    }
}
