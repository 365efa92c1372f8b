using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The effects active on a combatant
/// </summary>
public class EffectList
{
    private Combatant owner;
    private List<Effect> effects = new List<Effect>();

    public EffectList(Combatant owner)
    {
        this.owner = owner;
    }

    /// <summary>
    /// Starts the effect on the owner, shortened by the owner's resistance if it is harmful; it takes the
    /// place of an effect of the same kind
    /// </summary>
    public void Add(Effect e)
    {
        if (e.IsHarmful())
        {
            e.Reduce(owner.GetEffectReduction(e.Type));
        }
        if (e.Duration <= 0)
        {
            return;
        }

        for (int i = effects.Count - 1; i >= 0; i--)
        {
            if (e.Replaces(effects[i]))
            {
                Effect replaced = effects[i];
                effects.RemoveAt(i);
                replaced.End();
            }
        }

        effects.Add(e);
        e.Start(owner);
    }

    /// <summary>
    /// Ends every effect of the type
    /// </summary>
    public void Remove(EffectType type)
    {
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            if (i < effects.Count && effects[i].Type == type)
            {
                Effect removed = effects[i];
                effects.RemoveAt(i);
                removed.End();
            }
        }
    }

    public bool Contains(EffectType type)
    {
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].Type == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ends every effect
    /// </summary>
    public void Clear()
    {
        Effect[] ended = effects.ToArray();
        effects.Clear();
        for (int i = 0; i < ended.Length; i++)
        {
            ended[i].End();
        }
    }

    /// <summary>
    /// One second passes: each effect acts, and those whose time has run out end
    /// </summary>
    public void Tick()
    {
        Effect[] current = effects.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            // An earlier effect may have ended this one (the owner died).
            if (!effects.Contains(current[i]))
            {
                continue;
            }

            current[i].Tick();
            if (current[i].Duration <= 0 && effects.Remove(current[i]))
            {
                current[i].End();
            }
        }
    }

    /// <summary>
    /// The active effects with the time they have left, for saving
    /// </summary>
    public byte[] ToArray()
    {
        ByteStream stream = new ByteStream();
        stream.WriteInt(effects.Count);
        for (int i = 0; i < effects.Count; i++)
        {
            effects[i].Write(stream);
        }
        return stream.ToArray();
    }

    /// <summary>
    /// Replaces the active effects with saved ones, each started again for the time it had left
    /// </summary>
    public void FromArray(byte[] data)
    {
        Clear();

        ByteStream stream = new ByteStream(data);
        int count = stream.ReadInt();
        for (int i = 0; i < count; i++)
        {
            Effect e = Read(stream);
            if (e != null)
            {
                effects.Add(e);
                e.Start(owner);
            }
        }
    }

    private static Effect Read(ByteStream stream)
    {
        EffectType type = (EffectType)stream.ReadInt();
        int duration = stream.ReadInt();

        switch (type)
        {
            case EffectType.Stun: return new EffectStun(duration);
            case EffectType.Frozen: return new EffectFrozen(duration);
            case EffectType.Petrify: return new EffectPetrify(duration);
            case EffectType.Knockdown: return new EffectKnockdown(duration);
            case EffectType.SlowReaction: return new EffectSlowReaction(duration);
            case EffectType.SlowMovement: return new EffectSlowMovement(duration, stream.ReadInt());
            case EffectType.Curse: return new EffectCurse(duration, stream.ReadInt());
            case EffectType.Poison: return new EffectPoison(duration, stream.ReadInt());
            case EffectType.Burn: return new EffectBurn(duration, stream.ReadInt());
            case EffectType.Bleeding: return new EffectBleeding(duration, stream.ReadInt());
            case EffectType.Rage: return new EffectRage(duration, stream.ReadInt());
            case EffectType.FrontShield: return new EffectFrontShield(duration, stream.ReadInt());
            case EffectType.WeaponCoatingPoison: return new EffectWeaponCoatingPoison(duration, stream.ReadInt());
            case EffectType.ArcaneShield: return new EffectArcaneShield(duration, stream.ReadInt(), stream.ReadInt());
            case EffectType.WeaponCoating: return new EffectWeaponCoating(duration, (DamageType)stream.ReadInt(), stream.ReadInt());
            case EffectType.RatingChange: return new EffectRatingChange(duration, (RatingType)stream.ReadInt(), stream.ReadInt());
            case EffectType.SkillChange: return new EffectSkillChange(duration, (SkillType)stream.ReadInt(), stream.ReadInt());
            case EffectType.AbilityChange: return new EffectAbilityChange(duration, (AbilityType)stream.ReadInt(), stream.ReadInt());
        }

        return null;
    }
}
