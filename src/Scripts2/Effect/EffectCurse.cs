/*
 * Lowers armour, damage and dodge by the curse level on start and raises them by the same amount
 * on end, with a curse visual at the crown for the duration and a debilitated skin pulse that the
 * end resets.
 */
using UnityEngine;

/// <summary>
/// The combatant is cursed: its armour, damage and dodge ratings drop by the curse level
/// </summary>
public class EffectCurse : Effect
{
    private int level;

    public EffectCurse(int duration, int level) : base(duration)
    {
        this.level = level;
    }

    public override EffectType Type
    {
        get { return EffectType.Curse; }
    }

    protected override void OnStart()
    {
        AdjustRatings(-level);
        VisualEffect.ApplyToCreature(target, ModelNodeType.Crown, VisualEffectType.Curse, duration);
        target.EffectSkinPulse(GameMaterialType.Debilitated);
    }

    protected override void OnEnd()
    {
        // Passes +level to undo the -level from OnStart, e.g. level 3 moves each rating by -3 on
        // start and +3 here.
        AdjustRatings(level);
        target.EffectSkinPulse(GameMaterialType.None);
    }

    private void AdjustRatings(int amount)
    {
        target.ApplyRatingAdjustment(RatingType.Armour, amount);
        target.ApplyRatingAdjustment(RatingType.Damage, amount);
        target.ApplyRatingAdjustment(RatingType.Dodge, amount);
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt(level);
    }
}
