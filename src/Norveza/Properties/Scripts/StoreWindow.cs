using UnityEngine;

public class StoreWindow : Window
{
	public AudioClip coinsSound;
	
	// Shared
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

	// Buy
	public Texture buyNowIcon;

	// Sell
	public Texture sellNowIcon;

	int buyWindowState;
	int displayState;
	int lastDisplayState;
	int sellWindowState;
	int selectedQuantity;
	int availableQuantity;
	ItemClassificationType sellWindowCategoryFilter;
	ItemClassificationType buyWindowCategoryFilter;
	ItemClassificationType lastSellWindowCategoryFilter;
	ItemClassificationType lastBuyWindowCategoryFilter;
	InventoryItem selectedItem;
	string selectedItemDescription;
	string selectedItemType;
	Store myStore;

	int descButtonsLeft;
	int descListLeft;
	int descListRight;
	int descListTop;
	int descMarginWidth;
	int descMarginHeight;
	int descRowWidth;

	int descWindowHeight;

	int itemDescTop;
	int invSizeLeft;
	int invSizeTop;

	int lastListHeight;
	int listHeight;
	int listLeft;
	int listTop;

	int moneyIconLeft;
	int moneyIconPos;

	// Used by both
	int numItems;
	int rowHeight;
	int rowWidth;
	int windowHeight;

	int tabsTop;

	int buttonPadding;
	int buttonsTop;

	float descListHeight;

	// storedScrollPosition is stored only when switched to Item
	// view - it is used to return scrolling to that point when
	// going back to the full inventory.
	float storedScrollPosition;

	// firstOpen is the first time a particular item description
	// is opened so it can set scrollLimits and scrollPosition.
	bool firstDescOpen;

	// firstOpen is the first time a Store is opened and is used
	// 1) to present All items by default and 2) to reset scroll
	// position when different display is requested.
	bool firstOpen;

	public StoreWindow() : base()
	{
	}
	
	protected override void Init()
	{
		listLeft = WindowStyle.IconButtonHeight;
		listTop = WindowStyle.TitleHeight + WindowStyle.ButtonHeight;
		rowWidth = WindowStyle.PixelsToRight(listLeft) - WindowStyle.ScrollKnobWidth - WindowStyle.Padding;
		rowHeight = WindowStyle.IconButtonHeight;

		tabsTop = WindowStyle.TitleHeight;
		windowHeight = WindowStyle.PixelsFromBottom(listTop) - WindowStyle.ButtonHeight - WindowStyle.Padding;
		
		invSizeLeft = Screen.width - WindowStyle.ButtonHeight - WindowStyle.Padding;
		invSizeTop = tabsTop;
		moneyIconLeft = WindowStyle.PixelsWide(0.6f);
		moneyIconPos = rowHeight / 4;

		buttonPadding = WindowStyle.ButtonHeight;
		buttonsTop = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);

		// Init desc render area: item type, (maybe condition), description
		descListLeft = WindowStyle.PixelsWide(7/100f);
		descListRight = WindowStyle.PixelsWide(60/100f);
		descRowWidth = descListRight - descListLeft;
		descMarginHeight = WindowStyle.PixelsHigh(6/100f);
		descButtonsLeft = descListLeft + descRowWidth + WindowStyle.ScrollKnobWidth + WindowStyle.Padding;

		itemDescTop = WindowStyle.ButtonHeight * 2 + WindowStyle.Padding;

		descListTop = itemDescTop;

