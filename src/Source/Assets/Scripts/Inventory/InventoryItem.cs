using UnityEngine;

/// <summary>
/// An item that can be held in an Inventory: the base of every kind of item the player carries
/// </summary>
public abstract class InventoryItem : MonoBehaviour
{
    public string           DisplayName;
    public string           description;
    public Texture          icon;
    public int              cost;
    public bool             commodity;
    public bool             plot;
    public bool             usable;
    public AudioClip        pickupSound;

    #region Properties

    /// <summary>
    /// The text that describes the item in the inventory and store windows
    /// </summary>
    public virtual string Description
    {
        get { return (description); }
    }

    /// <summary>
    /// What it takes to equip or use the item, or null if there is nothing to meet
    /// </summary>
    public virtual string Requirements
    {
        get { return (null); }
    }

    /// <summary>
    /// The kind of item, as shown above its description
    /// </summary>
    public virtual string Type
    {
        get { return ("Item"); }
    }

    /// <summary>
    /// The inventory tab the item is listed under; anything without a tab of its own goes under Plot (the Misc icon)
    /// </summary>
    public virtual ItemClassificationType Classification
    {
        get { return (ItemClassificationType.Plot); }
    }

    #endregion

    #region Behaviors

    /// <summary>
    /// Equips the item on the player; each kind of item puts itself into its own slot and calls this last
    /// </summary>
    public virtual void Equip()
    {
    }

    /// <summary>
    /// Equips the item on the player, with or without the equip animation
    /// </summary>
    public virtual void Equip(bool isAnimated)
    {
        // The animation flag is ignored here; kinds that animate override this overload.
        this.Equip();
    }

    /// <summary>
    /// Takes the item off the player; each kind of item empties its own slot
    /// </summary>
    public virtual void Unequip()
    {
    }

    /// <summary>
    /// Whether the player is wearing or wielding this very item
    /// </summary>
    public virtual bool IsEquipped()
    {
        return (false);
    }

    /// <summary>
    /// Whether the item is something to be worn or wielded
    /// </summary>
    public virtual bool IsEquippable()
    {
        return (false);
    }

    /// <summary>
    /// Whether the player meets the requirements to equip the item
    /// </summary>
    public virtual bool CanEquip()
    {
        // Without an override, only an item that reports itself equippable can be equipped.
        return (this.IsEquippable());
    }

    /// <summary>
    /// Whether the player's other gear allows equipping the item right now
    /// </summary>
    public virtual bool CanEquipNow()
    {
        return (true);
    }

    /// <summary>
    /// Why the item can't be equipped right now, or null
    /// </summary>
    public virtual string GetEquipRestriction()
    {
        return (null);
    }

    /// <summary>
    /// Uses the item
    /// </summary>
    /// <returns>the uses left: zero or less when the item is used up and must be taken from the inventory</returns>
    public virtual int Use()
    {
        RaiseEvent("EventUse");
        // With 1 left, an item of this base kind is never used up; a kind that runs out overrides
        // this and returns zero or less.
        return (1);
    }

    /// <summary>
    /// Whether the item is something to be used
    /// </summary>
    public virtual bool IsUsable()
    {
        return (this.usable);
    }

    /// <summary>
    /// Whether the player meets the requirements to use the item
    /// </summary>
    public virtual bool CanUse()
    {
        return (true);
    }

    /// <summary>
    /// Whether the item can be used from the inventory right now
    /// </summary>
    public virtual bool CanUseNow()
    {
        // The usable field and CanUse must both allow it; overriding one does not bypass the
        // other.
        return (this.IsUsable() && this.CanUse());
    }

    /// <summary>
    /// Whether the item has text to read
    /// </summary>
    public virtual bool IsReadable()
    {
        return (false);
    }

    /// <summary>
    /// Called when the item enters the player's inventory
    /// </summary>
    public virtual void OnItemPickup()
    {
        RaiseEvent("EventPickup");
    }

    /// <summary>
    /// Called when the player destroys the item: it comes off first if it is worn
    /// </summary>
    public virtual void OnItemDestroyed()
    {
        // The base IsEquipped is always false, so gear must override it or Unequip never runs
        // here.
        if (this.IsEquipped())
        {
            this.Unequip();
        }
    }

    /// <summary>
    /// Raises an event (EventPickup, EventUse) on the item's own script; the item rests inactive in the inventory
    /// </summary>
    private void RaiseEvent(string eventName)
    {
        bool wasActive = gameObject.activeSelf;
        // Unity sends no message to an inactive object, so the item is switched on just for the
        // call and then set back; any change the handler makes to the active state is undone.
        gameObject.SetActive(true);
        // Items with no handler for the event are allowed and raise no error.
        SendMessage(eventName, SendMessageOptions.DontRequireReceiver);
        gameObject.SetActive(wasActive);
    }

    /// <summary>
    /// Paints what the item adds to its row in a container's window
    /// </summary>
    public virtual void Paint(Container container, int left, int top, int width, int height)
    {
    }

    /// <summary>
    /// Whether the player may change gear now: not in the middle of an attack or another animation
    /// </summary>
    protected bool CanPlayerChangeGear()
    {
        return (!Player.Character.IsAttacking && !Player.Character.Animations.Busy);
    }

    /// <summary>
    /// Keeps the player's gear whole after a change: a weapon is always in hand, the bare hands if nothing else
    /// </summary>
    protected void ValidateEquipment()
    {
        // After a change, an empty weapon slot falls back to defaultWeapon.
        if (Player.Character.Weapon == null)
        {
            Player.Character.Weapon = Player.Character.defaultWeapon;
        }
    }

    #endregion
}
