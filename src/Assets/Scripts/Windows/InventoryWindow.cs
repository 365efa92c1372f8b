/*
 * Draws a full-screen inventory window with Unity's immediate-mode GUI, run as a small state
 * machine in inventoryWindowState: 0 shows the filtered item list, 1 shows one item's description
 * and action menu, 2 asks to confirm destruction, 3 picks a quick-bar slot, and 4 shows a readable
 * item's text. Update passes touch flicks and swipes to the base Window's scrolling for whichever
 * view is scrollable, and OnGUI paints the view for the current state. Buttons don't switch views
 * in the middle of a pass; they set the flags equipItem and returnToInvWindow, which OnGUI handles
 * at the start of its next pass or after drawing. All views share one scrollPosition, so the
 * list's position is stored when an item is selected and restored when the list returns.
 */
using UnityEngine;

/// <summary>
/// Overrides the base Window's Init, Open, SetupCameras, OnGUI and Close hooks, and draws through
/// its Paint and scroll helpers.
/// </summary>
public class InventoryWindow : Window {

	/// <summary>
	/// Each category tab has a pair of textures, and the _on texture is drawn for the tab whose
	/// filter is active.
	/// </summary>
	public Texture inventoryCategoryTrinketIcon;
	public Texture inventoryCategoryTrinketIcon_on;
	public Texture inventoryCategoryAllIcon;
	public Texture inventoryCategoryAllIcon_on;
	public Texture inventoryCategoryWeaponsIcon;
	public Texture inventoryCategoryWeaponsIcon_on;
	public Texture inventoryCategoryPotionsIcon;
	public Texture inventoryCategoryPotionsIcon_on;
	public Texture inventoryCategoryMiscIcon;
	public Texture inventoryCategoryMiscIcon_on;
	/// <summary>
	/// A frame drawn behind every equipment slot; the slot-specific icons below fill a slot that
	/// has nothing equipped.
	/// </summary>
	public Texture inventorySlotIcon;
	public Texture inventorySlotHelmIcon;
	public Texture inventorySlotArmourIcon;
	public Texture inventorySlotWeaponIcon;
	public Texture inventorySlotShieldIcon;
	public Texture inventorySlotNecklaceIcon;
	public Texture inventorySlotRingIcon;
	public Texture inventoryDamageIcon;
	public Texture inventoryArmourIcon;
	public AudioClip destroyItemSound;

	/// <summary>
	/// ItemClassificationType.None means every item is listed. DrawItemList compares
	/// lastInventoryTypeFilter with this value to detect a tab change.
	/// </summary>
	ItemClassificationType inventoryTypeFilter;
	ItemClassificationType lastInventoryTypeFilter;
	/// <summary>
	/// View selector: 0 list, 1 description, 2 destroy confirmation, 3 quick-bar picker, 4 readable
	/// text.
	/// </summary>
	int inventoryWindowState;
	InventoryItem selectedInventoryItem;
	InventoryItemText selectedTextItem;
	/// <summary>
	/// Inventory index of the row's item, which is the first item of a run of same-named entries.
	/// Use and Destroy pass it to TakeInventoryItem.
	/// </summary>
	int selectedInventoryItemIndex;
	/// <summary>
	/// The description and quantity are captured once, in SelectInventoryItem, and are not
	/// refreshed while the description view is open.
	/// </summary>
	string selectedInventoryItemDescription;
	int selectedInventoryItemQuantity;
	string text;
	string errorMessage;
	/// <summary>
	/// Counts down by one on each DrawErrorMessages call; the message is cleared when it reaches
	/// zero.
	/// </summary>
	int errorMessageDisplayTime;

	int descListLeft;
	int descListTop;
	int descListBottom;
	int descMarginWidth;
	int descMarginHeight;
	int descRowWidth;
	int descWindowHeight;
	int invSizeLeft;
	int invSizeTop;
	/// <summary>
	/// Lets Update clamp the scroll position only when the list height actually changes.
	/// </summary>
	int lastListHeight = 0;
	int listHeight;
	int listLeft;
	int listTop;
	int rowHeight;
	int rowWidth;
	int tabsTop;
	int windowHeight;
	int equipColLeft;
	int marginHeight;
	int marginWidth;
	int textListLeft;
	int textListTop;
	int textRowWidth;
	int textWindowHeight;
	float descListHeight;
	/// <summary>
	/// Holds the list's scroll position while the description view uses scrollPosition, and is
	/// written back when the list returns.
	/// </summary>
	float storedScrollPosition;
	float textListHeight;
	/// <summary>
	/// Deferred equip request set by a swipe and carried out at the start of the next OnGUI pass.
	/// </summary>
	bool equipItem;
	/// <summary>
	/// One-shot flags: the next draw sets scroll limits and jumps to the top. firstOpen serves both
	/// the item list and the readable text.
	/// </summary>
	bool firstDescOpen;
	bool firstOpen;
	/// <summary>
	/// Set by buttons in the sub-views; OnGUI handles it after drawing, resetting the selection and
	/// going back to state 0.
	/// </summary>
	bool returnToInvWindow;
	
