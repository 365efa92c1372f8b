/*
 * Configurable caster behaviour. Each turn it restores the arcane shield if one is assigned and
 * missing, otherwise heals when allowed, otherwise casts its main spell at the target. At most one
 * of the three runs per turn, and castAnimation is passed to every cast animation.
 */
using UnityEngine;
using System.Collections;


public class AI_SpellCaster : CombatAI
{
    public Spell mySpell;
    public Spell arcaneShieldSpell;
    public string castAnimation;
    public int healSpells = 0;
    public float maximumSpellRange = 10.0f;
    
    public override bool CheckInvoke(Combatant self, Combatant target)
    {
        return true;
    }
    
    protected override float GetMaximumAttackRange(Combatant self)
    {
        // A maximumSpellRange of zero or less defers to the main spell's own range; the default is
        // 10 units.
        if (maximumSpellRange <= 0.0f)
            return mySpell.GetSpellRange();
        else
            return maximumSpellRange;
    }
    
    public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
        bool actionTaken = false;
        
        if (arcaneShieldSpell != null && self.GetHasEffect(EffectType.ArcaneShield) == false)
        {
            actionTaken = true;
            // Turns toward the combatant's own Target, which may differ from the target argument,
            // before shielding.
            if (self.Target != null)
            {
                yield return StartCoroutine(self.TurnTowards(self.Target.transform.position, Constants.ROTATION_SPEED_NORMAL));
            }
            
            if (self.Alive == true)
            {
                yield return StartCoroutine(CastArcaneShield(self));
            }
        }
        
        if (actionTaken == false && CanCastHealSpell(self, healSpells))
        {
            actionTaken = true;
            
            yield return StartCoroutine(CastHealSpell(self, castAnimation));
        }
        
        if (actionTaken == false && mySpell != null)
        {
            // An empty animation name is replaced by null before the main spell's cast animation,
            // and the field keeps null on later turns.
            if (castAnimation == string.Empty)
            {
                castAnimation = null;
            }
            
            yield return StartCoroutine(mySpell.PlayCastAnimation((Character)self, (Character)target, castAnimation));
            
            if (self.Alive == true)
            {
                yield return StartCoroutine(mySpell.Cast(self, target));
            }
        }
    }
    
    private IEnumerator CastArcaneShield(Combatant self)
    {
        yield return StartCoroutine(arcaneShieldSpell.PlayCastAnimation((Character)self, (Character)null, castAnimation));
        
        if (self.Alive == true)
        {
            yield return StartCoroutine(arcaneShieldSpell.Cast(self));
        }
    }
}
