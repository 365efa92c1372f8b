/*
 * One quick-bar slot that shows an item's icon, a stack count and a short cooldown flash.
 * Assigning Item caches the inventory count, Refresh recounts and clears the slot once none
 * remain, and Draw decides whether the count text is visible. Use either consumes a usable item
 * and reloads the slot from the inventory, or equips an equippable one and, out of combat, flashes
 * the slot for weapons and shields.
 */
using UnityEngine;
using System.Collections;

public class HudQuickSlot : MonoBehaviour {
    public Texture blankIcon;
    public GUIText quantityText;
    public GUITexture cooldownIcon;

	private InventoryItem	item;
	private int				quantity;

    private void Awake() {
        float m = WindowStyle.GetIconSizeMultiplier();
        // The stored text offset is scaled once, at Awake, by the icon size multiplier.
        quantityText.pixelOffset = new Vector2(quantityText.pixelOffset.x * m, quantityText.pixelOffset.y * m);
    }

    public Font Font {
        set {
            quantityText.font = value;
        }
    }

    public InventoryItem Item {
        get {
            return item;
        }
        set {
            // The blank icon is set first; a null value leaves that blank icon showing while the
            // previous item and quantity stay stored.
            guiTexture.texture = blankIcon;
            if (value != null) {
                item = value;
                // An item without an icon keeps the blank icon.
                if (item.icon) {
                    guiTexture.texture = item.icon;
                }
                quantity = Player.Inventory.CountItems(item.name);
            }
        }
    }

	public void Clear() {
        item                     = null;
        quantity                 = 0;
        guiTexture.texture       = blankIcon;
        quantityText.enabled     = false;
    }

	public void Draw(bool b) {
        // Both overlays are hidden first, so Draw(false) simply hides them.
        cooldownIcon.enabled = false;
        quantityText.enabled = false;
        if (b) {
            // The count appears only for usable items with more than one in the inventory.
            if ((item != null) && (item.usable) && (quantity > 1)) {
                float m = WindowStyle.GetIconSizeMultiplier();
                const int d = 30;
                // Counts of ten or more shift 5 px left: with m = 1, a count of 7 gives x = 30 and
                // 12 gives x = 25.
                int x = (quantity < 10) ? d : d - 5;
                quantityText.pixelOffset = new Vector2(m * x, quantityText.pixelOffset.y);
                quantityText.text = quantity.ToString();
                quantityText.enabled = true;
            }
        }
	}

	public void Refresh() {
        if (item != null) {
            quantity = Player.Inventory.CountItems(item.name);
			// When the inventory no longer holds the item, the slot empties itself.
			if (quantity <= 0) {
				Clear();
			}
		}
	}

    public void Use() {
        if (item != null) {
            if (item.usable) {
                // for items with quantity, check quantity and remove the last
                // one if it has zero left
                string itemName = item.name;
                // When Use returns zero or less, a click plays and one item is taken from the
                // inventory.
                if (item.Use() <= 0) {
					Player.HUD.PlaySound(Player.GUI.guiSoundClickButton);
					Player.Inventory.TakeInventoryItem(item.name);
                    // quantity is still the count cached before this use; when it is positive the
                    // slot reloads the item by the name saved before Use, redraws and flashes.
                    if (quantity > 0) {
                        item = Player.Inventory.GetInventoryItem(itemName);
                        Draw(true);
                        StartCoroutine(Flash());
                    }
                    else {
                        Clear();
                    }
                }
            }
            else if (item.CanEquip()) {
                Player.HUD.PlaySound(item.pickupSound);
                item.Equip();
                // Out of combat, equipping a weapon or a shield also calls DrawWeapons(false) and
                // flashes the slot.
                if (!Player.Character.Combat) {
                    if (item is InventoryItemWeapon) {
                        Player.Character.DrawWeapons(false);
                        StartCoroutine(Flash());
                    }
                    if (item is InventoryItemShield) {
                        Player.Character.DrawWeapons(false);
                        StartCoroutine(Flash());
                    }
                }
            }
        }
    }

    private IEnumerator Flash() {
        // The cooldown overlay stays on for 0.25 s.
        cooldownIcon.enabled = true;
        yield return new WaitForSeconds(0.25f);
        cooldownIcon.enabled = false;
    }
}
