/// <summary>
/// On hit, applies an EffectRatingChange to the target's Armour rating, built with the values 10
/// and -1.
/// </summary>
public class SpellMissileAcid : SpellMissile
{
	public SpellMissileAcid() : base ()  
	{
	}

    protected override void EventHit(Combatant caster, Combatant target)
    {
        EffectRatingChange ratingArmor = new EffectRatingChange(10, RatingType.Armour, -1);        
        target.ApplyEffect((Effect)ratingArmor);    
    }
}
