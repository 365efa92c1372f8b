/*
 * Shows a two-page window for moving items between an opened container and the player's inventory:
 * page 0 lists the container's contents to take, and page 1 lists the player's storable items to
 * put. Show must run first, because it binds the container and resets both filters. Each frame,
 * Update recounts the active page's rows, sizes the list, clamps the scroll and handles flicks.
 * OnGUI then paints the active page followed by the shared bar of category tabs and the Close
 * button. Each page keeps its own filter, and a change of page or filter, or a fresh Show, returns
 * the list to its top.
 */
using UnityEngine;

public class StorageWindow : Window
{
	// Category Icons
	public	Texture	inventoryCategoryTrinketIcon;
	public	Texture	inventoryCategoryTrinketIcon_on;
	public	Texture	inventoryCategoryAllIcon;
	public	Texture	inventoryCategoryAllIcon_on;
	public	Texture	inventoryCategoryWeaponsIcon;
	public	Texture	inventoryCategoryWeaponsIcon_on;
	public	Texture	inventoryCategoryPotionsIcon;
	public	Texture	inventoryCategoryPotionsIcon_on;
	public	Texture	inventoryCategoryMiscIcon;
	public	Texture	inventoryCategoryMiscIcon_on;

	/// <summary>
	/// Per-page category filters, where None shows every item; the last* copies let each paint
	/// method notice a changed filter and reset the scroll.
	/// </summary>
	private	ItemClassificationType	getWindowCategoryFilter;
	private	ItemClassificationType	putWindowCategoryFilter;
	private	ItemClassificationType	lastGetWindowCategoryFilter;
	private	ItemClassificationType	lastPutWindowCategoryFilter;
							
	private	Container	myContainer;
	private	int			buttonsTop;
	/// <summary>
	/// 0 selects the take page (container contents) and 1 selects the put page (player inventory);
	/// Update compares it with lastDisplayState to detect a page switch.
	/// </summary>
	private	int			displayState;
	// Inventory Sizeometer
	private	int			invSizeLeft;
	private	int			invSizeTop;

	private	int			lastDisplayState;
	private	int			lastListHeight;
	private	int			listHeight;
	private	int			listLeft;
	private	int			listTop;
	private	int			numItems;
	
	private	int			buttonPadding;
	private	int			rowHeight;
	private	int			rowWidth;
	private	int			tabsTop;
	private	int			windowHeight;
	
	/// <summary>
	/// Set by Show and by page switches, and cleared by the paint method once it has recomputed the
	/// list height and scrolled to the top.
	/// </summary>
	private	bool		firstOpen = false;

	protected override void Init()
	{
		buttonPadding		=	WindowStyle.Padding;
		buttonsTop			=	WindowStyle.PixelsFromBottom( WindowStyle.ButtonHeight );
		listLeft			=	WindowStyle.PixelsWide(0.4f);
		listTop				=	WindowStyle.TitleHeight + WindowStyle.ButtonHeight;
		rowHeight			=	WindowStyle.IconButtonHeight;
		// Leaves room for the scroll knob, which is painted at listLeft + rowWidth directly beside
		// the rows.
		rowWidth			=	WindowStyle.PixelsToRight( listLeft ) - WindowStyle.ScrollKnobWidth - WindowStyle.Padding;
		tabsTop				=	WindowStyle.TitleHeight;
		windowHeight		=	WindowStyle.PixelsFromBottom( listTop ) - WindowStyle.ButtonHeight - WindowStyle.Padding;
		// Puts the inventory size icon at the right edge, one button height plus two paddings in
		// from the screen width.
		invSizeLeft			=	Screen.width - WindowStyle.ButtonHeight - ( 2 * WindowStyle.Padding );
		invSizeTop			=	tabsTop;
	}	
	
	public void Show( Container c )
	{		
		// Update and OnGUI both dereference myContainer, so it must be set before the window
		// opens.
		myContainer				=	c;
		// Set up for first draw
		getWindowCategoryFilter	= ItemClassificationType.None;
		putWindowCategoryFilter	= ItemClassificationType.None;
		// A window opened through Show always starts on the take page.
		displayState 			= 0;
		
		firstOpen				= true;
		ResetScrollVelocity();
		ResetTouchLocation();
		
		PlaySound( Player.GUI.guiSoundOpenWindow );
		Open();
	}
	
	protected override void SetupCameras()
	{
		Player.Camera1.Use(false);
		Player.Camera2.Use(true);
	}
	
