/*
 * Applies one weapon coating effect, configured by damage type, duration and dice, the first time
 * it acts in Attack mode.
 */
using UnityEngine;
using System.Collections;


public class AI_WeaponCoating : CombatAI
{
    public DamageType coatingType = DamageType.Fire;
    public int coatingDuration = 120;
    public int coatingDamageDice = 3;
    
    private bool usedCoating = false;
    
    public override bool CheckInvoke(Combatant self, Combatant target)
    {
        if (self.CombatMode != CombatModeType.Attack)
             return false;
             
        return !usedCoating;
    }
    
    public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
        if (usedCoating == false)
        {
            InventoryItemWeapon weapon = self.Weapon;
            
            if (weapon != null)
            {
                Effect weaponCoating;

                // Poison uses its own effect type, which takes no damage type.
                if (coatingType == DamageType.Poison)
                {
                    weaponCoating = new EffectWeaponCoatingPoison(coatingDuration, coatingDamageDice);
                }
                else
                {
                    weaponCoating = new EffectWeaponCoating(coatingDuration, coatingType, coatingDamageDice);
                }
                
                self.ApplyEffect(weaponCoating);
                    
                yield return null;
            }
            
            // Set even when no weapon is equipped, so the behaviour gives up after a single
            // attempt.
            usedCoating = true;
        }
    }
}
