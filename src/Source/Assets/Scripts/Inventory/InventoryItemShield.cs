/*
 * Handles a shield that fills the player character's shield slot and can spawn a hand-held model.
 * Equipping and unequipping only happen when CanPlayerChangeGear allows it. Equipping unequips the
 * current shield and any two-handed weapon, stores this shield in the slot and runs the base equip
 * step. Unequipping runs the base step, clears the slot and calls ValidateEquipment. The shield
 * type sets the display name, the required Shield skill rank and the restriction text, and
 * CanEquip compares the character's rank with that requirement.
 */
using UnityEngine;

public class InventoryItemShield : InventoryItem
{
    public ShieldType       shieldType;
    public MaterialType		material;
    public int              baseDefense;
    public GameObject       Model;

    public SoundSetShield   soundSet;

    #region Properties

    public override ItemClassificationType Classification
    {
        get { return ItemClassificationType.Weapon; }
    }

    /// <summary>
    /// Shield types other than the three listed fall back to the base type name.
    /// </summary>
    public override string Type
    {
        get { 
            switch (shieldType) {
                case ShieldType.Buckler: return("Buckler Shield");
                case ShieldType.Medium:  return("Medium Shield");
                case ShieldType.Large:   return("Large Shield");
            }

            return (base.Type); 
        }
    }

    public override string Description
    {
        // The block rating, formatted by Rules.GetDisplayValue, sits on its own line above the
        // base description.
        get { return("Block Rating: " + Rules.GetDisplayValue(this.baseDefense) + System.Environment.NewLine + base.Description); }
    }

    public override string Requirements
    {
        get { return("Required Skill Rank: " + this.GetRequiredShieldRank().ToString()); }
    }

    #endregion

    #region Behaviors

    /// <summary>
    /// Spawns a copy of Model at the hand's position and rotation, parents it to the hand so it
    /// follows the hand, and moves it to the hand's layer. Returns null when the hand or Model is
    /// missing.
    /// </summary>
    public GameObject Grasp(Transform hand)
    {
        GameObject model = null;

        if (hand != null && Model != null)
        {
            model = Instantiate(Model, hand.position, hand.rotation) as GameObject;
            if (model != null)
            {
                model.transform.parent = hand;
                model.gameObject.layer = hand.gameObject.layer;
            }
        }

        return (model);
    }

    public override void Equip()
    {
        // Can't change gear while combat is taking place.
        if (this.CanPlayerChangeGear())
        {
            // The old shield leaves through its own Unequip, so its base unequip step runs before
            // the slot is overwritten.
            if (Player.Character.Shield != null)
            {
                Player.Character.Shield.Unequip();
            }

            // Unequip the conflicting two-handed weapon.
            if (Player.Character.Weapon != null && Player.Character.Weapon.GetIsTwoHanded())
            {
                Player.Character.Weapon.Unequip();
            }

            Player.Character.Shield = this;
            base.Equip();
        }
    }

    public override void Unequip()
    {
        // Can't change gear while combat is taking place.
        if (this.CanPlayerChangeGear())
        {
            base.Unequip();

            // Unequip the existing shield.
            Player.Character.Shield = null;

            ValidateEquipment();
        }
    }

    public override bool IsEquippable()
    {
        return (true);
    }

    public override bool CanEquip()
    {
        // Example: a Medium shield needs rank 2, so a Shield rank of 1 fails and a rank of 2 or
        // more passes.
        return (Player.Character.GetSkillRank(SkillType.Shield) >= GetRequiredShieldRank());
    }

    public override bool CanEquipNow()
    {
        return (true);
    }

    public override string GetEquipRestriction()
    {
        if (this.shieldType == ShieldType.Large)
        {
            return ("Requires Shields 3");
        }
        else if (this.shieldType == ShieldType.Medium)
        {
            return ("Requires Shields 2");
        }
        else
        {
            return ("Requires Shields 1");
        }
    }

    public override bool IsEquipped()
    {
        return (Player.Character.Shield == this);
    }

    /// <summary>
    /// Buckler, Medium and Large map to ranks 1, 2 and 3; any other type returns 0.
    /// </summary>
    int GetRequiredShieldRank()
    {
        if (shieldType == ShieldType.Buckler)
        {
            return (1);
        }
        else if (shieldType == ShieldType.Medium)
        {
            return (2);
        }
        else if (shieldType == ShieldType.Large)
        {
            return (3);
        }
        else
        {
            return (0);
        }
    }

    #endregion
}
