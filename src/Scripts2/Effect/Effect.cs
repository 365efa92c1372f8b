using UnityEngine;

/// <summary>
/// Something lasting that acts on a combatant: a stun, a poison, a blessing. It is held in the combatant's
/// EffectList, starts when added, ticks once a second and ends when its duration (in seconds) runs out.
/// </summary>
public abstract class Effect
{
    protected int duration;
    protected Combatant target;

    protected Effect(int duration)
    {
        this.duration = duration;
    }

    /// <summary>
    /// The kind of effect
    /// </summary>
    public abstract EffectType Type { get; }

    /// <summary>
    /// The seconds left
    /// </summary>
    public int Duration
    {
        get { return duration; }
    }

    /// <summary>
    /// Whether the effect harms its target, so that the target's resistance to it shortens it
    /// </summary>
    public virtual bool IsHarmful()
    {
        return true;
    }

    /// <summary>
    /// Whether the effect takes the place of the other when both are put on one combatant
    /// </summary>
    public virtual bool Replaces(Effect other)
    {
        return other.Type == Type;
    }

    /// <summary>
    /// Shortens the effect by a percentage of its duration
    /// </summary>
    public void Reduce(int percent)
    {
        duration -= duration * percent / 100;
    }

    /// <summary>
    /// Plays the sound that announces the effect on the player; effects are silent unless they have one
    /// </summary>
    public virtual void PlaySound()
    {
    }

    public void Start(Combatant combatant)
    {
        target = combatant;
        OnStart();
    }

    public void Tick()
    {
        duration--;
        OnTick();
    }

    public void End()
    {
        OnEnd();
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnTick()
    {
    }

    protected virtual void OnEnd()
    {
    }

    /// <summary>
    /// Writes the type, the seconds left and the arguments the effect was made with
    /// </summary>
    public virtual void Write(ByteStream stream)
    {
        stream.WriteInt((int)Type);
        stream.WriteInt(duration);
    }

    /// <summary>
    /// Deals a roll of damage over time: once every five seconds
    /// </summary>
    protected void ApplyPeriodicDamage(DamageType damageType, int damageDice, VisualEffectType vfx)
    {
        if (duration % 5 == 0 && target.Alive)
        {
            VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, vfx, 1f);
            target.ApplyDamage(null, Damage.Array(damageType, Rules.d2(damageDice)), DeathType.Normal);
        }
    }
}
