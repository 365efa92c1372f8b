using UnityEngine;

/// <summary>
/// Damage over time: the poison eats at the combatant's health, a roll of its damage dice every five seconds
/// </summary>
public class EffectPoison : Effect
{
    private int damageDice;

    public EffectPoison(int duration, int damageDice) : base(duration)
    {
        this.damageDice = damageDice;
    }

    public override EffectType Type
    {
        get { return EffectType.Poison; }
    }

    protected override void OnStart()
    {
        target.EffectSkinPulse(GameMaterialType.Poisoned);
    }

    protected override void OnTick()
    {
        ApplyPeriodicDamage(DamageType.Poison, damageDice, VisualEffectType.DamagePoison);
    }

    protected override void OnEnd()
    {
        target.EffectSkinPulse(GameMaterialType.None);
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt(damageDice);
    }
}