	/// <summary>
	/// Computes every layout value once. The list starts at 40% of screen width, or 45% on wide
	/// screens. The equipment column sits one button plus padding to its left.
	/// </summary>
	protected override void Init() {
		listLeft = WindowStyle.PixelsWide(0.4f);
		if (WindowStyle.IsWideScreen()) {
			listLeft = WindowStyle.PixelsWide(0.45f);
		}
		// The list starts below the title and the row of category tabs.
		listTop = WindowStyle.TitleHeight + WindowStyle.ButtonHeight;
		rowHeight = WindowStyle.IconButtonHeight;
		// Leaves room on the right for the scroll knob, which PaintScrollKnob draws at listLeft +
		// rowWidth.
		rowWidth = WindowStyle.PixelsToRight(listLeft) - WindowStyle.ScrollKnobWidth;
		tabsTop = WindowStyle.TitleHeight;
		// List viewport height: the screen below listTop, minus one button height at the bottom.
		windowHeight = WindowStyle.PixelsFromBottom(listTop) - WindowStyle.ButtonHeight;
		equipColLeft = listLeft - WindowStyle.ButtonHeight - WindowStyle.Padding;
		// Puts the inventory-size icon one button plus two paddings in from the right edge, on the
		// tab row.
		invSizeLeft = Screen.width - WindowStyle.ButtonHeight - WindowStyle.Padding * 2;
		invSizeTop = tabsTop;

		descListLeft = WindowStyle.PixelsWide(0.4f);
		if (WindowStyle.IsWideScreen()) {
			descListLeft = WindowStyle.PixelsWide(0.45f);
		}
		descListTop = WindowStyle.TitleHeight + WindowStyle.ButtonHeight;
		// Top of the description menu's first button row: two buttons plus padding above the
		// bottom of the screen.
		descListBottom = WindowStyle.PixelsFromBottom(WindowStyle.Padding + WindowStyle.ButtonHeight * 2);
		descMarginWidth = 0;
		descMarginHeight = WindowStyle.ButtonHeight;
		descRowWidth = WindowStyle.PixelsToRight(descListLeft) - WindowStyle.ScrollKnobWidth - WindowStyle.Padding;
		// The description viewport stops above the two button rows, with three paddings of
		// clearance.
		descWindowHeight = WindowStyle.PixelsFromBottom(descListTop) - WindowStyle.ButtonHeight * 2 - 3 * WindowStyle.Padding;

		// Readable-text margins are 6% of the screen height and width. The text view starts 4% in
		// from the left and is 87% of the screen wide.
		marginHeight = WindowStyle.PixelsHigh(0.06f);
		marginWidth = WindowStyle.PixelsWide(0.06f);
		textListLeft = WindowStyle.PixelsWide(0.04f);
		textListTop = WindowStyle.TitleHeight + WindowStyle.Padding;
		textWindowHeight = Screen.height - WindowStyle.TitleHeight - WindowStyle.Padding - WindowStyle.ButtonHeight - WindowStyle.Padding;
		textRowWidth = WindowStyle.PixelsWide(0.87f);
	}

	/// <summary>
	/// Resets the filter to All and sets firstOpen, so the first DrawItemList call recomputes the
	/// scroll limits and starts at the top.
	/// </summary>
	public void Show() {
		firstOpen = true;
		ResetTouchLocation();
		inventoryTypeFilter = ItemClassificationType.None;
		Open();
	}

	protected override void Open() {
		Player.Character.ActionOpenInventory();
		base.Open();
	}

	/// <summary>
	/// Switches from Camera1 to Camera2 while the window is open.
	/// </summary>
	protected override void SetupCameras() {
		Player.Camera1.Use(false);
		Player.Camera2.Use(true);
	}

	/// <summary>
	/// Feeds touch input to whichever view can scroll. States 2 and 3 process no flicks.
	/// </summary>
	protected void Update() {
		// check for flick
		if (inventoryWindowState == 0) {
			// Recomputed every frame because the list can shrink while open, for example when a
			// swiped item is used up and removed.
			listHeight = CalculateListHeight(rowHeight, windowHeight, GetNumDisplayedItems(Player.Inventory, inventoryTypeFilter));
			SetScrollLimits(listHeight, rowHeight, windowHeight);
			if (listHeight != lastListHeight) {
				// Clamping only on a height change keeps the view from resting past the new end
				// after rows disappear.
				scrollPosition.y = Mathf.Clamp(scrollPosition.y, scrollMinimum, scrollMaximum);
			}
			lastListHeight = listHeight;
			ProcessFlickEvents(listLeft, listTop, rowWidth, windowHeight, scrollMaximum, scrollMinimum, rowHeight);
			ProcessSwipeEvents(listLeft, listTop, rowWidth, windowHeight);
		} else if (inventoryWindowState == 1) {
			// descListHeight is zero until DrawItemDescription has measured the content, and
			// returnToInvWindow sets it back to zero.
			if (descListHeight > 0) {
				ProcessFlickEvents(descListLeft, descListTop, descRowWidth, descWindowHeight,
					scrollMaximum, scrollMinimum, descMarginHeight);
			}
		} else if (inventoryWindowState == 4) {
			// textListHeight is zero until DrawReadableText measures the text, and the Close
			// button sets it back to zero.
			if (textListHeight > 0) {
				ProcessFlickEvents(textListLeft, textListTop, textRowWidth, textWindowHeight, scrollMaximum, scrollMinimum, marginHeight);
			}
		}
	}

