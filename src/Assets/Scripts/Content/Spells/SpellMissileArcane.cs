/// <summary>
/// Arcane missile scaled by caster level. On spawn the caster gains 1 mana below level 3, 2 at
/// levels 3–5, 3 at 6–8 and 4 from 9. Damage dice add 0, 1, 2 or 3 over the base across the same
/// bands, so level 7 gives 3 mana and 2 extra dice.
/// </summary>
public class SpellMissileArcane : SpellMissile
{
	public SpellMissileArcane() : base ()  
	{
	}
    
    protected override void EventSpawn(Combatant caster)
    {   
        caster.ApplyMana(GetManaBonus(caster.GetLevel()));
    }

    public override int GetDamageDice(Combatant caster, Combatant target)
    {
        return base.GetDamageDice(caster, target) + GetDamageBonus(caster.GetLevel());
    }
    
    private int GetDamageBonus(int level)
    {
        if ( level < 3 )
            return 0; 
        if ( level < 6 )
            return 1;
        if ( level < 9 )
            return 2;
 
        return 3;
    }   
    
    private int GetManaBonus(int level)
    {
        if ( level < 3 )
            return 1; 
        if ( level < 6 )
            return 2;
        if ( level < 9 )
            return 3;
 
        return 4;
    }       
}