	protected override void Close()
	{
		base.Close();
		myContainer.Close(Player.Object);
		Player.Character.ActionCloseContainer( this.gameObject );
	}
		
	protected void Update()
	{
		// On a page switch, both filters drop back to None and firstOpen is set, so the new page
		// starts unfiltered and scrolled to its top.
		if (displayState != lastDisplayState)
		{
			getWindowCategoryFilter	= ItemClassificationType.None;
			putWindowCategoryFilter	= ItemClassificationType.None;
			firstOpen				= true;
		}
		lastDisplayState = displayState;
		
		// The put page counts only items that pass CanStoreItem, which matches the rows
		// PaintPutWindow draws. For any other displayState, numItems keeps its previous value.
		if ( displayState == 0 )
			numItems	=	GetNumDisplayedItems( myContainer.Inventory, getWindowCategoryFilter );
		else
			if ( displayState == 1 )
				numItems	=	GetNumDisplayedItems( Player.Inventory, putWindowCategoryFilter, new Window.GetNumDisplayItemsFilter(CanStoreItem) );
			
		listHeight			=	CalculateListHeight( rowHeight, windowHeight, numItems );
		
		SetScrollLimits( listHeight, rowHeight, windowHeight );
		// Clamps only when the height changed, for example after a moved item shrank the list, so
		// the view cannot stay scrolled past the new limits.
		if ( listHeight != lastListHeight ) 
			scrollPosition.y	=	Mathf.Clamp( scrollPosition.y, scrollMinimum, scrollMaximum );
		lastListHeight		=	listHeight;
					
		// Flick handling reads the scroll limits set just above, so it has to come after
		// SetScrollLimits.
		ProcessFlickEvents( listLeft, listTop, rowWidth, windowHeight, scrollMaximum, scrollMinimum, rowHeight );
	}
	
	protected override void OnGUI()
	{
		if ( displayState == 0 )
			PaintGetWindow();
		else
			PaintPutWindow();
		// The navigation bar is painted after the page and reads displayState, which a page button
		// may have changed earlier in the same pass.
		PaintNavigationBar();
	}
	
