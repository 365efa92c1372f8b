using UnityEngine;
public class SpellMissileAlienSpit : SpellMissile
{       
    public int manaDrainDice = 5;
    public int poisonDuration = 30; // In rounds
    public int poisonDamageDice = 5;

	public SpellMissileAlienSpit() : base ()
	{        
    }

    protected override void EventHit(Combatant caster, Combatant target)
    {       
        // Mana drains
		int manaDrain = Rules.d2(manaDrainDice);
        target.ApplyMana(-manaDrain);        
        
        // Damage over time - add this revised index (so players can get at least one mana screen in from the poison)      
        int duration = poisonDuration - Rules.GetPoisonDurationModifier(target);
        if (duration > 0)
        {
            Effect poison = new EffectPoison(duration, poisonDamageDice);
            target.ApplyEffect(poison); 
        }

        // Curse damage to others close to the target
        Collider[] nearby = Physics.OverlapSphere(target.transform.position, 10f, caster.GetAttackLayer());
        for (int i = 0; i < nearby.Length; i++)
        {
            Combatant other = nearby[i].transform.root.gameObject.GetComponent(typeof(Combatant)) as Combatant;
            if ( other != null && other != target && Rules.IsDamagePossible(caster, other) )
            {
                other.Animations.PlayDamage();
                Damage[] curseDamage = Damage.Array(DamageType.Curse, 4);
                other.ApplyDamage(caster, curseDamage, DeathType.Normal);
                VisualEffect.ApplyToCreature(other, ModelNodeType.Chest, VisualEffectType.ImpactCurse, 2.0f);
            }
        }
    }
}
