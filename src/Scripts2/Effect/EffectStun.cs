using UnityEngine;

/// <summary>
/// The combatant is dazed: it stands still and can neither move nor act
/// </summary>
public class EffectStun : Effect
{
    public EffectStun(int duration) : base(duration)
    {
    }

    public override EffectType Type
    {
        get { return EffectType.Stun; }
    }

    protected override void OnStart()
    {
        target.ActionStop(false);
        target.Animations.Lock(true);
        VisualEffect.ApplyToCreature(target, ModelNodeType.Crown, VisualEffectType.Stun, duration);
    }

    protected override void OnEnd()
    {
        target.Animations.Lock(false);
    }
}
