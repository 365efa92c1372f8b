/// <summary>
/// On hit, slows the target with an EffectSlowMovement built from 1 and 50.
/// </summary>
public class SpellMissileIce : SpellMissile
{   
	public SpellMissileIce() : base ()  
	{
	}

    protected override void EventHit(Combatant caster, Combatant target)
    {
        EffectSlowMovement iEffect = new EffectSlowMovement(1, 50);
        target.ApplyEffect((Effect)iEffect);
    }
}
