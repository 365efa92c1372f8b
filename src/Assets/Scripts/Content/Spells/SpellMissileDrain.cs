/// <summary>
/// On hit, lowers the target's mana by Rules.d2 rolled with the missile's damageDice.
/// </summary>
public class SpellMissileDrain : SpellMissile
{
	public SpellMissileDrain() : base ()  
	{
	}

    protected override void EventHit(Combatant caster, Combatant target)
    {
		int manaDrain = Rules.d2(damageDice);
        target.ApplyMana(-manaDrain);
    }
}
