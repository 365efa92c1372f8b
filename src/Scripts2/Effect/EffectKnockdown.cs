using UnityEngine;

/// <summary>
/// The combatant lies on the ground (Combatant.Knockdown throws it down) and gets up when the effect ends
/// </summary>
public class EffectKnockdown : Effect
{
    public EffectKnockdown(int duration) : base(duration)
    {
    }

    public override EffectType Type
    {
        get { return EffectType.Knockdown; }
    }

    protected override void OnEnd()
    {
        if (target.Alive)
        {
            target.Animations.PlayAwaken();
        }
    }
}
