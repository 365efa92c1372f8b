using UnityEngine;

/// <summary>
/// Damage over time: the combatant bleeds from its wounds, a roll of its damage dice every five seconds
/// </summary>
public class EffectBleeding : Effect
{
    private int damageDice;

    public EffectBleeding(int duration, int damageDice) : base(duration)
    {
        this.damageDice = damageDice;
    }

    public override EffectType Type
    {
        get { return EffectType.Bleeding; }
    }

    protected override void OnTick()
    {
        ApplyPeriodicDamage(DamageType.None, damageDice, VisualEffectType.Blood);
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt(damageDice);
    }
}
