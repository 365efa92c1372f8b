using UnityEngine;

/// <summary>
/// A shield of dark energy: every kind of damage the combatant takes is reduced by the shield level
/// </summary>
public class EffectFrontShield : Effect
{
    private int level;

    public EffectFrontShield(int duration, int level) : base(duration)
    {
        this.level = level;
    }

    public override EffectType Type
    {
        get { return EffectType.FrontShield; }
    }

    public override bool IsHarmful()
    {
        return false;
    }

    protected override void OnStart()
    {
        AdjustDamageReduction(level);
    }

    protected override void OnEnd()
    {
        AdjustDamageReduction(-level);
    }

    private void AdjustDamageReduction(int amount)
    {
        for (int i = 0; i < Damage.NumDamageTypes; i++)
        {
            target.ApplyDamageAdjustment((DamageType)i, amount);
        }
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt(level);
    }
}
