/*
 * Scripted boss behaviour that picks one turn's actions based on how close the player is, whether
 * it has a shield, whether it can heal, and a shared plot flag. AttackTarget does nothing unless
 * both attack waypoints are set. When the player is within 15 units, it teleports to the waypoint
 * farther from its current spot, and it recasts the arcane shield whenever that effect is missing,
 * even on a turn that teleported. Healing and the flame wave are considered only when neither of
 * those ran. The flame wave alternates through the NPC_RAMASH AttackState flag, so it fires on
 * every other idle turn, aimed using the waypoint nearest this object.
 */
using UnityEngine;
using System.Collections;


public class AI_Ramash : CombatAI
{
    public Spell mySpell;
    public Spell arcaneShieldSpell;
    public GameObject attackWaypoint1;
    public GameObject attackWaypoint2;
    
    public override bool CheckInvoke(Combatant self, Combatant target)
    {
        return true;
    }
    
    protected override float GetMaximumAttackRange(Combatant self)
    {
        // Fixed reach of 100 units, independent of either spell's own range.
        return 100.0f;
    }
    
    public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
        bool actionTaken = false;
        
        if (attackWaypoint1 != null && attackWaypoint2 != null)
        {
            if (IsPlayerClose())
            {
                GameObject wp = GetTeleportDestination();

                if (wp != null)
                {            
                    // The two-second pause happens only when a safe destination was found;
                    // otherwise the turn continues with no delay.
                    yield return new WaitForSeconds(2.0f);
                        
                    yield return StartCoroutine(CastTeleport(self, wp));
                    actionTaken = true;
                }
            }
                        
            // Not guarded by actionTaken, so a turn that teleported can also cast the shield.
            if (self.GetHasEffect(EffectType.ArcaneShield) == false)
            {
                yield return StartCoroutine(CastArcaneShield(self));
                actionTaken = true;
            }
            
            if (actionTaken == false && CanCastHealSpell(self, 2))
            {
                yield return StartCoroutine(CastHealSpell(self, null));
                actionTaken = true;
            }
            
            if (actionTaken == false)
            {
                // State 0 casts and sets the flag to 1; state 1 resets it to 0 without attacking.
                // Starting from 0, four idle turns therefore go cast, skip, cast, skip. The flag
                // lives in the shared plot table, not on this object.
                int state = PlotTable.GetPlotFlag("NPC_RAMASH", "AttackState");
                if (state == 0)
                {
                    PlotTable.SetPlotFlag("NPC_RAMASH", "AttackState", 1);
                    
                    yield return StartCoroutine(CastFlameWave(self, target));
                }
                else
                {
                    PlotTable.SetPlotFlag("NPC_RAMASH", "AttackState", 0);
                }
            }
        }
    }
    
    private IEnumerator CastArcaneShield(Combatant self)
    {
        // The shield is applied only if the caster survived its cast animation.
        yield return StartCoroutine(arcaneShieldSpell.PlayCastAnimation((Character)self, (Character)null));
        
        if (self.Alive == true)
        {
            yield return StartCoroutine(arcaneShieldSpell.Cast(self));
        }
    }
    
    private IEnumerator CastTeleport(Combatant self, GameObject wp)
    {
        GameObject poof = VisualEffect.ApplyAtLocation(self.transform.position, VisualEffectType.Teleport, 0.0f);
        
        float duration = self.Animations.PlayCastSpell();
        yield return new WaitForSeconds(duration);
        
        VisualEffect.Stop(poof);
        Object.Destroy(poof, 1.0f);
        
        // Safety is checked again on arrival because the waypoint was approved before the cast
        // animation and wait.
        if (self.Alive == true && Script.IsTeleportSafe(wp.transform.position) == true)
        {
            poof = VisualEffect.ApplyAtLocation(wp.transform.position, VisualEffectType.Teleport, 0.0f);
            yield return new WaitForSeconds(0.5f);
            
            // Position is copied component by component, and rotation is taken from the waypoint,
            // so the caster ends up facing the way the waypoint faces.
            self.transform.position = new Vector3(wp.transform.position.x, wp.transform.position.y, wp.transform.position.z);
            self.transform.rotation = wp.transform.rotation;
            
            yield return new WaitForSeconds(0.5f);
            
            VisualEffect.Stop(poof);
            Object.Destroy(poof, 1.0f);
        }
    }
    
    private IEnumerator CastFlameWave(Combatant self, Combatant target)
    {
        yield return StartCoroutine(mySpell.PlayCastAnimation((Character)self, (Character)null));
        
        if (self.Alive == true)
        {
            // Facing is set from the nearer waypoint's rotation rather than toward the target,
            // just before the spell is cast.
            self.transform.rotation = GetCurrentWaypoint().transform.rotation;
            yield return StartCoroutine(mySpell.Cast(self, target));
        }
    }
    
    private bool IsPlayerClose()
    {
        // Distance is measured from this component's transform to the player character, with a
        // 15-unit threshold.
        return Geometry.IsWithinDistance(transform.position, Player.Character.transform.position, 15.0f);
    }
    
    private GameObject GetCurrentWaypoint()
    {
        float dist1 = Vector3.Distance(attackWaypoint1.transform.position, transform.position);
        float dist2 = Vector3.Distance(attackWaypoint2.transform.position, transform.position);
        
        // Ties go to the second waypoint.
        if (dist1 < dist2)
        {
            return attackWaypoint1;
        }
        else
        {
            return attackWaypoint2;
        }
    }
    
    private GameObject GetTeleportDestination()
    {
        float dist1 = Vector3.Distance(attackWaypoint1.transform.position, transform.position);
        float dist2 = Vector3.Distance(attackWaypoint2.transform.position, transform.position);
        
        // Picks the waypoint opposite the nearer one; with distances 3 and 20 it tries waypoint 2.
        // Returns null when that waypoint is unsafe, rather than falling back to the nearer one.
        if (dist1 < dist2)
        {
            if (Script.IsTeleportSafe(attackWaypoint2.transform.position) == true)
            {
                return attackWaypoint2;
            }
        }
        else
        {
            if (Script.IsTeleportSafe(attackWaypoint1.transform.position) == true)
            {
                return attackWaypoint1;
            }
        }
        
        return null;
    }
}
