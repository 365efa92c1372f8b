/*
 * Burrowing creature behaviour that chooses each turn between a bite, a short-range spray and a
 * longer-range spit. On every seventh turn it instead hides, relocates and re-emerges. The bite
 * path swivels this object toward the target through TrackTarget, both before and after the
 * weapon's contact time. ShowSandmaw wraps both hiding and emerging in the emerge visual effect,
 * sound and animation, and attackCounter carries the relocation rhythm across turns.
 */
using UnityEngine;
using System.Collections;


public class AI_Sandmaw : CombatAI
{
    public Spell mySandSpraySpell;
    public Spell mySandSpitSpell;
    public GameObject[] waypoints;
    public GameObject vfxEmergeRef;
    public AudioClip sfxAppear;
    public AudioClip sfxDisappear;
    
    private int attackCounter = 0;
    
    public override bool CheckInvoke(Combatant self, Combatant target)
    {
        return true;
    }
    
    protected override float GetMaximumAttackRange(Combatant self)
    {
        // Maximum reach is the spit spell's range, so that spell must be assigned.
        return mySandSpitSpell.GetSpellRange();
    }
    
    public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
        attackCounter++;
        
        // every seventh attack, jump to a new spawn point to surprise the player
        if (attackCounter >= 7)
        {
            // The counter runs 1 to 6 on normal turns; the seventh resets it to 0 and relocates
            // instead of attacking.
            attackCounter = 0;
            
            yield return StartCoroutine(ShowSandmaw(self, false));
            
            GameObject wp = Script.FindSafeTeleportWaypoint(waypoints);
            if (wp != null)
            {
                // Moves this component's transform; if no safe waypoint is found, the creature
                // re-emerges where it hid.
                transform.position = wp.transform.position;
            }
            
            yield return new WaitForSeconds(1.0f);
            
            // Faces the player character, not the passed target, before surfacing.
            self.FaceTowards(Player.Character.transform.position);
            
            yield return StartCoroutine(ShowSandmaw(self, true));
        }
        else
        {
            bool isWithinBiteRange = Geometry.IsWithinDistance(self.transform.position, target.transform.position, self.Weapon.GetWeaponRange());
            bool isWithinSprayRange = Geometry.IsWithinDistance(self.transform.position, target.transform.position, mySandSpraySpell.GetSpellRange());
            
            // Integer Random.Range excludes its upper bound, so it yields 1 or 2, and a target in
            // bite range is bitten half the time. The other half falls through to spray or spit.
            if (isWithinBiteRange == true && Random.Range(1, 3) == 1)
            {
                AttackInfoType attackInfo = self.Weapon.Attack(self, null, target);
                
                float animTime = self.Weapon.Animate(self, target, attackInfo);
                float impactTime = self.Weapon.GetAnimationContactTime(attackInfo);
        
                // track the target during startup of attack animation, fire and track during remainder of animation
                yield return StartCoroutine(TrackTarget(target.transform, impactTime));

                if (self.Alive == true)
                {
                    self.Weapon.Fire(self, attackInfo, target);
                    
                    // Remaining animation time after contact. For example, a 1.5 s animation with
                    // contact at 0.6 s tracks for another 0.9 s, then waits 2 s more.
                    float animDur = animTime - impactTime;
                    yield return StartCoroutine(TrackTarget(target.transform, animDur));
        
                    yield return new WaitForSeconds(2.0f);
                }
            }
            else if (isWithinSprayRange == true)
            {
                yield return StartCoroutine(mySandSpraySpell.Cast(self, target));
            }
            else
            {
                yield return StartCoroutine(mySandSpitSpell.Cast(self, target));
            }
        }
    }
    
    private IEnumerator ShowSandmaw(Combatant sandmaw, bool isVisible)
    {
        // spawn vfx
        VisualEffect.Start(vfxEmergeRef);
        
        if (isVisible == false)
        {
            // play hide audio
            sandmaw.ActionPlaySound(sfxDisappear);
            
            // play hide animation
            float delay = sandmaw.ActionPlayAnimation("c-hub1_c-hide1");
            yield return new WaitForSeconds(delay);
            
            sandmaw.Show(false);
        }
        else
        {
            sandmaw.Show(true);
            // Start is invoked on the combatant again after it is shown.
            sandmaw.Start();
            
            // play show audio
            sandmaw.ActionPlaySound(sfxAppear);
            
            // play show animation
            float delay = sandmaw.Animations.Play("c-hide1_c-hub1", WrapMode.Once);
            yield return new WaitForSeconds(delay);
        }
        
        VisualEffect.Stop(vfxEmergeRef);
    }
    
    private IEnumerator TrackTarget(Transform target, float duration)
    {
        // Turns toward the target every frame until the duration elapses; a zero or negative
        // duration returns without turning.
        float endTime = Time.time + duration;
        while (Time.time < endTime)
        {
            transform.LookAt(target);
            yield return new WaitForEndOfFrame();
        }
    }
}
