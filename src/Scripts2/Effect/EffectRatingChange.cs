/*
 * Adds a signed amount to one rating on start and removes it on end; a new change to the same
 * rating ends the older one in EffectList.Add, while changes to different ratings coexist.
 */
using UnityEngine;

/// <summary>
/// Raises or lowers one of the combatant's ratings (armour, damage, dodge, critical) for a while
/// </summary>
public class EffectRatingChange : Effect
{
    private RatingType rating;
    private int amount;

    public EffectRatingChange(int duration, RatingType rating, int amount) : base(duration)
    {
        this.rating = rating;
        this.amount = amount;
    }

    public override EffectType Type
    {
        get { return EffectType.RatingChange; }
    }

    public override bool IsHarmful()
    {
        return amount < 0;
    }

    public override bool Replaces(Effect other)
    {
        return other is EffectRatingChange && ((EffectRatingChange)other).rating == rating;
    }

    protected override void OnStart()
    {
        target.ApplyRatingAdjustment(rating, amount);
    }

    protected override void OnEnd()
    {
        target.ApplyRatingAdjustment(rating, -amount);
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        // After the base data, the field order must match the RatingChange case in
        // EffectList.Read: rating, then amount.
        stream.WriteInt((int)rating);
        stream.WriteInt(amount);
    }
}