	protected override void OnGUI() {
		base.OnGUI();

		// handle equipping the item (can't re-layout here)
		if (equipItem) {
			// Cleared first so the request runs exactly once. The rest of the pass is skipped by
			// the return below.
			equipItem = false;
			// CanEquip is checked again before acting. Equipping also refreshes the character's
			// light map, and unequipping does not.
			if (selectedInventoryItem.CanEquip()) {
				if (!selectedInventoryItem.IsEquipped()) {
					PlaySound(selectedInventoryItem.pickupSound);
					selectedInventoryItem.Equip();
					Player.Character.UpdateLightMap(false);
				} else {
					PlaySound(selectedInventoryItem.pickupSound);
					selectedInventoryItem.Unequip();
				}
			}
			return;
		}

		// perform window setup
		if (inventoryWindowState == 0) {
			// Only the list view paints the navigation bar. The sub-views keep the equipment
			// column but swap the list for the description plus a state-specific menu.
			DrawBackground();
			DrawSlotIcons();
			DrawItemList();
			DrawErrorMessages();
			PaintNavigationBar(WindowType.Inventory);
		} else if (inventoryWindowState == 1) {
			DrawBackground();
			DrawSlotIcons();
			DrawItemDescription();
			DrawItemMenu();
			DrawErrorMessages();
		} else if (inventoryWindowState == 2) {
			DrawBackground();
			DrawSlotIcons();
			DrawItemDescription();
			DrawDestoryMenu();
		} else if (inventoryWindowState == 3) {
			DrawBackground();
			DrawSlotIcons();
			DrawItemDescription();
			DrawQuickbarMenu();
		} else if (inventoryWindowState == 4) {
			// Readable text covers the whole screen, so it paints neither the background nor the
			// slot icons.
			DrawReadableText();
		}

		// Handled after drawing, so a button clicked during this pass finishes before the state
		// changes. It also clears the description height and restores the stored list scroll.
		if (returnToInvWindow) {
			returnToInvWindow = false;
			selectedInventoryItem = null;
			inventoryWindowState = 0;
			descListHeight = 0;
			scrollPosition.y = storedScrollPosition;
			ResetTouchLocation();
			ResetScrollVelocity();
		}
	}

	/// <summary>
	/// Shows the message in red at the bottom of the left column, which is listLeft wide. When the
	/// countdown is used up the message is dropped.
	/// </summary>
	void DrawErrorMessages() {
		if (errorMessage != null) {
			if (errorMessageDisplayTime > 0) {
				errorMessageDisplayTime--;
				int errorOriginY = Screen.height - WindowStyle.ButtonHeight - WindowStyle.TextHeight;
				GUIStyle errorStyle = GUI.skin.GetStyle("Conv_Message");
				// GUI.color is global, so it is saved and restored to keep the red tint off later
				// drawing.
				Color tempGUIColor = GUI.color;
				GUI.color = Color.red;
				GUI.Label(new Rect(0, errorOriginY, listLeft, WindowStyle.TextHeight), errorMessage, errorStyle);
				GUI.color = tempGUIColor;
			} else {
				errorMessage = null;
			}
		}
	}

	/// <summary>
	/// Paints a black column from equipColLeft to listLeft, then the bevelled list panel, then a
	/// light edge strip just left of listLeft.
	/// </summary>
	void DrawBackground() {
		// draws left column background
		PaintBackground(
			new Rect(equipColLeft, 0, listLeft - equipColLeft, Screen.height),
			Player.GUI.guiBackgroundBlack
		);

		// draws main window background
		PaintTopBevelBox(listLeft, 0, Screen.width - listLeft, Screen.height - listTop);
		PaintBackground(
			new Rect(listLeft, listTop, Screen.width - listLeft, Screen.height - listTop),
			WindowBackground
		);

		// draws left edge background
		int edgeWidth = WindowStyle.GetIconSize(Player.GUI.guiEdgeDark.width);
		GUI.DrawTexture(
			new Rect(listLeft - edgeWidth, 0, edgeWidth, Screen.height),
			Player.GUI.guiEdgeLight,
			ScaleMode.StretchToFill
		);
	}

