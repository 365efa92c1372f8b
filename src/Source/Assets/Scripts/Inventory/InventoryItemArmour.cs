using UnityEngine;

/// <summary>
/// Body armour or clothes: worn in the player's armour slot, it sets the body model and the armour rating
/// </summary>
public class InventoryItemArmour : InventoryItem
{
    public ArmourType       armourType;
    public ArmourTintType   tintType;
    public MaterialType     material;
    public int              baseDefense;
    public int              skillPenalty;
    public bool             coversHead;

    public SoundSetArmour   soundSet;

    #region Properties

    public override ItemClassificationType Classification
    {
        get { return ItemClassificationType.Weapon; }
    }

    public override string Type
    {
        get { return ("Armour"); }
    }

    public override string Description
    {
        get
        {
            string text = "Armour Rating: " + Rules.GetDisplayValue(this.baseDefense) + System.Environment.NewLine;
            if (this.skillPenalty != 0)
            {
                text += "Dodge and Stealth: " + Rules.GetDisplayValue(this.skillPenalty) + System.Environment.NewLine;
            }
            return (text + base.Description);
        }
    }

    #endregion

    #region Behaviors

    public override void Equip()
    {
        // Can't change gear while combat is taking place.
        if (this.CanPlayerChangeGear())
        {
            // Armour that covers the head leaves no room for a helm.
            if (this.coversHead && Player.Character.Helm != null)
            {
                Player.Character.Helm.Unequip();
            }

            // The new armour takes the place of the old one.
            Player.Character.Armour = this;
            base.Equip();
        }
    }

    public override void Unequip()
    {
        // Can't change gear while combat is taking place.
        if (this.CanPlayerChangeGear())
        {
            base.Unequip();
            Player.Character.Armour = null;

            ValidateEquipment();
        }
    }

    public override bool IsEquippable()
    {
        return (true);
    }

    public override bool IsEquipped()
    {
        return (Player.Character.Armour == this);
    }

    /// <summary>
    /// The sound of a blow landing on this armour
    /// </summary>
    public AudioClip GetHitSound(InventoryItemWeapon weapon, AttackInfoType info)
    {
        if (soundSet != null)
        {
            return (soundSet.GetHitSound(weapon, info));
        }
        return (null);
    }

    /// <summary>
    /// The name of the normal map of the player's body wearing this armour
    /// </summary>
    public string GetNormalMapName()
    {
        string gender = (Player.Character.gender == GenderType.Female) ? "pcf_" : "pcm_";
        return (gender + armourType.ToString().ToLower() + "_512_n");
    }

    #endregion
}
