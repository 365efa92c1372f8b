using UnityEngine;

/// <summary>
/// The combatant fights in a rage: its damage rating rises by two a rage level; it ends with the fight
/// </summary>
public class EffectRage : Effect
{
    private int level;

    public EffectRage(int duration, int level) : base(duration)
    {
        this.level = level;
    }

    public override EffectType Type
    {
        get { return EffectType.Rage; }
    }

    public override bool IsHarmful()
    {
        return false;
    }

    protected override void OnStart()
    {
        target.ApplyRatingAdjustment(RatingType.Damage, 2 * level);
        target.EffectSkinPulse(GameMaterialType.Rage);
    }

    protected override void OnEnd()
    {
        target.ApplyRatingAdjustment(RatingType.Damage, -2 * level);
        target.EffectSkinPulse(GameMaterialType.None);
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt(level);
    }
}