	/// <summary>
	/// Stacks six equipment slots down the column, each advancing one button height plus padding.
	/// Each slot draws the frame, then the equipped item's icon (or a placeholder) inset by 4
	/// scaled pixels on every side. With a multiplier of 2, the icon is 8 pixels in and 16 pixels
	/// smaller than the frame.
	/// </summary>
	void DrawSlotIcons() {
		GUIStyle tinyTextStyle = GUI.skin.GetStyle("Dflt_TinyText");
		float multiplier = WindowStyle.GetIconSizeMultiplier();
		int equipRowTop = WindowStyle.Padding;

		// head
		Texture headIcon = Player.Character.Helm != null
			? Player.Character.Helm.icon : inventorySlotHelmIcon;
		GUI.DrawTexture(
			new Rect(equipColLeft, equipRowTop, WindowStyle.ButtonHeight, WindowStyle.ButtonHeight),
			inventorySlotIcon
		);
		GUI.DrawTexture(
			new Rect(
				equipColLeft + multiplier * 4,
				equipRowTop + multiplier * 4,
				WindowStyle.ButtonHeight - multiplier * 8,
				WindowStyle.ButtonHeight - multiplier * 8
			),
			headIcon
		);
		equipRowTop += WindowStyle.Padding + WindowStyle.ButtonHeight;
		
		// body
		Texture bodyIcon = Player.Character.Armour != null
			? Player.Character.Armour.icon : inventorySlotArmourIcon;
		GUI.DrawTexture(
			new Rect(equipColLeft, equipRowTop, WindowStyle.ButtonHeight, WindowStyle.ButtonHeight),
			inventorySlotIcon
		);
		GUI.DrawTexture(
			new Rect(
				equipColLeft + multiplier * 4,
				equipRowTop + multiplier * 4,
				WindowStyle.ButtonHeight - multiplier * 8,
				WindowStyle.ButtonHeight - multiplier * 8
			),
			bodyIcon
		);
		equipRowTop += WindowStyle.Padding + WindowStyle.ButtonHeight;

		// weapon
		Texture weaponIcon = Player.Character.IsHoldingWeapon()
			? Player.Character.Weapon.icon : inventorySlotWeaponIcon;
		GUI.DrawTexture(
			new Rect(equipColLeft, equipRowTop, WindowStyle.ButtonHeight, WindowStyle.ButtonHeight),
			inventorySlotIcon
		);
		GUI.DrawTexture(
			new Rect(
				equipColLeft + multiplier * 4,
				equipRowTop + multiplier * 4,
				WindowStyle.ButtonHeight - multiplier * 8,
				WindowStyle.ButtonHeight - multiplier * 8
			),
			weaponIcon
		);
		equipRowTop += WindowStyle.Padding + WindowStyle.ButtonHeight;

		// shield
		Texture shieldIcon = Player.Character.IsHoldingShield()
			? Player.Character.Shield.icon : inventorySlotShieldIcon;
		GUI.DrawTexture(
			new Rect(equipColLeft, equipRowTop, WindowStyle.ButtonHeight, WindowStyle.ButtonHeight),
			inventorySlotIcon
		);
		GUI.DrawTexture(
			new Rect(
				equipColLeft + multiplier * 4,
				equipRowTop + multiplier * 4,
				WindowStyle.ButtonHeight - multiplier * 8,
				WindowStyle.ButtonHeight - multiplier * 8
			),
			shieldIcon
		);
		equipRowTop += WindowStyle.Padding + WindowStyle.ButtonHeight;

		// necklace
		Texture necklaceIcon = Player.Character.Necklace != null
			? Player.Character.Necklace.icon : inventorySlotNecklaceIcon;
		GUI.DrawTexture(
			new Rect(equipColLeft, equipRowTop, WindowStyle.ButtonHeight, WindowStyle.ButtonHeight),
			inventorySlotIcon
		);
		GUI.DrawTexture(
			new Rect(
				equipColLeft + multiplier * 4,
				equipRowTop + multiplier * 4,
				WindowStyle.ButtonHeight - multiplier * 8,
				WindowStyle.ButtonHeight - multiplier * 8
			),
			necklaceIcon
		);
		equipRowTop += WindowStyle.Padding + WindowStyle.ButtonHeight;
		
		// ring / gauntlet
		Texture ringIcon = Player.Character.Ring != null
			? Player.Character.Ring.icon : inventorySlotRingIcon;
		GUI.DrawTexture(
			new Rect(equipColLeft, equipRowTop, WindowStyle.ButtonHeight, WindowStyle.ButtonHeight),
			inventorySlotIcon
		);
		GUI.DrawTexture(
			new Rect(
				equipColLeft + multiplier * 4,
				equipRowTop + multiplier * 4,
				WindowStyle.ButtonHeight - multiplier * 8,
				WindowStyle.ButtonHeight - multiplier * 8
			),
			ringIcon
		);
		
		// armour icon and value
		int iconWidth = WindowStyle.ButtonHeight / 2;
		int iconTop = 0;
		Color oldColor = GUI.color;
		GUI.color = new Color(0.894f, 0.831f, 0.647f);
		GUI.DrawTexture(
			new Rect(0f, iconTop, iconWidth, iconWidth),
			inventoryArmourIcon
		);
		iconTop += iconWidth;
		
		string armourRating = Player.Character.GetArmourRating().ToString();
		// Centres the rating under the icon, clamped at 0. A 40-pixel icon with 24-pixel text
		// gives 8, and text 50 pixels wide gives -5, which clamps to 0.
		int armourRatingLeft = (int)Mathf.Max(
			0,
			(iconWidth - WindowStyle.GetTextWidth(tinyTextStyle, armourRating)) / 2
		);

		GUI.Label(
			new Rect(armourRatingLeft, iconTop, iconWidth, iconWidth),
			armourRating,
			tinyTextStyle
		);
		
		// The damage icon follows one text height below the armour rating.
		iconTop += WindowStyle.TextHeight;
		GUI.DrawTexture(
			new Rect(0, iconTop, iconWidth, iconWidth),
			inventoryDamageIcon
		);
		iconTop += iconWidth;
		// Damage text appears only when a weapon is set, and is worded by the weapon for this
		// character.
		if (Player.Character.Weapon != null) {
			string damageRating = Player.Character.Weapon.GetDamageDescription(Player.Character);
			int damageRatingLeft = (int)Mathf.Max(
				0,
				(iconWidth - WindowStyle.GetTextWidth(tinyTextStyle, damageRating)) / 2
			);
			GUI.Label(
				new Rect(damageRatingLeft, iconTop, iconWidth, WindowStyle.TextHeight),
				damageRating,
				tinyTextStyle
			);
		}
		GUI.color = oldColor;
	}

