/*
 * Boss behaviour whose turns follow a fixed priority: restore the arcane shield, then heal, then
 * teleport on every third remaining turn, otherwise cast the ice spell at the target. Each turn
 * takes at most one action. The teleport draws its destination from the waypoint array and faces
 * the target on arrival, while attackCounter carries the teleport rhythm between turns.
 */
using UnityEngine;
using System.Collections;


public class AI_Salazar : CombatAI
{
    public SpellIceBolt mySpell;
    public Spell arcaneShieldSpell;
    public GameObject teleportVfx;
    public GameObject[] waypoints;
    
    /// <summary>
    /// Counts the turns that reached the teleport check; reset to 0 when a teleport fires.
    /// </summary>
    private int attackCounter = 0;
    
    public override bool CheckInvoke(Combatant self, Combatant target)
    {
        return true;
    }
    
    protected override float GetMaximumAttackRange(Combatant self)
    {
        // Uses the ice spell's reach when one is assigned, otherwise 20 units.
        if (mySpell != null)
            return mySpell.GetSpellRange();

        return 20.0f;
    }
    
    public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
        bool actionTaken = false;
        
        if (actionTaken == false && self.GetHasEffect(EffectType.ArcaneShield) == false)
        {
            actionTaken = true;
            
            yield return StartCoroutine(CastArcaneShield(self));
        }
        
        if (actionTaken == false && CanCastHealSpell(self, 2))
        {
            actionTaken = true;
            
            yield return StartCoroutine(CastHealSpell(self));
        }
        
        // Because of short-circuit evaluation, the counter only advances on turns that neither
        // shielded nor healed. Starting from 0, the first two turns that reach here count 1 and 2
        // and cast the ice beam; the third counts 3, teleports and resets the counter.
        if (actionTaken == false && ++attackCounter >= 3)
        {
            attackCounter = 0;
            actionTaken = true;
            
            yield return StartCoroutine(Teleport(self, target));
        }
        
        if (actionTaken == false)
        {
            yield return StartCoroutine(CastIceBeam(self, target));
        }
    }
    
    private IEnumerator CastArcaneShield(Combatant self)
    {
        yield return StartCoroutine(arcaneShieldSpell.PlayCastAnimation((Character)self, (Character)null));
        
        if (self.Alive == true)
        {
            yield return StartCoroutine(arcaneShieldSpell.Cast(self));
        }
    }
    
    private IEnumerator CastIceBeam(Combatant self, Combatant target)
    {
        yield return StartCoroutine(mySpell.PlayCastAnimation((Character)self, (Character)target));
        
        if (self.Alive == true)
        {
            yield return StartCoroutine(mySpell.Cast(self, target));
        }
    }
    
    private IEnumerator Teleport(Combatant self, Combatant target)
    {
        GameObject poof = VisualEffect.ApplyAtLocation(self.transform.position, VisualEffectType.Teleport, 0.0f);
        
        float duration = self.Animations.PlayCastSpell();
        yield return new WaitForSeconds(duration);
        
        VisualEffect.Stop(poof);
        Object.Destroy(poof, 1.0f);
        
        // Nothing is moved if the caster died during the cast animation or no safe waypoint is
        // returned; the departure effect has already played either way.
        if (self.Alive == true)
        {
            GameObject wp = Script.FindSafeTeleportWaypoint(waypoints);
        
            if (wp != null)
            {
                poof = VisualEffect.ApplyAtLocation(wp.transform.position, VisualEffectType.Teleport, 0.0f);
                yield return new WaitForSeconds(0.5f);
                
                self.transform.position = new Vector3(wp.transform.position.x, wp.transform.position.y, wp.transform.position.z);
                
                // Turns to face the target after arriving; with no target it keeps its previous
                // rotation.
                if (target != null)
                {
                    self.transform.LookAt(target.transform.position);
                }
                
                yield return new WaitForSeconds(0.5f);
                
                VisualEffect.Stop(poof);
                Object.Destroy(poof, 1.0f);
            }
        }
    }
}
