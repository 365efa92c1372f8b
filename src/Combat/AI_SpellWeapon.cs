using UnityEngine;
using System.Collections;


public class AI_SpellWeapon : CombatAI
{
    public Spell spellRef;          // spell to use
    public string castAnimationName = null; // name of casing animation, or null if none
    
    /// <summary>
    /// With no weapon, the spell is always chosen.
    /// </summary>
    public override bool CheckInvoke(Combatant self, Combatant target)
    {
        // use this ai when the target is outside weapon range
        
        if (self.Weapon == null)
            return true;
        float dist = self.Weapon.GetWeaponRange();
        if (!Geometry.IsWithinDistance(self.transform.position, target.transform.position, dist))
            return true;
            
        return false;
    }
    
    protected override float GetMaximumAttackRange(Combatant self)
    {
        return spellRef.GetSpellRange();
    }
    
    public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
        // play casting animation and rotate towards target
        if (castAnimationName != null)
        {
            float castingTime = self.ActionPlayAnimation(castAnimationName);
                
            // Counts scaled frame time, so turning lasts the animation's length; a length of zero
            // or less skips straight to the cast.
            for (float timeElapesed = 0.0f; timeElapesed < castingTime; )
            {
                timeElapesed += Time.deltaTime;
                
                if (target != null)
                {
                    self.RotateTowards(target.transform.position);
                }
                
                yield return new WaitForEndOfFrame();
            }
        }
        
        // Casts only after the animation, and waits for the cast to finish before the attack ends.
        yield return StartCoroutine(spellRef.Cast(self, target));
    }
}
