/*
 * Quick bar whose slots are its child transforms, each carrying a HudQuickSlot; slot count,
 * drawing, refreshing and font changes all loop over every child. Item access uses 1-based slot
 * numbers mapped to child i - 1. GetItemNames and PutItemNames save and restore the bar as an
 * array of item names, with "-" for empty slots, and look the names back up in the player's
 * inventory.
 */
using UnityEngine;

public class HudQuickBar : HudBar {
    public Font Font {
        set {
            for (int i = 0; i < transform.childCount; i++) {
                Transform child = transform.GetChild(i);
                HudQuickSlot qs = (HudQuickSlot) child.GetComponent(typeof(HudQuickSlot));
                qs.Font = value;
            }
        }
    }

	/// <summary>
	/// The bar may be hidden only out of combat.
	/// </summary>
	protected override bool IsBarHidable() {
		return (!Player.Character.Combat);
	}

	public override int GetNumSlots() {
		return transform.childCount;
	}

	protected override void DrawSlots(bool b) {
        for (int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            HudQuickSlot qs = (HudQuickSlot) child.GetComponent(typeof(HudQuickSlot));
            qs.Draw(b);
        }
	}

	protected override void RefreshSlots() {
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			HudQuickSlot qs = (HudQuickSlot) child.GetComponent(typeof(HudQuickSlot));
			qs.Refresh();
		}
	}

	public void AddItem(InventoryItem item, int i) {
        // Slot numbers run from 1 to childCount; a larger number is ignored and nothing is stored.
        if (transform.childCount >= i) {
            Transform child = transform.GetChild(i - 1);
            if (child != null) {
                HudQuickSlot qs = (HudQuickSlot)child.GetComponent(typeof(HudQuickSlot));
				if (qs != null) {
					qs.Item = item;
				}
            }
        }
	}

	public InventoryItem GetItem(int i) {
		InventoryItem item = null;
        // Uses the same 1-based numbering as AddItem; a number above childCount returns null.
        if (transform.childCount >= i) {
            Transform child = transform.GetChild(i - 1);
			if (child != null) {
				HudQuickSlot qs = (HudQuickSlot) child.GetComponent(typeof(HudQuickSlot));
				if (qs != null) {
					item = qs.Item;
				}
			}
		}
		return item;
	}

	public string[] GetItemNames() {
		string[] list = new string[transform.childCount];
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
            HudQuickSlot qs = (HudQuickSlot) child.GetComponent(typeof(HudQuickSlot));
			// Empty slots are written as "-", so the array always has one entry per child.
			if (qs.Item != null) {
				list[i] = qs.Item.name;
			} else {
				list[i] = "-";
			}
		}
		return list;
	}

	public void PutItemNames(string[] items) {
		for (int i=0;i<items.Length;i++) {
            // Index i maps to slot i + 1; "-" entries and names not found in the inventory leave
            // that slot as it was.
            if (items[i] != "-") {
                InventoryItem item = Player.Inventory.GetInventoryItem(items[i]);
			    if (item != null) {
				    AddItem(item, (i + 1));
			    }
            }
		}
	}
}
