using UnityEngine;

/// <summary>
/// The combatant is turned to stone: it can't move or act
/// </summary>
public class EffectPetrify : Effect
{
    public EffectPetrify(int duration) : base(duration)
    {
    }

    public override EffectType Type
    {
        get { return EffectType.Petrify; }
    }

    protected override void OnStart()
    {
        target.ActionStop(false);
        target.Animations.Freeze(true);
        SkinEffect.Add(target, GameMaterialType.Stone);
    }

    protected override void OnEnd()
    {
        target.Animations.Freeze(false);
        SkinEffect.Remove(target, GameMaterialType.Stone);
    }
}
