using UnityEngine;

/// <summary>
/// The combatant is caught off guard: an enemy waits longer before joining a fight
/// </summary>
public class EffectSlowReaction : Effect
{
    public EffectSlowReaction(int duration) : base(duration)
    {
    }

    public override EffectType Type
    {
        get { return EffectType.SlowReaction; }
    }
}
