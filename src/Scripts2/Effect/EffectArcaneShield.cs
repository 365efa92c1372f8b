using UnityEngine;

/// <summary>
/// An arcane shield: the armour rating rises by two a spell level, and by the caster's shield spell
/// adjustment (a percentage) on top; changing armour breaks it
/// </summary>
public class EffectArcaneShield : Effect
{
    private int level;
    private int adjustment;

    public EffectArcaneShield(int duration, int level, int adjustment) : base(duration)
    {
        this.level = level;
        this.adjustment = adjustment;
    }

    public override EffectType Type
    {
        get { return EffectType.ArcaneShield; }
    }

    public override bool IsHarmful()
    {
        return false;
    }

    private int GetBonus()
    {
        int bonus = 2 * level;
        return bonus + (bonus * adjustment / 100);
    }

    protected override void OnStart()
    {
        target.ApplyRatingAdjustment(RatingType.Armour, GetBonus());
    }

    protected override void OnEnd()
    {
        target.ApplyRatingAdjustment(RatingType.Armour, -GetBonus());
        VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.ArcaneShieldOff, 1f);
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt(level);
        stream.WriteInt(adjustment);
    }
}
