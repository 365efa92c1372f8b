/*
 * Consumable-item behaviour that drinks a healing potion or applies a weapon coating from the
 * combatant's Inventory component. CheckInvoke, SelectCombatMode and AttackTarget share the same
 * Can tests, so the behaviour is offered only in Attack mode and only when some item applies.
 * SelectCombatMode pulls a defending combatant into Attack mode when a potion would help.
 * AttackTarget acts in the order potion, poison coating, other coating, removing the item it used.
 */
using UnityEngine;
using System.Collections;


public class AI_UseInventoryItems : CombatAI
{
    private Inventory myInventory;

    public void Awake()
    {
        // Left null when no Inventory component is present; every Can test then returns false,
        // which keeps AttackTarget from ever reaching myInventory.
        myInventory = GetComponent(typeof(Inventory)) as Inventory;
    }
    
    public override bool CheckInvoke(Combatant self, Combatant target)
    {
        if (self.CombatMode != CombatModeType.Attack)
            return false;
    
        if (CanUseHealingPotion(self))
        {
            return true;
        }
        
        if (CanUseWeaponPoison(self))
        {
            return true;
        }
        
        if (CanUseWeaponCoating(self))
        {
            return true;
        }
        
        return false;
    }

    public override CombatModeType SelectCombatMode(Combatant self, CombatModeType currentMode)
    {
        // Switching to Attack here is what lets CheckInvoke accept a low-health defender.
        if (currentMode == CombatModeType.Defend && CanUseHealingPotion(self))
        {
            return CombatModeType.Attack;
        }

        return base.SelectCombatMode(self, currentMode);
    }

    public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
        // Only the first applicable branch runs, so a low-health combatant drinks even when
        // coatings are available.
        if (CanUseHealingPotion(self))
        {
            InventoryItemPotion potion = myInventory.GetInventoryItem("it_po_healing") as InventoryItemPotion;
            
            // If the item found is not a potion, nothing is consumed and the turn ends at once.
            if (potion != null)
            {
                self.ActionDrink(potion);
                
                myInventory.TakeInventoryItem("it_po_healing");
                
                yield return new WaitForSeconds(2.0f);
            }
        }
        else if (CanUseWeaponPoison(self))
        {
            InventoryItemCoatingPoison coating = SelectPoisonCoating(self);
            
            if (coating != null)
            {
                // The coating item's duration and dice are copied into a new effect before the
                // item is taken from the inventory.
                EffectWeaponCoatingPoison effect = new EffectWeaponCoatingPoison(coating.duration, coating.damageDice);
                self.ApplyEffect(effect);
                
                myInventory.TakeInventoryItem(coating.name);
                
                yield return null;
            }
        }
        else if (CanUseWeaponCoating(self))
        {
            InventoryItemCoating coating = SelectWeaponCoating(self);
            
            if (coating != null)
            {
                EffectWeaponCoating effect = new EffectWeaponCoating(coating.duration, coating.damageType, coating.damageDice);
                self.ApplyEffect(effect);
                
                myInventory.TakeInventoryItem(coating.name);
                
                yield return null;
            }
        }
    }   
    
    private bool CanUseHealingPotion(Character self)
    {
        // Health must be strictly below half of maximum; at exactly half, no potion is used.
        if (myInventory != null && self.GetHealthPoints() < self.GetMaxHealthPoints() / 2)
        {
            if (myInventory.ContainsItem("it_po_healing"))
            {
                return true;
            }
        }
        return false;
    }
    
    private bool CanUseWeaponPoison(Character self)
    {
        if (myInventory != null)
        {
            if (myInventory.ContainsItem("it_po_coating_poison1"))
            {
                return true;
            }
            else if (myInventory.ContainsItem("it_po_coating_poison2"))
            {
                return true;
            }
            else if (myInventory.ContainsItem("it_po_coating_poison3"))
            {
                return true;
            }
        }
        
        return false;
    }
    
    private bool CanUseWeaponCoating(Character self)
    {
        if (myInventory != null)
        {
            if (myInventory.ContainsItem("it_po_coating_acid"))
            {
                return true;
            }
            else if (myInventory.ContainsItem("it_po_coating_fire"))
            {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Fire is preferred over acid when both are carried; an item matched by name that is not an
    /// InventoryItemCoating yields null.
    /// </summary>
    private InventoryItemCoating SelectWeaponCoating(Character self)
    {   
        InventoryItemCoating coating = null;
        
        coating = myInventory.GetInventoryItem("it_po_coating_fire") as InventoryItemCoating;
        if (coating != null)
        {
            return coating;
        }
        
        coating = myInventory.GetInventoryItem("it_po_coating_acid") as InventoryItemCoating;
        if (coating != null)
        {
            return coating;
        }
        
        return null;
    }
    
    /// <summary>
    /// Tries poison3, then poison2, then poison1, returning the first that exists and is a poison
    /// coating.
    /// </summary>
    private InventoryItemCoatingPoison SelectPoisonCoating(Character self)
    {   
        InventoryItemCoatingPoison coating = null;
        
        coating = myInventory.GetInventoryItem("it_po_coating_poison3") as InventoryItemCoatingPoison;
        if (coating != null)
        {
            return coating;
        }
        
        coating = myInventory.GetInventoryItem("it_po_coating_poison2") as InventoryItemCoatingPoison;
        if (coating != null)
        {
            return coating;
        }
        
        coating = myInventory.GetInventoryItem("it_po_coating_poison1") as InventoryItemCoatingPoison;
        if (coating != null)
        {
            return coating;
        }
        
        return null;
    }
}