	void DrawItemList() {
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_button");
		GUIStyle clearButtonStyle = GUI.skin.GetStyle("Dflt_ButtonClear");
		GUIStyle selectedButtonStyle = GUI.skin.GetStyle("Dflt_ButtonHilite");
		GUIStyle tinyTextStyle = GUI.skin.GetStyle("Dflt_TinyText");

		float multiplier = WindowStyle.GetIconSizeMultiplier();

		// title and inventory size
		PaintTitleLeft(listLeft, 0, Screen.width - listLeft, GetWindowTitle(), false);
		// Right-aligns the coin total, placing it its own width plus 13 scaled pixels in from the
		// screen edge.
		int moneyDisplayWidth = (int)Money.GetMoneyDisplayWidth(tinyTextStyle) + 2 * WindowStyle.Padding;
		PaintMoneyTotalIcon(
			(int)(Screen.width - moneyDisplayWidth - multiplier * 13),
			WindowStyle.Padding,
			Player.Character.Coins
		);
		PaintInventorySizeIcon(invSizeLeft, invSizeTop, Player.Inventory);

		// category tabs
		Texture categoryScaledIcon;
		// The cast applies to multiplier before the multiply, so a multiplier of 1.5 adds 10
		// rather than 15.
		int categoryIconWidth = listLeft + (int)multiplier * 10;

		// Five tabs, each drawn with its _on texture when active. Clicking a tab changes
		// inventoryTypeFilter, and the change is picked up further down in this same pass.
		categoryScaledIcon = inventoryTypeFilter == ItemClassificationType.None
			? inventoryCategoryAllIcon_on : inventoryCategoryAllIcon;
		if (GUI.Button(WindowStyle.LeftTabGrid(0, categoryIconWidth, tabsTop), categoryScaledIcon, clearButtonStyle)) {
			PlaySound(Player.GUI.guiSoundClickTab);
			inventoryTypeFilter = ItemClassificationType.None;
		}
		categoryScaledIcon = inventoryTypeFilter == ItemClassificationType.Weapon
			? inventoryCategoryWeaponsIcon_on : inventoryCategoryWeaponsIcon;
		if (GUI.Button(WindowStyle.LeftTabGrid(1, categoryIconWidth, tabsTop), categoryScaledIcon, clearButtonStyle)) {
			PlaySound(Player.GUI.guiSoundClickTab);
			inventoryTypeFilter = ItemClassificationType.Weapon;
		}
		categoryScaledIcon = inventoryTypeFilter == ItemClassificationType.Trinket
			? inventoryCategoryTrinketIcon_on : inventoryCategoryTrinketIcon;
		if (GUI.Button(WindowStyle.LeftTabGrid(2, categoryIconWidth, tabsTop), categoryScaledIcon, clearButtonStyle)) {
			PlaySound(Player.GUI.guiSoundClickTab);
			inventoryTypeFilter = ItemClassificationType.Trinket;
		}
		categoryScaledIcon = inventoryTypeFilter == ItemClassificationType.Potion
			? inventoryCategoryPotionsIcon_on : inventoryCategoryPotionsIcon;
		if (GUI.Button(WindowStyle.LeftTabGrid(3, categoryIconWidth, tabsTop), categoryScaledIcon, clearButtonStyle)) {
			PlaySound(Player.GUI.guiSoundClickTab);
			inventoryTypeFilter = ItemClassificationType.Potion;
		}
		categoryScaledIcon = inventoryTypeFilter == ItemClassificationType.Plot
			? inventoryCategoryMiscIcon_on : inventoryCategoryMiscIcon;
		if (GUI.Button(WindowStyle.LeftTabGrid(4, categoryIconWidth, tabsTop), categoryScaledIcon, clearButtonStyle)) {
			PlaySound(Player.GUI.guiSoundClickTab);
			inventoryTypeFilter = ItemClassificationType.Plot;
		}

		// item list
		string lastItemName = string.Empty;
		Rect viewPort = new Rect(listLeft, listTop, rowWidth, windowHeight);
		
		// if type filter changes, update scroll limits
		if (inventoryTypeFilter != lastInventoryTypeFilter
			|| firstOpen)
		{
			lastInventoryTypeFilter = inventoryTypeFilter;
			firstOpen = false;
			listHeight = CalculateListHeight(
				rowHeight,
				windowHeight,
				GetNumDisplayedItems(Player.Inventory, inventoryTypeFilter)
			);
			SetScrollLimits(listHeight, rowHeight, windowHeight);
			scrollPosition.y = scrollMinimum;
			ResetScrollVelocity();
			ResetTouchLocation();
		}
		
		PaintScrollKnob(listLeft + rowWidth, listTop, windowHeight, listHeight);
		// The content rect starts at 0,0, so rows below are placed in local coordinates.
		scrollPosition = GUI.BeginScrollView(
			viewPort,
			scrollPosition,
			new Rect(
				0f,
				0f,
				rowWidth,
				listHeight)
		);

		// Row counter. It starts at 1 when the list is taller than the viewport, leaving a one-row
		// gap at the top. With rowHeight 60, the first row is then drawn at y = 60.
		int height = listHeight > windowHeight ? 1 : 0;
		for (int j = 0; j < Player.Inventory.GetInventorySize(); j++) {
			InventoryItem item = Player.Inventory.GetInventoryItem(j);
			if (item.Classification == inventoryTypeFilter ||
					inventoryTypeFilter == ItemClassificationType.None) {
				if (item.name != lastItemName) {
					// name has changed
					lastItemName = item.name;
					// Only rows inside the viewport are drawn and tested, but height still
					// advances for hidden rows so every later row keeps its position.
					if (IsDrawnInList (rowHeight * height, WindowStyle.IconButtonHeight, viewPort)) {
						GUIStyle tempButtonStyle = buttonStyle;
						if (item.IsEquipped()) {
							tempButtonStyle = selectedButtonStyle;
						}
						bool swipe = SwipeTest(listLeft, listTop, rowHeight, height);
						// The button only paints the row background and its click result is
						// ignored. Selection comes from the touch location tested below.
						GUI.Button(new Rect(0, rowHeight * height, rowWidth, rowHeight), string.Empty, tempButtonStyle);

						PaintButtonItem(0, rowHeight * height, rowWidth, item, Player.Inventory.CountItems(item.name));
						// A plain tap selects the item and opens the description, but only when no
						// flick or swipe is in progress.
						if (IsTouchInWindow(GetTouchLocation(), 0, rowHeight * height, rowWidth, rowHeight) || swipe) {
							if (!swipe) {
								if (!IsFlickInProgress() && !IsSwipeInProgress()) {
									PlaySound(Player.GUI.guiSoundClickButton);
									SelectInventoryItem(item, j);
									inventoryWindowState = 1;
								}
							} else {
								// A swipe acts straight away. It tries, in order: use a usable
								// item, toggle equipment, open readable text, otherwise show the
								// equip restriction.
								HandleSwipe();
								if (item.usable && item.CanUseNow()) {
									// if swipe item is usable, use it and decrement
									if (item.Use() <= 0) {
									    Player.Inventory.TakeInventoryItem(j);
									}
								} else if (item.IsEquipped() || (item.CanEquip() && item.CanEquipNow())) {
									// Equipping is deferred through equipItem to the next OnGUI
									// pass, which does the equip and returns before drawing.
									selectedInventoryItem = item;
									selectedInventoryItemIndex = j;
									equipItem = true;
								} else if (item.IsReadable()) {
                                    PlaySound(item.pickupSound);
                                    // Selecting before switching to text means that closing the
                                    // text lands on this item's description.
                                    SelectInventoryItem (item, j);
                                    selectedTextItem = (InventoryItemText)item;
									text = selectedTextItem.GetText();
                                    scrollPosition.y = scrollMinimum;
                                    firstOpen = true;
                                    inventoryWindowState = 4;
								} else {
									PlaySound(Player.GUI.guiSoundFail);
									ShowErrorMessage(item.GetEquipRestriction());
								}
							}
                        }
                    }
                    // Advances only for rows that start a new name within the filter, matching the
                    // count used for listHeight.
                    height++;
				}
			}
		}
		GUI.EndScrollView();
	}

