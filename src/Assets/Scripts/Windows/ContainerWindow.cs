/*
 * Lists the contents of a container to the right of the left 40% of the screen and lets the player
 * move items into their own inventory. Init fixes the geometry once; Show sizes the list by the
 * number of displayed items, resets scrolling and touch, then opens. Update recomputes the list
 * height every frame because taking items shrinks it, and drives flick scrolling. In OnGUI,
 * tapping a row takes one item of that name, Take All takes items until one does not fit, and
 * emptying the container or taking everything closes the window, which also closes the container
 * and notifies the player character.
 */
using UnityEngine;
public class ContainerWindow : Window
{
	private Container myContainer;
	private int lastListHeight;
	private int listHeight;
	private int listLeft;
	private int listTop;
	private int rowHeight;
	private int rowWidth;
	private int windowHeight;
	protected override void Init()
	{
		// The list panel begins at 40% of the screen width; the strip to its left carries the
		// container message.
		listLeft = WindowStyle.PixelsWide(0.4f);
		listTop = WindowStyle.TitleHeight + WindowStyle.Padding;
		rowHeight = WindowStyle.IconButtonHeight;
		rowWidth = Screen.width - listLeft - WindowStyle.ScrollKnobWidth - WindowStyle.Padding;
		// Two button heights are left free at the bottom for the free-slots label and the button
		// row.
		windowHeight = Screen.height - listTop - 2 * WindowStyle.ButtonHeight;
	}
	public void Show(Container c)
	{
		myContainer = c;
		listHeight = CalculateListHeight(rowHeight, windowHeight, GetNumDisplayedItems(myContainer.Inventory, ItemClassificationType.None));
		SetScrollLimits(listHeight, rowHeight, windowHeight);
		scrollPosition.y = scrollMinimum;
		ResetScrollVelocity();
		ResetTouchLocation();
		PlaySound(Player.GUI.guiSoundOpenWindow);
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
		Player.Character.ActionCloseContainer(gameObject);
	}
	protected void Update()
	{
		// Recomputed every frame because items taken in OnGUI shrink the list.
		listHeight = CalculateListHeight(rowHeight, windowHeight, GetNumDisplayedItems(myContainer.Inventory, ItemClassificationType.None));
		SetScrollLimits(listHeight, rowHeight, windowHeight);
		if (listHeight != lastListHeight)
		{
			// Clamping only when the height changes keeps the scroll position inside the new
			// limits after a row disappears, without fighting normal flick scrolling.
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, scrollMinimum, scrollMaximum);
		}
		lastListHeight = listHeight;
		ProcessFlickEvents(listLeft, listTop, rowWidth, windowHeight, scrollMaximum, scrollMinimum, rowHeight);
	}
	protected override void OnGUI()
	{
		base.OnGUI();
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle labelStyle = GUI.skin.GetStyle("Dflt_LabelCenter");
		GUIStyle itemStyle = GUI.skin.GetStyle("Dflt_button");
		GUIStyle messageStyle = GUI.skin.GetStyle("Conv_Message");
		PaintTopBevelBox(listLeft, 0, Screen.width - listLeft, listTop);
		PaintBackground(new Rect(listLeft, listTop, Screen.width - listLeft, Screen.height - listTop), WindowBackground);
		PaintEdge(listLeft, listTop, Screen.height - listTop);
		if (IsPopupShowing())
		{
			DimScreen();
		}
		Inventory inventory = myContainer.Inventory;
		// With no inventory the frame stops after the background, so no title or list is drawn.
		if (inventory == null)
		{
			return;
		}
		PaintTitleCenter(WindowStyle.LeftText(listLeft, 0), myContainer.DisplayName);
		// The message is drawn twice, black offset by one pixel and then yellow, giving a drop
		// shadow; the previous GUI color is restored afterwards.
		if (myContainer.Message != null)
		{
			Color color = GUI.color;
			GUI.color = Color.black;
			GUI.Label(new Rect(1f, 1f, listLeft, WindowStyle.TextHeight), myContainer.Message, messageStyle);
			GUI.color = Color.yellow;
			GUI.Label(new Rect(0f, 0f, listLeft, WindowStyle.TextHeight), myContainer.Message, messageStyle);
			GUI.color = color;
		}
		PaintScrollKnob(listLeft + rowWidth, listTop, windowHeight, listHeight);
		Rect rect = new Rect(listLeft, listTop, rowWidth, windowHeight);
		scrollPosition = GUI.BeginScrollView(rect, scrollPosition, new Rect(0f, 0f, rowWidth, listHeight));
		// When the list scrolls, row 0 is left blank and items start on row 1.
		int row = ((listHeight > windowHeight) ? 1 : 0);
		string lastName = string.Empty;
		for (int i = 0; i < inventory.GetInventorySize(); i++)
		{
			InventoryItem item = inventory.GetInventoryItem(i);
			// Consecutive entries with the same name collapse into one row whose count comes from
			// CountItems; same-named items separated by a different one would get separate rows.
			if (item == null || item.name == lastName)
			{
				continue;
			}
			lastName = item.name;
			// Rows outside the visible area are not drawn or tested for taps, but row still
			// advances so later positions stay correct.
			if (IsDrawnInList(rowHeight * row, WindowStyle.IconButtonHeight, rect))
			{
				GUI.Button(new Rect(WindowStyle.Padding, rowHeight * row, rowWidth, rowHeight), string.Empty, itemStyle);
				PaintButtonItem(WindowStyle.Padding, rowHeight * row, rowWidth, item, inventory.CountItems(item.name));
				item.Paint(myContainer, WindowStyle.Padding, rowHeight * row, rowWidth, rowHeight);
				// A tap is ignored while a popup is open or a flick is scrolling, so scrolling
				// does not take items.
				if (!IsPopupShowing() && IsTouchInWindow(GetTouchLocation(), WindowStyle.Padding, rowHeight * row, rowWidth, rowHeight) && !IsFlickInProgress())
				{
					if (Player.Inventory.CanAddInventoryItem(item))
					{
						Player.HUD.PlaySound(item.pickupSound);
						// Takes the entry at i, which is the first of its group of same-named
						// items, so each tap moves one item.
						InventoryItem takenItem = inventory.TakeInventoryItem(i);
						Player.Inventory.AddInventoryItem(takenItem);
						if (inventory.GetInventorySize() <= 0)
						{
							Close();
						}
					}
					else
					{
						Player.HUD.PlaySound(Player.GUI.guiSoundFail);
						ShowPopupMessage("Your inventory is full.");
					}
					// Clearing the touch keeps one tap from taking another item on the next frame.
					ResetTouchLocation();
				}
			}
			row++;
		}
		GUI.EndScrollView();
		int top = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
		int left = listLeft + WindowStyle.Padding;
		if (GUI.Button(WindowStyle.LeftButtonGrid(0, 2, left, top), "Close", buttonStyle) && !IsPopupShowing())
		{
			Player.HUD.PlaySound(Player.GUI.guiSoundClickButton);
			Close();
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, left, top), "Take All", buttonStyle) && !IsPopupShowing())
		{
			bool firstItem = true;
			bool tookAll = true;
			// Walks from the end so that, if taking an item removes its slot, the lower indices
			// still to visit are unaffected.
			for (int index = inventory.GetInventorySize() - 1; index >= 0; index--)
			{
				InventoryItem candidate = inventory.GetInventoryItem(index);
				if (candidate == null)
				{
					continue;
				}
				if (Player.Inventory.CanAddInventoryItem(candidate))
				{
					// The pickup sound plays once, for the first item taken, rather than once per
					// item.
					if (firstItem)
					{
						firstItem = false;
						Player.HUD.PlaySound(candidate.pickupSound);
					}
					InventoryItem takenItem = inventory.TakeInventoryItem(index);
					Player.Inventory.AddInventoryItem(takenItem);
					continue;
				}
				// Stops at the first item that does not fit; items already moved stay moved and
				// the window stays open with the popup.
				Player.HUD.PlaySound(Player.GUI.guiSoundFail);
				ShowPopupMessage("Your inventory is full.");
				tookAll = false;
				break;
			}
			if (tookAll)
			{
				Close();
			}
		}
		int slotsTop = top - WindowStyle.ButtonHeight;
		int freeSlots = Player.Inventory.GetMaximumInventorySize() - Player.Inventory.GetInventorySize();
		// Only the lower bound matters, keeping the label at 0 when the inventory holds more than
		// its maximum; for example 20 - 22 = -2 shows as 0.
		freeSlots = Mathf.Clamp(freeSlots, 0, freeSlots);
		GUI.Label(WindowStyle.CenterText(slotsTop, listLeft, Screen.width - listLeft), "Slots Available: " + freeSlots, labelStyle);
		if (IsPopupShowing())
		{
			PaintPopupMessage();
		}
	}
	public ContainerWindow()
		: base()
	{
	}
}
