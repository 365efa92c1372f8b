public class SpellMissilePoison : SpellMissile
{   
    public int duration = 30; // In rounds

	public SpellMissilePoison() : base () 
    {
    }

    protected override void EventHit(Combatant caster, Combatant target)
    {
        // Add this revised index (so players can get at least one mana screen in from the poison)
        int revisedIndex = duration - Rules.GetPoisonDurationModifier(target);
        if (revisedIndex > 0)
        {
            Effect poison = new EffectPoison(revisedIndex, damageDice);
            target.ApplyEffect(poison);                
        }
    }
}