	/// <summary>
	/// Snapshots the item's description and quantity. It stores the list scroll for the return and
	/// sets firstDescOpen so the description sets its own scroll limits.
	/// </summary>
	void SelectInventoryItem(InventoryItem item, int i) {
		selectedInventoryItem = item;
		selectedInventoryItemIndex = i;
		selectedInventoryItemDescription = item.Description;
		selectedInventoryItemQuantity = Player.Inventory.CountItems(selectedInventoryItem.name);
		firstDescOpen = true;
		storedScrollPosition = scrollPosition.y;
		ResetTouchLocation();
		ResetScrollVelocity();
	}

	/// <summary>
	/// Draws a fixed header (icon, name, quantity, value), then a scrolling stack of type line,
	/// optional requirements and a description box.
	/// </summary>
	void DrawItemDescription() {
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_button");
		GUIStyle descStyle = GUI.skin.GetStyle("Dflt_box");
		GUIStyle labelStyle = GUI.skin.GetStyle("Dflt_label");
		GUIStyle selectStyle = GUI.skin.GetStyle("Char_NameText");
		
		GUI.Label(
			new Rect(
				descListLeft,
				0,
				rowWidth,
				rowHeight),
			string.Empty,
			buttonStyle
		);
		PaintTitleIcon(
			descListLeft,
			0,
			rowWidth,
			selectedInventoryItem.icon,
			selectedInventoryItem.DisplayName,
			selectedInventoryItemQuantity
		);
		
		Vector2 textWidth = labelStyle.CalcSize(new GUIContent("Value"));
		GUI.Label(
			WindowStyle.LeftText(descListLeft, rowHeight),
			"Value",
			labelStyle
		);
		PaintMoneyTotalIcon(
			descListLeft + (int)textWidth.x + 4 * WindowStyle.Padding,
			rowHeight,
			selectedInventoryItem.cost
		);
		
		GUIContent desc = new GUIContent(selectedInventoryItem.Type);
		GUIContent reqs = new GUIContent(selectedInventoryItem.Requirements);
		GUIContent descContent = new GUIContent(selectedInventoryItemDescription);
		// Height of the type line: one text height less two paddings.
		float descHeaderHeight = WindowStyle.TextHeight - 2 * WindowStyle.Padding;
		float descReqHeight = 0;
		// The requirements row takes space only when the item has requirements.
		if (selectedInventoryItem.Requirements != null) {
			descReqHeight = WindowStyle.TextHeight - WindowStyle.Padding;
		}
		float descInnerHeight = descStyle.CalcHeight(
			descContent,
			descRowWidth - 2 * descMarginWidth
		);
		// When the content overflows, margins are added above and below. With header 20,
		// requirements 30, body 400 and a 300-pixel window, the height becomes 450 + 2 *
		// descMarginHeight.
		descListHeight = descHeaderHeight + descReqHeight + descInnerHeight;
		if (descListHeight > descWindowHeight) {
			descListHeight += 2 * descMarginHeight;
		}
		// Limits are set once per opening, not every pass, so the scroll position isn't reset
		// while reading.
		if (firstDescOpen) {
			firstDescOpen = false;
			SetScrollLimits(Mathf.CeilToInt(descListHeight), descMarginHeight, descWindowHeight);
			scrollPosition.y = scrollMinimum;
		}
		
		PaintScrollKnob(descListLeft + descRowWidth, descListTop, descWindowHeight, Mathf.CeilToInt(descListHeight));
		// Content coordinates are offset by descListLeft and descListTop, so the labels below use
		// the same screen-based offsets.
		scrollPosition = GUI.BeginScrollView(
			new Rect(descListLeft, descListTop, descRowWidth, descWindowHeight),
			scrollPosition,
			new Rect(descListLeft, descListTop, descRowWidth, descListHeight)
		);
		
		int left = descListLeft + descMarginWidth;
		float top = descListTop;
		int width = descRowWidth - 2 * descMarginWidth;
		
		// An empty spacer label fills the top margin; it is drawn only when content overflows.
		if (descListHeight > descWindowHeight) {
			GUI.Label(
				new Rect(
					left, top,
					descRowWidth, descMarginHeight),
				string.Empty,
				labelStyle
			);
			top += descMarginHeight;
		}
		
		GUI.Label(
			new Rect(
				left,
				top,
				width,
				descHeaderHeight
			),
			desc,
			selectStyle
		);
		top += descHeaderHeight;
		
		if (selectedInventoryItem.Requirements != null) {
			Color currentColour = labelStyle.normal.textColor;
			// Requirements are shown in red when the item is equippable but can't be equipped, or
			// usable but can't be used.
			if ((selectedInventoryItem.IsEquippable() && !selectedInventoryItem.CanEquip()) ||
					(selectedInventoryItem.IsUsable() && !selectedInventoryItem.CanUse())) {
				labelStyle.normal.textColor = Color.red;
			}
			GUI.Label(
				new Rect(
					left,
					top,
					width,
					descReqHeight
				),
				reqs,
				labelStyle
			);
			// The style is shared through the skin, so its colour is restored to stop red
			// spreading to other labels.
			labelStyle.normal.textColor = currentColour;
			top += descReqHeight;
		}
		
		GUI.Box(
			new Rect(left, top, width, descInnerHeight),
			descContent,
			descStyle
		);
		top += descInnerHeight;
		if (descListHeight > descWindowHeight) {
			GUI.Label(
				new Rect(
					left, top,
					descRowWidth, descMarginHeight),
				string.Empty,
				labelStyle
			);
		}
				
		GUI.EndScrollView();
	}

