/*
 * Shifts one skill rank by a signed amount, applied on start and reversed on end; only negative
 * amounts are harmful and get shortened by the owner's resistance.
 */
using UnityEngine;

/// <summary>
/// Raises or lowers one of the combatant's skill ranks for a while
/// </summary>
public class EffectSkillChange : Effect
{
    private SkillType skill;
    private int amount;

    public EffectSkillChange(int duration, SkillType skill, int amount) : base(duration)
    {
        this.skill = skill;
        this.amount = amount;
    }

    public override EffectType Type
    {
        get { return EffectType.SkillChange; }
    }

    public override bool IsHarmful()
    {
        return amount < 0;
    }

    public override bool Replaces(Effect other)
    {
        // Matching on skill means a new change to the same skill ends the old one before it
        // starts, so they do not stack.
        return other is EffectSkillChange && ((EffectSkillChange)other).skill == skill;
    }

    protected override void OnStart()
    {
        target.ApplySkillAdjustment(skill, amount);
    }

    protected override void OnEnd()
    {
        target.ApplySkillAdjustment(skill, -amount);
    }

    public override void Write(ByteStream stream)
    {
        base.Write(stream);
        stream.WriteInt((int)skill);
        stream.WriteInt(amount);
    }
}