	private void PaintGetWindow()
	{
		base.OnGUI();
		GUIStyle textButton	=	GUI.skin.GetStyle( "Dflt_ButtonCenter" );
		
		// Paint Backgrounds
		PaintTopBevelBox( listLeft, 0, Screen.width - listLeft, Screen.height - listTop );
		PaintBackground( new Rect( listLeft, listTop, Screen.width - listLeft, Screen.height - listTop ), WindowBackground );
		
		// Paint Edge
		PaintEdge( listLeft, listTop, (Screen.height - listTop) );

		// Paint Title
		PaintTitleCenter( WindowStyle.LeftText( listLeft, 0 ), myContainer.DisplayName );
		
		// Recalculate List min and max scroll distances		
		if ( getWindowCategoryFilter != lastGetWindowCategoryFilter || firstOpen )
		{
			lastGetWindowCategoryFilter	=	getWindowCategoryFilter;
			firstOpen					= false;
					
			// Get the numer of items in the list for the current filter
			listHeight					=	CalculateListHeight( rowHeight, windowHeight, GetNumDisplayedItems( myContainer.Inventory, getWindowCategoryFilter ) );
			SetScrollLimits( listHeight, rowHeight, windowHeight );
			scrollPosition.y			=	scrollMinimum;
			ResetScrollVelocity();
			ResetTouchLocation();
		}

		// Paint Scroll Bar
		PaintScrollKnob( listLeft + rowWidth, listTop, windowHeight, listHeight );
	
		// Begin List of Items
		Rect scrollBounds = new Rect( listLeft, listTop, rowWidth, windowHeight );
		scrollPosition = GUI.BeginScrollView( scrollBounds, scrollPosition, new Rect( 0f, 0f, rowWidth, listHeight ) );
		// When the list is taller than the window, rows start one row height down.
		int listIndex = ( listHeight > windowHeight ) ? 1: 0;
		
		// Same-named items collapse into one row only when they are adjacent, and the row shows
		// the CountItems total. For example, [Potion, Potion, Sword] gives two rows: Potion ×2 and
		// Sword.
		string priorName = string.Empty;
		for ( int i = 0; i < myContainer.Inventory.GetInventorySize(); ++i )
		{
			InventoryItem item = myContainer.Inventory.GetInventoryItem(i);
			if (item.Classification == getWindowCategoryFilter  || getWindowCategoryFilter == ItemClassificationType.None) 
			{				
				if(item.name != priorName)
				{
					priorName = item.name;
					// Rows outside the visible bounds are neither drawn nor tappable, but
					// listIndex still advances so later rows keep their positions.
					if (IsDrawnInList (rowHeight * listIndex, WindowStyle.IconButtonHeight, scrollBounds))
					{
						GUIStyle dfltButton = GUI.skin.GetStyle("Dflt_button");
						GUI.Button(new Rect(WindowStyle.Padding, rowHeight * listIndex, rowWidth, rowHeight), string.Empty, dfltButton );
						PaintButtonItem(WindowStyle.Padding, rowHeight * listIndex, rowWidth, item, myContainer.Inventory.CountItems(item.name));
					
						// A tap counts only when no flick is in progress, and it moves the item at
						// index i, the first of its name group, so each tap transfers a single
						// item.
						if( IsTouchInWindow( GetTouchLocation(), 0, rowHeight * listIndex, rowWidth, rowHeight ) && !IsFlickInProgress() )
						{
							if ( Player.Inventory.CanAddInventoryItem(item) )
							{
								InventoryItem item2	=	myContainer.Inventory.TakeInventoryItem(i);
								Player.Inventory.AddInventoryItem(item2);
								Player.HUD.PlaySound(item.pickupSound);
							}
							else
								Player.HUD.PlaySound(Player.GUI.guiSoundFail);
							// Clears the touch so the same tap is not handled again on the next
							// GUI pass.
							ResetTouchLocation();
						}	
					}
					++listIndex;
				}
			}
		}		
		GUI.EndScrollView();
		// End list of Items
		
		//	Move to Put window
		if ( GUI.Button( WindowStyle.LeftButtonGrid( 0,3, listLeft + WindowStyle.Padding, buttonsTop, buttonPadding ), "Put", textButton ) )
		{
			ResetTouchLocation();
			PlaySound( Player.GUI.guiSoundClickButton );
			// Sorts the player's inventory, which the put page lists next.
			Player.Inventory.SortInventory();
			displayState	=	1;
		}
		
		//TAKE ALL: Transfer all items to the player
		if( GUI.Button( WindowStyle.LeftButtonGrid( 1, 3, listLeft + WindowStyle.Padding, buttonsTop, buttonPadding ), "Take All", textButton ) )
		{
			PlaySound( Player.GUI.guiSoundClickButton );
			// Walks from the last index down, so that if taking removes an entry, the indices not
			// yet visited stay valid. The category filter is ignored, and items the player cannot
			// carry stay in the container.
			for ( int i = myContainer.Inventory.GetInventorySize() - 1; i >= 0 ; i-- )
			{
				InventoryItem item = myContainer.Inventory.GetInventoryItem(i);
				if ( Player.Inventory.CanAddInventoryItem( item ) )
				{
					InventoryItem item2 = myContainer.Inventory.TakeInventoryItem(i);
					Player.Inventory.AddInventoryItem(item2);
				}
			}
		}
	}	