		// descwindowheight = space to bottom of screen - button and padding
		descWindowHeight = WindowStyle.PixelsFromBottom(descListTop) - WindowStyle.ButtonHeight - WindowStyle.Padding;
	}
	
	public void Show(Store s)
	{
		myStore = s;
		buyWindowCategoryFilter = ItemClassificationType.None;
		sellWindowCategoryFilter = ItemClassificationType.None;
		displayState = 0; // buy
		firstOpen = true;
		ResetScrollVelocity();
		ResetTouchLocation();
		Open();
	}
	
	protected void Update()
	{
		if ((buyWindowState == 0 && displayState == 0) || (sellWindowState == 0 && displayState == 1)) {
			if (displayState != lastDisplayState) {
				buyWindowCategoryFilter = ItemClassificationType.None;
				sellWindowCategoryFilter = ItemClassificationType.None;
				firstOpen = true;
			}
			lastDisplayState = displayState;
			
			// calculate scroll height only when changing filter or adding/removing item from inventory (display changes)
			if (displayState == 0) {
				numItems = GetNumDisplayedItems(myStore.Inventory, buyWindowCategoryFilter);
			} else if (displayState == 1) {
				numItems = GetNumDisplayedItems(Player.Inventory, sellWindowCategoryFilter, CanSellItem);
			}

			listHeight = CalculateListHeight(rowHeight, windowHeight, numItems);
			SetScrollLimits(listHeight, rowHeight, windowHeight);

			if (listHeight != lastListHeight) {
				// scrollPosition.y is not reset, but must have limits adjusted on changes.
				// Without adjustment, on changing from large to small list we see blank area and cannot scroll enough to fix it.
				scrollPosition.y = Mathf.Clamp(scrollPosition.y, scrollMinimum, scrollMaximum);
			}
			lastListHeight = listHeight;
			ProcessFlickEvents(0, listTop, rowWidth + listLeft, windowHeight, scrollMaximum, scrollMinimum, rowHeight);
		} else if (buyWindowState == 1 || sellWindowState == 1) {
			if (descListHeight > 0) {
				ProcessFlickEvents(descListLeft, descListTop, descRowWidth, descWindowHeight, scrollMaximum, scrollMinimum, descMarginHeight);
			}
		}		
	}

	protected override void OnGUI()
	{	
		int yTop = WindowStyle.TitleHeight + WindowStyle.ButtonHeight;
		
		// top bevel box - separated for guarenteed rendering sequence
		PaintTopBevelBox(0, 0, Screen.width, yTop);
		
		// background - covers remainder of entire screen below top box
		PaintBackground(new Rect(0, yTop, Screen.width, Screen.height - yTop), WindowBackground);
		
		if (IsPopupShowing()) DimScreen();
		
		// first display = Buy
		if (displayState == 0) {
			PaintBuyWindow();
		} else {
			PaintSellWindow();
		}

		if (IsPopupShowing()) PaintPopupMessage();
	}
	
	void PaintBuyWindow()
	{
		base.OnGUI();
		
		// Get styles
		GUIStyle box = GUI.skin.GetStyle("Dflt_box");
		GUIStyle buttonCenter = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle textStyle = GUI.skin.GetStyle("Dflt_label");
		GUIStyle button = GUI.skin.GetStyle("Dflt_Button");
		GUIStyle nameTextStyle = GUI.skin.GetStyle("Char_NameText");
	
		// bottom bevel box - separated for guarenteed rendering sequence
		PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);
				
		// full item list
		if (buyWindowState == 0) {
			PaintTitleCenter(WindowStyle.CenterText(0), myStore.DisplayName);
			PaintNavigationBar();
			
			// calculate scroll height only when changing filter or adding/removing item from inventory (display changes)
			if ((buyWindowCategoryFilter != lastBuyWindowCategoryFilter) || firstOpen) {
				lastBuyWindowCategoryFilter = buyWindowCategoryFilter;
				firstOpen = false;
				listHeight = CalculateListHeight(rowHeight, windowHeight, GetNumDisplayedItems(myStore.Inventory, buyWindowCategoryFilter));
				SetScrollLimits(listHeight, rowHeight, windowHeight);
				scrollPosition.y = scrollMinimum;
				ResetScrollVelocity();
				ResetTouchLocation();
			}
			PaintScrollKnob(listLeft + rowWidth, listTop, windowHeight, listHeight);
			
			// place the list area being looked at
			Rect listWindow = new Rect(0, listTop, rowWidth + listLeft, windowHeight);
			scrollPosition = GUI.BeginScrollView(listWindow, scrollPosition, 
			                                     new Rect(0, 0, (rowWidth + listLeft), listHeight));
			
			int bump = (listHeight > windowHeight) ? 1 : 0;
			string lastGuiName = string.Empty;
			for (int i = 0; i < myStore.Inventory.GetInventorySize(); i++) {
				// get item at position i in inventory
				InventoryItem item = myStore.Inventory.GetInventoryItem(i);

				if ((item.Classification == buyWindowCategoryFilter) || (buyWindowCategoryFilter == ItemClassificationType.None)) {
					// there may be several of the same item
					if (item.name != lastGuiName) {
						lastGuiName = item.name;
						// position the button; must get location after bump for possible scroll bar
						int rowY = rowHeight * bump;
						
						// if the item is visible (in the list)
						if (IsDrawnInList(rowY, WindowStyle.IconButtonHeight, listWindow)) {							
							// show Buy Now button only if player has enough money AND room in inventory
							if ((Player.Character.Coins >= myStore.GetItemSellPrice(item)) && 
					    		(Player.Inventory.GetInventorySize() < Player.Inventory.GetMaximumInventorySize())) {
						    	GUIStyle smallButton = GUI.skin.GetStyle("Dflt_ButtonClear");
						    	int bigger = WindowStyle.ButtonHeight;
								int converter = WindowStyle.Padding / 2;
								GUI.Button(new Rect(WindowStyle.Padding, rowY + converter, bigger, bigger), 
							    	buyNowIcon, smallButton);
								// for now to give a clean click response
								if (IsTouchInWindow(GetTouchLocation(), 0, rowY, listLeft, rowHeight) && (!IsFlickInProgress())) {
									BuyItem(item, 1);
									
									// must store scroll position since buying possibly changes the filtered list (has fewer items)
									storedScrollPosition = scrollPosition.y;
									ResetTouchLocation();
					    		}
					    	}
						    			
						    GUIStyle clearButton = GUI.skin.GetStyle("Dflt_button");
						    GUI.Button(new Rect(listLeft, rowY, rowWidth, rowHeight), string.Empty, clearButton);
							PaintButtonItem(listLeft, rowY, rowWidth, item, myStore.Inventory.CountItems(item.name));
							PaintMoneyIcon(moneyIconLeft, rowY + moneyIconPos, myStore.GetItemSellPrice(item));

							if (IsTouchInWindow(GetTouchLocation(), listLeft, rowY, rowWidth, rowHeight) && (!IsFlickInProgress())) {
								PlaySound(Player.GUI.guiSoundClickButton);
								selectedItem = item;
								selectedItemDescription = item.Description;
				    			selectedItemType = item.Type;
								buyWindowState = 1;
								firstDescOpen = true;
								if (myStore.GetHasUnlimitedStock(selectedItem)) {
									availableQuantity = 99;
								} else {
									availableQuantity = myStore.Inventory.CountItems(selectedItem.name);
								}
								selectedQuantity = 1;
								storedScrollPosition = scrollPosition.y;
								ResetTouchLocation();
							}
						}

						bump++;
					}
				}
			}
			GUI.EndScrollView();

			// 3 horizontal choices filling full width at bottom
			if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, WindowStyle.Padding, buttonsTop, buttonPadding), "Sell", buttonCenter)) {
				PlaySound(Player.GUI.guiSoundClickButton);
				Player.Inventory.SortInventory();
				displayState = 1; // sell
			}
		
		} else if (buyWindowState == 1) {
			// item details
			GUI.Label(new Rect(descListLeft, 0, descRowWidth, rowHeight), string.Empty, button);						
			PaintTitleIcon(descListLeft, 0, descRowWidth, selectedItem.icon, selectedItem.DisplayName, availableQuantity);
			// Price
			Vector2 prcXY = textStyle.CalcSize(new GUIContent("Cost"));
			GUI.Label(WindowStyle.LeftText(descListLeft, WindowStyle.IconButtonHeight), "Cost", textStyle);
			PaintMoneyIcon(descListLeft + (int)prcXY.x + 4*WindowStyle.Padding, WindowStyle.IconButtonHeight, myStore.GetItemSellPrice(selectedItem));

			// paint player inventory money and size at right
			PaintMoneyTotalIcon(moneyIconLeft, WindowStyle.IconButtonHeight, Player.Character.Coins);
			PaintInventorySizeIcon(invSizeLeft, invSizeTop, Player.Inventory);

			// 4 items:  type, requirements, description, quantity
			GUIContent typeText = new GUIContent(selectedItemType);
			// this adds players level and equipment levels
			GUIContent reqText = new GUIContent(selectedItem.Requirements);
			GUIContent descText = new GUIContent(selectedItemDescription);
						
			// get height of each part
			// type header is an exact height, so just use a constant for it
			float tyHt = WindowStyle.TextHeight - (2 * WindowStyle.Padding);
			
			float descHt = box.CalcHeight(new GUIContent(descText), descRowWidth - 2*descMarginWidth);
			float reqHt = 0;
			if (selectedItem.Requirements != null) {
				reqHt = WindowStyle.TextHeight - WindowStyle.Padding;
			}
			
			// find the height for the whole view
			descListHeight = tyHt + reqHt + descHt;
			
			// if description is larger than frame, add space above and below for scrolling
			if (descListHeight > descWindowHeight) {
				descListHeight += (2 * descMarginHeight);
			}

			if (firstDescOpen) {
				firstDescOpen = false;
				SetScrollLimits(Mathf.CeilToInt(descListHeight), descMarginHeight, descWindowHeight);
				scrollPosition.y = scrollMinimum;
			}
			
			PaintScrollKnob(descListLeft + descRowWidth, descListTop, descWindowHeight,
			                Mathf.CeilToInt(descListHeight));
			
			scrollPosition = GUI.BeginScrollView(new Rect(descListLeft, descListTop, descRowWidth, descWindowHeight), 
			                                     scrollPosition,
			                                     new Rect(descListLeft, descListTop, descRowWidth, descListHeight));
			
			// place views in scrolling pane
			float curPos = descListTop;
			
			// if description is larger than frame, add space above and below for scrolling
			if (descListHeight > descWindowHeight) {
				GUI.Label(new Rect(descListLeft + descMarginWidth, curPos, descRowWidth, descMarginHeight), string.Empty, textStyle);
				curPos += descMarginHeight;
			}

			GUI.Label(new Rect(descListLeft + descMarginWidth, curPos, descRowWidth, tyHt), typeText, nameTextStyle);
			curPos += tyHt;
			
			if (selectedItem.Requirements != null) {
				// store normal color to re-store below
				Color regCol = textStyle.normal.textColor;		
				if ((selectedItem.IsEquippable() && !selectedItem.CanEquip()) ||
					(selectedItem.IsUsable() && !selectedItem.CanUse())) {
					textStyle.normal.textColor = Color.red;
				}
				
				GUI.Label(new Rect(descListLeft + descMarginWidth, curPos, descRowWidth, reqHt), reqText, textStyle);			
	
				// re-set normal color
				textStyle.normal.textColor = regCol;
				curPos += reqHt;
			}
			
			// full description
			GUI.Box(new Rect(descListLeft + descMarginWidth, curPos, descRowWidth - (2*descMarginWidth), descHt), 
			        descText, box);
			
			curPos += descHt;

			// if description is larger than frame, add space above and below for scrolling
			if (descListHeight > descWindowHeight) {
				GUI.Label(new Rect(descListLeft + descMarginWidth, curPos, descRowWidth, descMarginHeight), string.Empty, textStyle);
			}
			
			GUI.EndScrollView();

			// quantity to buy button - guaranteed has at least 1 of current item and under 100 (unlimited stock)
			string buyQ = GetBuyQuantityString(selectedQuantity, availableQuantity);
			int rectTop = descListTop;
			if (GUI.Button(WindowStyle.LeftButton(descButtonsLeft, rectTop), buyQ, buttonCenter) && (!IsPopupShowing())) {
				if (Player.Character.Coins >= (selectedQuantity * myStore.GetItemSellPrice(selectedItem))) {
					if ((Player.Inventory.GetInventorySize() + selectedQuantity) <= Player.Inventory.GetMaximumInventorySize()) {
						BuyItem(selectedItem, selectedQuantity);
						buyWindowState = 0; // inventory
						descListHeight = 0;
						scrollPosition.y = storedScrollPosition;
						ResetScrollVelocity();
						ResetTouchLocation();
					} else {
						ShowPopupMessage("Your inventory is full.");
						Player.HUD.PlaySound(Player.GUI.guiSoundFail);						
					}
				} else {
					ShowPopupMessage("You do not have enough money.");
					Player.HUD.PlaySound(Player.GUI.guiSoundFail);
				}
			}

			// + and - can buy quantity
			if (availableQuantity > 1) {
				int moreY = descListTop + WindowStyle.ButtonHeight + WindowStyle.Padding;
				if (GUI.Button(WindowStyle.LeftButtonGrid(0, 2, descButtonsLeft, moreY), "Less", buttonCenter)) {
					PlaySound(Player.GUI.guiSoundClickButton);
					if (selectedQuantity > 1) selectedQuantity--;
				}
				if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, descButtonsLeft, moreY), "More", buttonCenter)) {
					PlaySound(Player.GUI.guiSoundClickButton);
					if (selectedQuantity < availableQuantity) selectedQuantity++;
				}
			}
			
			// back to store button
			if (GUI.Button(WindowStyle.LeftButton(descButtonsLeft, WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight)), 
			               "Back to Store", buttonCenter) && (!IsPopupShowing())) {
				PlaySound(Player.GUI.guiSoundClickButton);
				buyWindowState = 0; // inventory
				descListHeight = 0;
				scrollPosition.y = storedScrollPosition;
				ResetScrollVelocity();
				ResetTouchLocation();
			}
		}
	}
	
	void BuyItem(InventoryItem item, int quantity)
	{
		for (int qIter = 0; qIter < quantity; qIter++) {
			if (!myStore.GetHasUnlimitedStock(item)) myStore.Inventory.TakeInventoryItem(item.name);
			Player.Inventory.AddInventoryItem(item);
		}
		Player.HUD.PlaySound(item.pickupSound);
		Player.Character.ApplyCoins(-quantity * myStore.GetItemSellPrice(item));
	}

	void PaintSellWindow()
	{
		base.OnGUI();
		
		// Get styles
		GUIStyle box = GUI.skin.GetStyle("Dflt_box");
		GUIStyle buttonCenter = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle textStyle = GUI.skin.GetStyle("Dflt_label");
		GUIStyle clearButton = GUI.skin.GetStyle("Dflt_Button");
		GUIStyle nameTextStyle = GUI.skin.GetStyle("Char_NameText");
			
		// bottom bevel box - separated for guarenteed rendering sequence
		PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);
		
		// full item list
		if (sellWindowState == 0) {
			PaintTitleCenter(WindowStyle.CenterText(0), "Party Inventory");
			PaintNavigationBar();
			
			// calculate scroll height only when changing filter or adding/removing item from inventory (display changes)
			if ((sellWindowCategoryFilter != lastSellWindowCategoryFilter) || firstOpen) {
				lastSellWindowCategoryFilter = sellWindowCategoryFilter;
				firstOpen = false;
				listHeight = CalculateListHeight(rowHeight, windowHeight, 
				                                 GetNumDisplayedItems(Player.Inventory, 
				                                                      sellWindowCategoryFilter, 
				                                                      CanSellItem));
				SetScrollLimits(listHeight, rowHeight, windowHeight);
				scrollPosition.y = scrollMinimum;
				ResetScrollVelocity();
				ResetTouchLocation();
			}
			PaintScrollKnob(listLeft + rowWidth, listTop, windowHeight, listHeight);
			
			// place the list area being looked at
			Rect listWindow = new Rect(0, listTop, rowWidth + listLeft, windowHeight);
			scrollPosition = GUI.BeginScrollView(listWindow, scrollPosition, 
			                                     new Rect(0, 0, (rowWidth + listLeft), listHeight));
			
			int bump = (listHeight > windowHeight) ? 1 : 0;
			string lastGuiName = string.Empty;
			for (int i = 0; i < Player.Inventory.GetInventorySize(); i++) {
				// get item at position i in inventory
				InventoryItem item = Player.Inventory.GetInventoryItem(i);

				if ((item.Classification == sellWindowCategoryFilter) || (sellWindowCategoryFilter == ItemClassificationType.None)) {
					if (CanSellItem(Player.Inventory, item) && (item.name != lastGuiName)) {
					
						lastGuiName = item.name;
						// position the button; must get location after bump for possible scroll bar
						int rowY = rowHeight * bump;
						
						// if the item is visible (in the list)
						if (IsDrawnInList(rowY, WindowStyle.IconButtonHeight, listWindow)) {							
							// show Sell Now button only if player has items of this kind to sell
							int quantity = GetSellQuantity(item);
							if (quantity > 0) {
						    	GUIStyle smallButton = GUI.skin.GetStyle("Dflt_ButtonClear");
						    	int bigger = WindowStyle.ButtonHeight;
								int converter = WindowStyle.Padding / 2;
								GUI.Button(new Rect(WindowStyle.Padding, rowY + converter, bigger, bigger), 
							    	sellNowIcon, smallButton);
								// for now to give a clean click response
								if (IsTouchInWindow(GetTouchLocation(), 0, rowY, listLeft, rowHeight) && (!IsFlickInProgress())) {
									SellItem(item, 1);
									
									// must store scroll position since selling possibly changes the filtered list (has fewer items)
									storedScrollPosition = scrollPosition.y;
									ResetTouchLocation();
					    		}
					    
							    GUIStyle buyClearButton = GUI.skin.GetStyle("Dflt_button");
							    GUI.Button(new Rect(listLeft, rowY, rowWidth, rowHeight), string.Empty, buyClearButton);
								PaintButtonItem(listLeft, rowY, rowWidth, item, quantity);
								PaintMoneyIcon(moneyIconLeft, rowY + moneyIconPos, myStore.GetItemBuyPrice(item));
								
								if (IsTouchInWindow(GetTouchLocation(), listLeft, rowY, rowWidth, rowHeight) && (!IsFlickInProgress())) {
									PlaySound(Player.GUI.guiSoundClickButton);
									selectedItem = item;
									selectedItemDescription = item.Description;
					    			selectedItemType = item.Type;
									sellWindowState = 1;
									firstDescOpen = true;
									availableQuantity = GetSellQuantity(selectedItem);
									selectedQuantity = 1;
									storedScrollPosition = scrollPosition.y;
									ResetTouchLocation();
								}
							}
						}

						bump++;
					}
				}
			}
			GUI.EndScrollView();

			// 3 horizontal choices filling full width at bottom
			if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, WindowStyle.Padding, buttonsTop, buttonPadding), "Buy", buttonCenter)) {
				PlaySound(Player.GUI.guiSoundClickButton);
				myStore.Inventory.SortInventory();
				displayState = 0; // buy
			}
		
		} else if (sellWindowState == 1) {
			// item details
			GUI.Label(new Rect(descListLeft, 0, descRowWidth, rowHeight), string.Empty, clearButton);						
			PaintTitleIcon(descListLeft, 0, descRowWidth, selectedItem.icon, selectedItem.DisplayName, availableQuantity);
			// Price
			Vector2 prcXY = textStyle.CalcSize(new GUIContent("Offer"));
			GUI.Label(WindowStyle.LeftText(descListLeft, WindowStyle.IconButtonHeight), "Offer", textStyle);
			PaintMoneyIcon(descListLeft + (int)prcXY.x + 4*WindowStyle.Padding, WindowStyle.IconButtonHeight, myStore.GetItemBuyPrice(selectedItem));
			
			// paint player inventory money and size at right
			PaintMoneyTotalIcon(moneyIconLeft, WindowStyle.IconButtonHeight, Player.Character.Coins);
			PaintInventorySizeIcon(invSizeLeft, invSizeTop, Player.Inventory);

			// 4 items:  type, requirements, description, quantity
			GUIContent typeText = new GUIContent(selectedItemType);
			// this adds players level and equipment levels
			GUIContent reqText = new GUIContent(selectedItem.Requirements);
			GUIContent descText = new GUIContent(selectedItemDescription);
						
			// get height of each part
			// type header is an exact height, so just use a constant for it
			float tyHt = WindowStyle.TextHeight - (2 * WindowStyle.Padding);
			
			float descHt = box.CalcHeight(new GUIContent(descText), descRowWidth - 2*descMarginWidth);
			float reqHt = 0;
			if (selectedItem.Requirements != null) {
				reqHt = WindowStyle.TextHeight - WindowStyle.Padding;
			}
			
			// find the height for the whole view
			descListHeight = tyHt + reqHt + descHt;
			
			// if description is larger than frame, add space above and below for scrolling
			if (descListHeight > descWindowHeight) {
				descListHeight += (2 * descMarginHeight);
			}

			if (firstDescOpen) {
				firstDescOpen = false;
				SetScrollLimits(Mathf.CeilToInt(descListHeight), descMarginHeight, descWindowHeight);
				scrollPosition.y = scrollMinimum;
			}
			
			PaintScrollKnob(descListLeft + descRowWidth, descListTop, descWindowHeight,
			                Mathf.CeilToInt(descListHeight));
			
			scrollPosition = GUI.BeginScrollView(new Rect(descListLeft, descListTop, descRowWidth, descWindowHeight), 
			                                     scrollPosition,
			                                     new Rect(descListLeft, descListTop, descRowWidth, descListHeight));
			
			// place views in scrolling pane
			float curPos = descListTop;
			
			// if description is larger than frame, add space above and below for scrolling
			if (descListHeight > descWindowHeight) {
				GUI.Label(new Rect(descListLeft + descMarginWidth, curPos, descRowWidth, descMarginHeight), string.Empty, textStyle);
				curPos += descMarginHeight;
			}

			GUI.Label(new Rect(descListLeft + descMarginWidth, curPos, descRowWidth, tyHt), typeText, nameTextStyle);
			curPos += tyHt;
			
			if (selectedItem.Requirements != null) {
				// store normal color to re-store below
				Color regCol = textStyle.normal.textColor;		
				if ((selectedItem.IsEquippable() && !selectedItem.CanEquip()) ||
					(selectedItem.IsUsable() && !selectedItem.CanUse())) {
					textStyle.normal.textColor = Color.red;
				}
				
				GUI.Label(new Rect(descListLeft + descMarginWidth, curPos, descRowWidth, reqHt), reqText, textStyle);			
	
				// re-set normal color
				textStyle.normal.textColor = regCol;
				curPos += reqHt;
			}
			
			// full description
			GUI.Box(new Rect(descListLeft + descMarginWidth, curPos, descRowWidth - (2*descMarginWidth), descHt), 
			        descText, box);
			
			curPos += descHt;

			// if description is larger than frame, add space above and below for scrolling
			if (descListHeight > descWindowHeight) {
				GUI.Label(new Rect(descListLeft + descMarginWidth, curPos, descRowWidth, descMarginHeight), string.Empty, textStyle);
			}
			
			GUI.EndScrollView();

			// quantity to sell button (selling 0 items generates a popup warning)
			int rectTop = descListTop;
			string sellQ = GetSellQuantityString(selectedQuantity, availableQuantity);
			if (GUI.Button(WindowStyle.LeftButton(descButtonsLeft, rectTop), sellQ, buttonCenter) && (!IsPopupShowing())) {
				if (availableQuantity > 0) {
					SellItem(selectedItem, selectedQuantity);
					sellWindowState = 0; // inventory
					descListHeight = 0;
					scrollPosition.y = storedScrollPosition;
					ResetScrollVelocity();
					ResetTouchLocation();
				} else {
					Player.HUD.PlaySound(Player.GUI.guiSoundFail);
					ShowPopupMessage("You cannot sell this item.");
				}
			}

			// + and - can sell quantity
			if (availableQuantity > 1) {
				int moreY = descListTop + WindowStyle.ButtonHeight + WindowStyle.Padding;
				if (GUI.Button(WindowStyle.LeftButtonGrid(0, 2, descButtonsLeft, moreY), "Less", buttonCenter)) {
					PlaySound(Player.GUI.guiSoundClickButton);
					if (selectedQuantity > 1) selectedQuantity--;
				}
				if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, descButtonsLeft, moreY), "More", buttonCenter)) {
					PlaySound(Player.GUI.guiSoundClickButton);
					if (selectedQuantity < availableQuantity) selectedQuantity++;
				}
			}
			
			// back to inventory button
			if (GUI.Button(WindowStyle.LeftButton(descButtonsLeft, WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight)), 
			               "Back to Inventory", buttonCenter) && (!IsPopupShowing())) {
				PlaySound(Player.GUI.guiSoundClickButton);
				sellWindowState = 0; // inventory
				descListHeight = 0;
				scrollPosition.y = storedScrollPosition; // coming from several lists of different heights
				ResetScrollVelocity();
				ResetTouchLocation();
			}
		}		
	}
	
	void SellItem(InventoryItem item, int quantity)
	{
		for (int qIter = 0; qIter < quantity; qIter++) {
			Player.Character.ApplyCoins(myStore.GetItemBuyPrice(item));
			InventoryItem sold = Player.Inventory.TakeInventoryItem(item.name);
			
			// check for auto-restocking commodity
			if (!sold.commodity) myStore.Inventory.AddInventoryItem(sold);
		}
		Player.HUD.PlaySound(coinsSound);
	}
	
	bool CanSellItem(Inventory inv, InventoryItem item)
	{
		if (item.plot) return false;
		if (item.cost <= 0) return false;
		
		// cannot sell last item if equipped
		if (item.IsEquipped() && (inv.CountItems(item.name) == 1)) return false;
		
		return true;
	}
	
	int GetSellQuantity(InventoryItem item)
	{
		if (item.plot) return 0;
		if (item.cost <= 0) return 0;
		
		if (item.IsEquipped()) {
			// cannot sell last one if equipped
			return (Player.Inventory.CountItems(item.name) - 1);
		} else {
			return Player.Inventory.CountItems(item.name);
		}
	}
	
	string GetSellQuantityString(int q, int max)
	{
		if (q == 1) {
			return "Sell Item";
		} else if (q == max) {
			return "Sell All";
		} else {
			return ("Sell: " + q.ToString());
		}
	}

	string GetBuyQuantityString(int q, int max)
	{
		if (q == 1) {
			return "Buy Item";
		} else if (q == max) {
			return "Buy All";
		} else {
			return ("Buy: " + q.ToString());
		}
	}

	void PaintNavigationBar()
	{		
		GUIStyle iconButton = GUI.skin.GetStyle("Dflt_ButtonClear");
		
		// on upper right corner ::
		PaintMoneyTotalIcon(moneyIconLeft, WindowStyle.IconButtonHeight, Player.Character.Coins);
		PaintInventorySizeIcon(invSizeLeft, invSizeTop, Player.Inventory);
		
		// DO NOT USE TOUCH LOCATION TO COMPARE - BUTTONS EAT IT
		// Tabs :
		Texture myTex;
		if (displayState == 0) {
			myTex = (buyWindowCategoryFilter == ItemClassificationType.None) ? 
				inventoryCategoryAllIcon_on : inventoryCategoryAllIcon;
		} else {
			myTex = (sellWindowCategoryFilter == ItemClassificationType.None) ? 
				inventoryCategoryAllIcon_on : inventoryCategoryAllIcon;
		}
		if (GUI.Button(WindowStyle.LeftTabGrid(0, listLeft, tabsTop), myTex, iconButton)) {
			PlaySound(Player.GUI.guiSoundClickTab);
			if (displayState == 0) {
				buyWindowCategoryFilter = ItemClassificationType.None;
			} else {
				sellWindowCategoryFilter = ItemClassificationType.None;
			}
		}

		if (displayState == 0) {
			myTex = (buyWindowCategoryFilter == ItemClassificationType.Weapon) ? 
				inventoryCategoryWeaponsIcon_on : inventoryCategoryWeaponsIcon;
		} else {
			myTex = (sellWindowCategoryFilter == ItemClassificationType.Weapon) ? 
				inventoryCategoryWeaponsIcon_on : inventoryCategoryWeaponsIcon;
		}
		if (GUI.Button(WindowStyle.LeftTabGrid(1, listLeft, tabsTop), myTex, iconButton)) {
			PlaySound(Player.GUI.guiSoundClickTab);
			if (displayState == 0) {
				buyWindowCategoryFilter = ItemClassificationType.Weapon;
			} else {
				sellWindowCategoryFilter = ItemClassificationType.Weapon;
			}
		}
				
		if (displayState == 0) {
			myTex = (buyWindowCategoryFilter == ItemClassificationType.Trinket) ? 
				inventoryCategoryTrinketIcon_on : inventoryCategoryTrinketIcon;
		} else {
			myTex = (sellWindowCategoryFilter == ItemClassificationType.Trinket) ? 
				inventoryCategoryTrinketIcon_on : inventoryCategoryTrinketIcon;
		}
		if (GUI.Button(WindowStyle.LeftTabGrid(2, listLeft, tabsTop), myTex, iconButton)) {
			PlaySound(Player.GUI.guiSoundClickTab);
			if (displayState == 0) {
				buyWindowCategoryFilter = ItemClassificationType.Trinket;
			} else {
				sellWindowCategoryFilter = ItemClassificationType.Trinket;
			}
		}
		
		if (displayState == 0) {
			myTex = (buyWindowCategoryFilter == ItemClassificationType.Potion) ? 
				inventoryCategoryPotionsIcon_on : inventoryCategoryPotionsIcon;
		} else {
			myTex = (sellWindowCategoryFilter == ItemClassificationType.Potion) ? 
				inventoryCategoryPotionsIcon_on : inventoryCategoryPotionsIcon;
		}
		if (GUI.Button(WindowStyle.LeftTabGrid(3, listLeft, tabsTop), myTex, iconButton)) {
			PlaySound(Player.GUI.guiSoundClickTab);
			if (displayState == 0) {
				buyWindowCategoryFilter = ItemClassificationType.Potion;
			} else {
				sellWindowCategoryFilter = ItemClassificationType.Potion;
			}
		}

		if (displayState == 0) {
			myTex = (buyWindowCategoryFilter == ItemClassificationType.Plot) ? 
				inventoryCategoryMiscIcon_on : inventoryCategoryMiscIcon;
		} else {
			myTex = (sellWindowCategoryFilter == ItemClassificationType.Plot) ? 
				inventoryCategoryMiscIcon_on : inventoryCategoryMiscIcon;
		}
		if (GUI.Button(WindowStyle.LeftTabGrid(4, listLeft, tabsTop), myTex, iconButton)) {
			PlaySound(Player.GUI.guiSoundClickTab);
			if (displayState == 0) {
				buyWindowCategoryFilter = ItemClassificationType.Plot;
			} else {
				sellWindowCategoryFilter = ItemClassificationType.Plot;
			}
		}

		GUIStyle buttonCenter = GUI.skin.GetStyle("Dflt_ButtonCenter");
		if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, WindowStyle.Padding, buttonsTop), "Close", buttonCenter)) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Close();
		}		
	}
	
	protected override void Close()
	{
		base.Close();
		selectedItemDescription = null;
		selectedItem = null;
		selectedItemType = null;		
		Player.Character.ActionStopConversation(true);
	}	
}
