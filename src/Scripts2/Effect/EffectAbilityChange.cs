/*
 * Adds a signed amount to one ability score on start and subtracts it on end; EffectList.Add ends
 * any older change to the same ability before starting this one, so such changes do not stack.
 */
using UnityEngine;

/// <summary>
/// Raises or lowers one of the combatant's ability scores for a while
/// </summary>
public class EffectAbilityChange : Effect
{
    private AbilityType ability;
    private int amount;

    public EffectAbilityChange(int duration, AbilityType ability, int amount) : base(duration)
    {
        this.ability = ability;
        this.amount = amount;
    }

    public override EffectType Type
    {
        get { return EffectType.AbilityChange; }
    }

    public override bool IsHarmful()
    {
        // Only a negative amount counts as harmful, so only a lowering is shortened by the owner's
        // resistance.
        return amount < 0;
    }

    public override bool Replaces(Effect other)
    {
        return other is EffectAbilityChange && ((EffectAbilityChange)other).ability == ability;
    }

    protected override void OnStart()
    {
        target.ApplyAbilityAdjustment(ability, amount);
    }

    protected override void OnEnd()
    {
        target.ApplyAbilityAdjustment(ability, -amount);
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt((int)ability);
        stream.WriteInt(amount);
    }
}