	/// <summary>
	/// Mirrors PaintGetWindow with the player's inventory as the source, a fixed title and
	/// CanStoreItem gating each row.
	/// </summary>
	private void PaintPutWindow()
	{
		base.OnGUI();
		GUIStyle textButton	=	GUI.skin.GetStyle( "Dflt_ButtonCenter" );
		
		// Paint Backgrounds
		PaintTopBevelBox( listLeft, 0, Screen.width - listLeft, Screen.height - listTop );
		PaintBackground( new Rect( listLeft, listTop, Screen.width - listLeft, Screen.height - listTop ), WindowBackground );
		
		// Paint Edge
		PaintEdge( listLeft, listTop, (Screen.height - listTop) );

		// Paint Title
		PaintTitleCenter( WindowStyle.LeftText( listLeft, 0 ), "Party Inventory" );
		
		// Recalculate List min and max scroll distances		
		if ( putWindowCategoryFilter != lastPutWindowCategoryFilter || firstOpen )
		{
			lastPutWindowCategoryFilter	=	putWindowCategoryFilter;
			firstOpen					=	false;
					
			// Get the numer of items in the list for the current filter
			listHeight					=	CalculateListHeight( rowHeight, windowHeight, GetNumDisplayedItems( Player.Inventory, putWindowCategoryFilter, new Window.GetNumDisplayItemsFilter(CanStoreItem) ));
			SetScrollLimits( listHeight, rowHeight, windowHeight );
			scrollPosition.y			=	scrollMinimum;
			ResetScrollVelocity();
			ResetTouchLocation();
		}

		// Paint Scroll Bar
		PaintScrollKnob( listLeft + rowWidth, listTop, windowHeight, listHeight );
	
		// Begin List of Items
		Rect scrollBounds = new Rect( listLeft, listTop, rowWidth, windowHeight );
		scrollPosition = GUI.BeginScrollView( scrollBounds, scrollPosition, new Rect( 0f, 0f, rowWidth, listHeight ) );
		int listIndex = ( listHeight > windowHeight ) ? 1: 0;
		
		string priorName = string.Empty;
		for ( int i = 0; i < Player.Inventory.GetInventorySize(); ++i )
		{
			InventoryItem item = Player.Inventory.GetInventoryItem(i);
			if (item.Classification == putWindowCategoryFilter  || putWindowCategoryFilter == ItemClassificationType.None) 
			{				
				if(item.name != priorName)
				{
					priorName = item.name;
					// priorName is set before this check, so when the first item of a name cannot
					// be stored, later adjacent items of that name are skipped too. listIndex
					// advances only for storable rows.
					if ( CanStoreItem( Player.Inventory, item ) )
					{
						if (IsDrawnInList (rowHeight * listIndex, WindowStyle.IconButtonHeight, scrollBounds))
						{
							GUIStyle dfltButton = GUI.skin.GetStyle("Dflt_button");
							GUI.Button(new Rect(WindowStyle.Padding, rowHeight * listIndex, rowWidth, rowHeight), string.Empty, dfltButton );
							PaintButtonItem(WindowStyle.Padding, rowHeight * listIndex, rowWidth, item, Player.Inventory.CountItems(item.name));
												
							if( IsTouchInWindow( GetTouchLocation(), 0, rowHeight * listIndex, rowWidth, rowHeight ) && !IsFlickInProgress() )
							{
								// The item's fit is checked against the container. When it does
								// not fit, a fail sound plays and the item stays with the player.
								if ( myContainer.Inventory.CanAddInventoryItem(item) )
								{
									PlaySound( Player.GUI.guiSoundClickButton );
									InventoryItem item2	=	Player.Inventory.TakeInventoryItem(i);
									myContainer.Inventory.AddInventoryItem(item2);
								}
								else
									Player.HUD.PlaySound(Player.GUI.guiSoundFail);
								ResetTouchLocation();
							}	
						}
						++listIndex;
					}
				}
			}
		}		
		GUI.EndScrollView();
		// End list of Items
		
		//	Move to Take window
		if ( GUI.Button( WindowStyle.LeftButtonGrid( 0,3, listLeft + WindowStyle.Padding, buttonsTop, buttonPadding ), "Take", textButton ) )
		{
			ResetTouchLocation();
			PlaySound( Player.GUI.guiSoundClickButton );
			// Sorts the container's inventory, which the take page lists next.
			myContainer.Inventory.SortInventory();
			displayState	=	0;
		}		
	}