	/// <summary>
	/// The primary action sits in column 1 of the first row. The choice goes in order: Equip or
	/// Unequip, then Use, then Read. Quick Bar shares the first row in column 0; Destroy and Close
	/// sit on the bottom row.
	/// </summary>
	void DrawItemMenu() {
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		if (selectedInventoryItem.CanEquip()) {
			if (!selectedInventoryItem.IsEquipped()) {
				if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, descListLeft, descListBottom), "Equip", buttonStyle)) {
					// CanEquip decides whether the button appears and CanEquipNow decides whether
					// it works. A refusal shows the restriction and stays in state 1.
					if (selectedInventoryItem.CanEquipNow()) {
						PlaySound(selectedInventoryItem.pickupSound);
						selectedInventoryItem.Equip();
						Player.Character.UpdateLightMap(false);
						returnToInvWindow = true;
					} else {
						PlaySound(Player.GUI.guiSoundFail);
						ShowErrorMessage(selectedInventoryItem.GetEquipRestriction());
					}
				}
			} else if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, descListLeft, descListBottom), "Unequip", buttonStyle)) {
				PlaySound(selectedInventoryItem.pickupSound);
				selectedInventoryItem.Unequip();
				returnToInvWindow = true;
			}
		} else if (selectedInventoryItem.CanUseNow()) {
			if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, descListLeft, descListBottom), "Use", buttonStyle)) {
				PlaySound(Player.GUI.guiSoundClickButton);
				// A result of zero or less removes the entry at the stored index before returning
				// to the list.
				if (selectedInventoryItem.Use() <= 0) {
				    Player.Inventory.TakeInventoryItem(selectedInventoryItemIndex);
				}
				returnToInvWindow = true;
			}
		} else if (selectedInventoryItem.IsReadable()) {
			if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, descListLeft, descListBottom), "Read", buttonStyle)) {
				selectedTextItem = (InventoryItemText)selectedInventoryItem;
				text = selectedTextItem.GetText();
				// Reuses firstOpen so DrawReadableText sets its scroll limits and starts at the
				// top.
				firstOpen = true;
				PlaySound(Player.GUI.guiSoundClickButton);
				inventoryWindowState = 4;
				ResetScrollVelocity();
			}
		}
		if (selectedInventoryItem != null) {
			if (selectedInventoryItem.IsEquippable() || selectedInventoryItem.IsUsable()) {
				if (GUI.Button(WindowStyle.LeftButtonGrid(0, 2, descListLeft, descListBottom), "Quick Bar", buttonStyle)) {
					PlaySound(Player.GUI.guiSoundClickButton);
					inventoryWindowState = 3;
				}
			}
			
			// Plot items get no Destroy button.
			if (!selectedInventoryItem.plot) {
				int top = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
				if (GUI.Button(WindowStyle.LeftButtonGrid(0, 2, descListLeft, top), "Destroy", buttonStyle)) {
					PlaySound(Player.GUI.guiSoundClickButton);
					inventoryWindowState = 2;
				}
			}
		}
		int closeTop = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
		if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, descListLeft, closeTop), "Close", buttonStyle)) {
			PlaySound(Player.GUI.guiSoundClickButton);
			returnToInvWindow = true;
		}
	}

	/// <summary>
	/// Yes calls the item's OnItemDestroyed and then removes the entry at the stored index. No
	/// returns to the description menu.
	/// </summary>
	void DrawDestoryMenu() {
		GUIStyle confirmStyle = GUI.skin.GetStyle("Menu_label");
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		GUI.Label(
			WindowStyle.LeftText(descListLeft, descListBottom),
			"Destroy this item?",
			confirmStyle
		);
		int top = descListBottom + WindowStyle.ButtonHeight + WindowStyle.Padding;
		if (GUI.Button(WindowStyle.LeftButtonGrid(0, 2, descListLeft, top), "Yes", buttonStyle)) {
			PlaySound(destroyItemSound);
			selectedInventoryItem.OnItemDestroyed();
			Player.Inventory.TakeInventoryItem(selectedInventoryItemIndex);
			returnToInvWindow = true;
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, descListLeft, top), "No", buttonStyle)) {
			PlaySound(Player.GUI.guiSoundClickButton);
			inventoryWindowState = 1;
		}
	}

	/// <summary>
	/// Draws one button per quick-bar slot. Slots are numbered from 1 in the QuickBar calls, so
	/// with 4 slots the buttons map i = 0..3 to slots 1..4.
	/// </summary>
	void DrawQuickbarMenu() {
		GUIStyle confirmStyle = GUI.skin.GetStyle("Menu_label");
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		GUI.Label(
			WindowStyle.LeftText(descListLeft, descListBottom),
			"Which Quick Bar slot?",
			confirmStyle
		);
		int rowTop = descListBottom + WindowStyle.ButtonHeight + WindowStyle.Padding;
		int maxWidth = Screen.width;
		int slots = Player.HUD.QuickBar.GetNumSlots();
		for (int i = 0; i < slots; i++) {
			GUIContent slotContent = GetQuickbarSlotIcon(i + 1);
			if (GUI.Button(WindowStyle.ButtonGrid(i, slots, descListLeft, maxWidth, rowTop), slotContent, buttonStyle)) {
				PlaySound(Player.GUI.guiSoundClickButton);
				Player.HUD.QuickBar.AddItem(selectedInventoryItem, i + 1);
				returnToInvWindow = true;
			}
		}
	}

	/// <summary>
	/// Paints a full-screen reading view with the item's own background texture and text colour.
	/// The text height is recalculated each pass through CalculateTextHeight.
	/// </summary>
	void DrawReadableText() {
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle textLabelStyle = GUI.skin.GetStyle("Dflt_label");

		PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
		PaintBackground(
			new Rect(0f, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight),
			selectedTextItem.WindowTexture
		);
		PaintTitleCenter(WindowStyle.CenterText(0), selectedTextItem.DisplayName);
		PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);

		GUIContent renderedText = new GUIContent(text);
		textListHeight = CalculateTextHeight(
			renderedText,
			"Dflt_label",
			textRowWidth,
			marginHeight,
			marginWidth,
			textWindowHeight
		);
		if (firstOpen) {
			firstOpen = false;
			SetScrollLimits(Mathf.CeilToInt(textListHeight), marginHeight, textWindowHeight);
			scrollPosition.y = scrollMinimum;
		}

		PaintScrollKnob(listLeft + rowWidth, textListTop, textWindowHeight, Mathf.CeilToInt(textListHeight));
		scrollPosition = GUI.BeginScrollView(
			new Rect(textListLeft, textListTop, textRowWidth, textWindowHeight),
			scrollPosition,
			new Rect(textListLeft, textListTop, textRowWidth, textListHeight)
		);

		Color tempColor = GUI.color;
		GUI.color = selectedTextItem.TextColor;
		// Overflowing text gets empty margin labels above and below, and the body moves down by
		// marginHeight. Shorter text starts at the top.
		if (textListHeight > textWindowHeight) {
			GUI.Label(
				new Rect(
					textListLeft,
					textListTop,
					textRowWidth,
					marginHeight),
				string.Empty,
				textLabelStyle
			);
			GUI.Label(
				new Rect(
					textListLeft + marginWidth,
					textListTop + marginHeight,
					textRowWidth - 2 * marginWidth,
					textListHeight - 2 * marginHeight),
				renderedText,
				textLabelStyle
			);
			GUI.Label(
				new Rect(
					textListLeft,
					textListTop + marginHeight + textListHeight - 2 * marginHeight,
					textRowWidth,
					marginHeight),
				string.Empty,
				textLabelStyle
			);
		} else {
			GUI.Label(
				new Rect(
					textListLeft + marginWidth,
					textListTop,
					textRowWidth - 2 * marginWidth,
					textListHeight),
				renderedText,
				textLabelStyle
			);
		}
		GUI.color = tempColor;
		GUI.EndScrollView();

		int top = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
		// Close goes back to the description (state 1) and sets firstDescOpen so its scroll limits
		// are rebuilt. Zeroing textListHeight stops Update from flicking the text view.
		if (GUI.Button(WindowStyle.CenterButton(top, 0.2f), "Close", buttonStyle)) {
			PlaySound(Player.GUI.guiSoundClickButton);
			firstDescOpen = true;
			inventoryWindowState = 1;
			textListHeight = 0;
			ResetScrollVelocity();
		}
	}

	/// <summary>
	/// An occupied slot shows its item's icon; an empty slot shows its number.
	/// </summary>
	GUIContent GetQuickbarSlotIcon(int slot) {
		InventoryItem item = Player.HUD.QuickBar.GetItem(slot);
		if (item != null) {
			return new GUIContent(item.icon);
		}
		return new GUIContent(slot.ToString());
	}

	/// <summary>
	/// The title follows the active tab, and None or any other value gives "Inventory".
	/// </summary>
	string GetWindowTitle() {
		if (inventoryTypeFilter == ItemClassificationType.Plot) {
			return "Plot Items";
		} else if(inventoryTypeFilter == ItemClassificationType.Potion) {
			return "Potions";
		} else if(inventoryTypeFilter == ItemClassificationType.Trinket) {
			return "Jewellery";
		} else if(inventoryTypeFilter == ItemClassificationType.Weapon) {
			return "Weapons";
		} else {
			return "Inventory";
		}
	}

	/// <summary>
	/// Replaces any current message and restarts the countdown at 5 seconds' worth of frames.
	/// </summary>
	void ShowErrorMessage(string msg) {
		errorMessage = msg;
		errorMessageDisplayTime = Clock.ConvertSecondsToFrames(5f);
	}
	
	/// <summary>
	/// Clears the error state so an old message isn't shown when the window opens again.
	/// </summary>
	protected override void Close() {
		errorMessage = null;
		errorMessageDisplayTime = 0;
		Player.Character.ActionCloseInventory();
		base.Close();
	}
}
