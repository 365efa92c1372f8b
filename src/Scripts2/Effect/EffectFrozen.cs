using UnityEngine;

/// <summary>
/// The combatant is frozen solid: it can't move or act, can't be knocked back, and a blunt blow shatters it
/// </summary>
public class EffectFrozen : Effect
{
    public EffectFrozen(int duration) : base(duration)
    {
    }

    public override EffectType Type
    {
        get { return EffectType.Frozen; }
    }

    protected override void OnStart()
    {
        target.ActionStop(false);
        target.Animations.Freeze(true);
        SkinEffect.Add(target, GameMaterialType.Frozen);
    }

    protected override void OnEnd()
    {
        target.Animations.Freeze(false);
        SkinEffect.Remove(target, GameMaterialType.Frozen);
    }
}