	private void PaintNavigationBar()
	{
		GUIStyle textButton	=	GUI.skin.GetStyle( "Dflt_ButtonCenter" );
		GUIStyle clearButton	=	GUI.skin.GetStyle( "Dflt_ButtonClear" );
		Texture inventoryCategoryIcon;
		
		// Category tabs start two paddings to the right of the list's left edge.
		int categoryLeft	=	listLeft + ( 2 * WindowStyle.Padding );
		
		
		//PaintInventoryOverlay
		if ( displayState == 0 )
			PaintInventorySizeIcon( invSizeLeft, invSizeTop, myContainer.Inventory );
		else
			PaintInventorySizeIcon( invSizeLeft, invSizeTop, Player.Inventory );
		
		// All category
		if ( displayState == 0 )
			inventoryCategoryIcon = ( getWindowCategoryFilter == ItemClassificationType.None ) ? inventoryCategoryAllIcon_on : inventoryCategoryAllIcon;
		else
			inventoryCategoryIcon = ( putWindowCategoryFilter == ItemClassificationType.None ) ? inventoryCategoryAllIcon_on : inventoryCategoryAllIcon;
		if( GUI.Button( WindowStyle.LeftTabGrid( 0, categoryLeft, tabsTop ), inventoryCategoryIcon, clearButton ) ) 
		{
			PlaySound( Player.GUI.guiSoundClickTab );
			if ( displayState == 0 )
				getWindowCategoryFilter = ItemClassificationType.None;
			else
				putWindowCategoryFilter = ItemClassificationType.None;
		}
					
		// Weapons
		if ( displayState == 0 )
			inventoryCategoryIcon = ( getWindowCategoryFilter == ItemClassificationType.Weapon ) ? inventoryCategoryWeaponsIcon_on : inventoryCategoryWeaponsIcon;
		else
			inventoryCategoryIcon = ( putWindowCategoryFilter == ItemClassificationType.Weapon ) ? inventoryCategoryWeaponsIcon_on : inventoryCategoryWeaponsIcon;
		if( GUI.Button( WindowStyle.LeftTabGrid( 1, categoryLeft, tabsTop ), inventoryCategoryIcon, clearButton ) ) 
		{
			PlaySound( Player.GUI.guiSoundClickTab );
			if ( displayState == 0 )
				getWindowCategoryFilter = ItemClassificationType.Weapon;
			else
				putWindowCategoryFilter = ItemClassificationType.Weapon;
		}
				
		// Trinkets
		if ( displayState == 0 )
			inventoryCategoryIcon = ( getWindowCategoryFilter == ItemClassificationType.Trinket ) ? inventoryCategoryTrinketIcon_on : inventoryCategoryTrinketIcon;
		else
			inventoryCategoryIcon = ( putWindowCategoryFilter == ItemClassificationType.Trinket ) ? inventoryCategoryTrinketIcon_on : inventoryCategoryTrinketIcon;
		if( GUI.Button( WindowStyle.LeftTabGrid( 2, categoryLeft, tabsTop ), inventoryCategoryIcon, clearButton ) ) 
		{
			PlaySound( Player.GUI.guiSoundClickTab );
			if ( displayState == 0 )
				getWindowCategoryFilter = ItemClassificationType.Trinket;
			else
				putWindowCategoryFilter = ItemClassificationType.Trinket;
		}
		
		// Potions
		if ( displayState == 0 )
			inventoryCategoryIcon = ( getWindowCategoryFilter == ItemClassificationType.Potion ) ? inventoryCategoryPotionsIcon_on : inventoryCategoryPotionsIcon;
		else
			inventoryCategoryIcon = ( putWindowCategoryFilter == ItemClassificationType.Potion ) ? inventoryCategoryPotionsIcon_on : inventoryCategoryPotionsIcon;
		if( GUI.Button( WindowStyle.LeftTabGrid( 3, categoryLeft, tabsTop ), inventoryCategoryIcon, clearButton ) ) 
		{
			PlaySound( Player.GUI.guiSoundClickTab );
			if ( displayState == 0 )
				getWindowCategoryFilter = ItemClassificationType.Potion;
			else
				putWindowCategoryFilter = ItemClassificationType.Potion;
		}
		
		// Miscellaneous
		if ( displayState == 0 )
			inventoryCategoryIcon = ( getWindowCategoryFilter == ItemClassificationType.Plot ) ? inventoryCategoryMiscIcon_on : inventoryCategoryMiscIcon;
		else
			inventoryCategoryIcon = ( putWindowCategoryFilter == ItemClassificationType.Plot ) ? inventoryCategoryMiscIcon_on : inventoryCategoryMiscIcon;
		if( GUI.Button( WindowStyle.LeftTabGrid( 4, categoryLeft, tabsTop ), inventoryCategoryIcon, clearButton ) ) 
		{
			PlaySound( Player.GUI.guiSoundClickTab );
			if ( displayState == 0 )
				getWindowCategoryFilter = ItemClassificationType.Plot;
			else
				putWindowCategoryFilter = ItemClassificationType.Plot;
		}
		
		// CLOSE: Close the window
		if( GUI.Button( WindowStyle.LeftButtonGrid( 2, 3, listLeft, buttonsTop, buttonPadding ), "Close", textButton ) )
		{
			PlaySound( Player.GUI.guiSoundClickButton );
			Close();
		}
	}
	
	/// <summary>
	/// Decides whether an item may go into the container. It is also used as the count filter, so
	/// the displayed count and the drawn rows agree.
	/// </summary>
	private bool CanStoreItem( Inventory inv, InventoryItem item )
	{
		// Disallow storing plot items
		if ( item.plot )
			return false;
			
		// Disallow storing the last copy of an equipped item
		if ( item.IsEquipped() && inv.CountItems( item.name ) == 1 )	
			return false;
			
		return true;
	}
	
}
