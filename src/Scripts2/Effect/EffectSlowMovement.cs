/*
 * Sets the combatant's speed factor from a whole percentage on start and sets it back to 1 on end.
 */
using UnityEngine;

/// <summary>
/// The combatant moves at a percentage of its speed
/// </summary>
public class EffectSlowMovement : Effect
{
    private int speedPercent;

    public EffectSlowMovement(int duration, int speedPercent) : base(duration)
    {
        this.speedPercent = speedPercent;
    }

    public override EffectType Type
    {
        get { return EffectType.SlowMovement; }
    }

    protected override void OnStart()
    {
        // Dividing by 100f keeps the fraction, so 50 gives 0.5 rather than 0.
        target.ApplySpeedAdjustment(speedPercent / 100f);
    }

    protected override void OnEnd()
    {
        target.ApplySpeedAdjustment(1f);
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt(speedPercent);
    }
}
