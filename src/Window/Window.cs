using UnityEngine;

/// <summary>
/// The base of every screen of the game. A window is disabled until it is opened: while open it hides the HUD,
/// pauses the game and paints itself in OnGUI with the helpers below, which follow the layout of WindowStyle.
/// A window that another one paints inside its own OnGUI (Paint) stays closed and is marked Modal by its host.
/// </summary>
public abstract class Window : MonoBehaviour
{
	/// <summary>
	/// Tells GetNumDisplayedItems whether an item of the inventory is shown in the list.
	/// </summary>
	public delegate bool GetNumDisplayItemsFilter(Inventory inventory, InventoryItem item);

	/// <summary>
	/// The texture painted behind the window's content.
	/// </summary>
	public Texture WindowBackground;

	/// <summary>
	/// Scroll offset of the window's list, as GUI.BeginScrollView takes and returns it.
	/// </summary>
	protected Vector2 scrollPosition;

	/// <summary>
	/// Scroll offset that shows the first row of the list (the blank row above it stays hidden).
	/// </summary>
	protected int scrollMinimum;

	/// <summary>
	/// Scroll offset that shows the last row of the list.
	/// </summary>
	protected int scrollMaximum;

	private const float FADE_TIME = 0.5f;
	private static readonly Vector2 noTouch = new Vector2(-9999f, -9999f);

	private static readonly WindowType[] navigationTabs = { WindowType.Inventory, WindowType.Character, WindowType.Skill,
		WindowType.Journal, WindowType.Codex, WindowType.AreaMap, WindowType.Options };
	private static readonly string[] navigationNames = { "Inventory", "Character", "Skills", "Journal", "Codex", "Map", "Options" };

	private bool modal;
	private int fadeDirection;
	private float fadeStartTime;
	private string popupMessage;
	private int popupFrame;
	private Color blinkColor;
	private Color foregroundColor;

	private Vector2 touchLocation = noTouch;
	private Vector2 touchStart;
	private bool touchDown;
	private float scrollVelocity;
	private Vector2 swipeStart;
	private bool swipeTracking;
	private bool swipeMoving;
	private bool swipeDone;

	/// <summary>
	/// True while the window is open and takes taps: not while it fades to black, nor while another open window is Modal.
	/// </summary>
	public bool Active
	{
		get { return enabled && fadeDirection <= 0 && !IsBehindModalWindow(); }
	}

	/// <summary>
	/// A modal window is painted over the others: while it is open, the other windows are not Active and ignore taps.
	/// Windows painted inside another window (Paint) are marked Modal by it and hide their own navigation.
	/// </summary>
	public bool Modal
	{
		get { return modal; }
		set { modal = value; }
	}

	private void Awake()
	{
		enabled = false;
		Init();
	}

	/// <summary>
	/// Sets up the layout once, when the window is created (closed).
	/// </summary>
	protected virtual void Init()
	{
	}

	/// <summary>
	/// Opens the window: hides the HUD, pauses the game, sets up the cameras and starts painting.
	/// </summary>
	protected virtual void Open()
	{
		fadeDirection = 0;
		popupMessage = null;
		Game.Paused = true;
		if (Player.HUD != null)
		{
			Player.HUD.Visible = false;
		}
		SetupCameras();
		enabled = true;
	}

	/// <summary>
	/// Closes the window and gives the screen back to the game: HUD, main camera, no pause.
	/// </summary>
	protected virtual void Close()
	{
		enabled = false;
		Game.Paused = false;
		if (Player.Camera2 != null)
		{
			Player.Camera2.Use(false);
		}
		if (Player.Camera1 != null)
		{
			Player.Camera1.Use(true);
		}
		if (Player.HUD != null)
		{
			Player.HUD.Visible = true;
		}
	}

	/// <summary>
	/// Full-screen windows hide the game's cameras; windows that show the world or a closeup override this.
	/// </summary>
	protected virtual void SetupCameras()
	{
		if (Player.Camera1 != null)
		{
			Player.Camera1.Use(false);
		}
		if (Player.Camera2 != null)
		{
			Player.Camera2.Use(false);
		}
	}

	/// <summary>
	/// Puts the list back at its first row with no touch pending.
	/// </summary>
	public virtual void Reset()
	{
		ResetScrollVelocity();
		ResetTouchLocation();
		scrollPosition.y = scrollMinimum;
	}

	/// <summary>
	/// Starts painting with the game's skin and a plain colour.
	/// </summary>
	protected virtual void OnGUI()
	{
		if (Player.Object != null)
		{
			Player.GUI.SetGuiSkin();
		}
		GUI.color = Color.white;
	}

	private bool IsBehindModalWindow()
	{
		Object[] windows = FindObjectsOfType(typeof(Window));
		for (int i = 0; i < windows.Length; i++)
		{
			Window w = (Window)windows[i];
			if (w != this && w.enabled && w.Modal)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Plays a sound on the window's AudioSource, or the player's.
	/// </summary>
	protected void PlaySound(AudioClip clip)
	{
		AudioSource source = audio;
		if (source == null && Player.Object != null)
		{
			source = Player.Object.audio;
		}
		if (clip != null && source != null)
		{
			source.PlayOneShot(clip);
		}
	}

	#region Painting

	/// <summary>
	/// Paints a texture over a part of the window.
	/// </summary>
	protected void PaintBackground(Rect rect, Texture texture)
	{
		if (texture != null)
		{
			GUI.DrawTexture(rect, texture, ScaleMode.StretchToFill);
		}
	}

	/// <summary>
	/// Paints the raised box of a title bar.
	/// </summary>
	protected void PaintTopBevelBox(int left, int top, int width, int height)
	{
		GUI.Box(new Rect(left, top, width, height), string.Empty, GUI.skin.GetStyle("Dflt_BevelTop"));
	}

	/// <summary>
	/// Paints the raised box of a bottom button bar.
	/// </summary>
	protected void PaintBottomBevelBox(int left, int top, int width, int height)
	{
		GUI.Box(new Rect(left, top, width, height), string.Empty, GUI.skin.GetStyle("Dflt_BevelBottom"));
	}

	/// <summary>
	/// Paints the lit vertical edge on the left of a pane.
	/// </summary>
	protected void PaintEdge(int left, int top, int height)
	{
		int width = WindowStyle.GetIconSize(Player.GUI.guiEdgeDark.width);
		GUI.DrawTexture(new Rect(left - width, top, width, height), Player.GUI.guiEdgeLight, ScaleMode.StretchToFill);
	}

	/// <summary>
	/// Paints a thin horizontal separator.
	/// </summary>
	protected void DrawLine(int left, int top, int width)
	{
		GUI.DrawTexture(new Rect(left, top, width, WindowStyle.GetIconSize(2)), Player.GUI.guiEdgeDark, ScaleMode.StretchToFill);
	}

	/// <summary>
	/// Paints a title centred in the rect.
	/// </summary>
	protected void PaintTitleCenter(Rect rect, string title)
	{
		GUI.Label(rect, title, GUI.skin.GetStyle("Dflt_TitleCenter"));
	}

	/// <summary>
	/// Paints a title centred in the rect on a plate 'plateWidth' wide (in SD pixels).
	/// </summary>
	protected void PaintTitleCenter(Rect rect, int plateWidth, string title)
	{
		float width = Mathf.Min(rect.width, WindowStyle.GetIconSize(plateWidth));
		GUI.Box(new Rect(rect.x + (rect.width - width) / 2, rect.y, width, rect.height), string.Empty, GUI.skin.GetStyle("Dflt_box"));
		PaintTitleCenter(rect, title);
	}

	/// <summary>
	/// Paints a title on the left of a title bar; 'indent' moves it off the screen's edge.
	/// </summary>
	protected void PaintTitleLeft(int left, int top, int width, string title, bool indent)
	{
		int margin = indent ? 2 * WindowStyle.Padding : 0;
		GUI.Label(new Rect(left + margin, top, width - margin, WindowStyle.TitleHeight), title, GUI.skin.GetStyle("Dflt_TitleLeft"));
	}

	/// <summary>
	/// Paints an item's icon and name as a title, with the quantity when there is more than one.
	/// </summary>
	protected void PaintTitleIcon(int left, int top, int width, Texture icon, string title, int quantity)
	{
		int size = WindowStyle.IconButtonHeight - 2 * WindowStyle.Padding;
		PaintBackground(new Rect(left + WindowStyle.Padding, top + WindowStyle.Padding, size, size), icon);
		if (quantity > 1)
		{
			title = title + " (" + quantity + ")";
		}
		int textLeft = left + size + 3 * WindowStyle.Padding;
		GUI.Label(new Rect(textLeft, top, width - (textLeft - left), WindowStyle.IconButtonHeight), title, GUI.skin.GetStyle("Dflt_TitleLeft"));
	}

	/// <summary>
	/// Paints the icon and text of a list button (the button itself is drawn by the caller).
	/// </summary>
	protected void PaintButtonIcon(int left, int top, int width, Texture icon, string text)
	{
		PaintButtonIcon(left, top, width, icon, text, ButtonIconLocation.Left);
	}

	/// <summary>
	/// Paints the icon of a list button and its text, left-aligned beside the icon or centred on the button.
	/// </summary>
	protected void PaintButtonIcon(int left, int top, int width, Texture icon, string text, ButtonIconLocation location)
	{
		int size = WindowStyle.IconButtonHeight - 2 * WindowStyle.Padding;
		PaintBackground(new Rect(left + WindowStyle.Padding, top + WindowStyle.Padding, size, size), icon);
		int textLeft = left + size + 3 * WindowStyle.Padding;
		Rect textRect = new Rect(textLeft, top, width - (textLeft - left) - WindowStyle.Padding, WindowStyle.IconButtonHeight);
		if (location == ButtonIconLocation.Center)
		{
			GUI.Label(textRect, text, GUI.skin.GetStyle("Dflt_LabelCenter"));
		}
		else
		{
			GUI.Label(textRect, text, GUI.skin.GetStyle("Dflt_label"));
		}
	}

	/// <summary>
	/// Paints a list button's icon covered by a tint (an unavailable choice) and its text.
	/// </summary>
	protected void PaintButtonIconTinted(int left, int top, int width, Texture icon, Texture tint, string text, ButtonIconLocation location)
	{
		PaintButtonIcon(left, top, width, icon, text, location);
		int size = WindowStyle.IconButtonHeight - 2 * WindowStyle.Padding;
		PaintBackground(new Rect(left + WindowStyle.Padding, top + WindowStyle.Padding, size, size), tint);
	}

	/// <summary>
	/// Paints an inventory item's icon and name on a list button, with how many there are.
	/// </summary>
	protected void PaintButtonItem(int left, int top, int width, InventoryItem item, int quantity)
	{
		string text = item.DisplayName;
		if (quantity > 1)
		{
			text = text + " (" + quantity + ")";
		}
		PaintButtonIcon(left, top, width, item.icon, text);
	}

	/// <summary>
	/// Paints a small badge (new entries) on the top right corner of a tab.
	/// </summary>
	protected void PaintBadgeIcon(Rect tab, Texture icon)
	{
		float size = tab.width / 2;
		PaintBackground(new Rect(tab.xMax - size, tab.y, size, size), icon);
	}

	/// <summary>
	/// Paints a character portrait on the left of a button.
	/// </summary>
	protected void PaintSmallPortrait(Rect button, Texture portrait)
	{
		float size = button.height - 2 * WindowStyle.Padding;
		PaintBackground(new Rect(button.x + WindowStyle.Padding, button.y + WindowStyle.Padding, size, size), portrait);
	}

	/// <summary>
	/// Paints how full an inventory is (used and maximum slots).
	/// </summary>
	protected void PaintInventorySizeIcon(int left, int top, Inventory inventory)
	{
		GUI.Label(new Rect(left, top, WindowStyle.ButtonHeight, WindowStyle.ButtonHeight),
			inventory.GetInventorySize() + "/" + inventory.GetMaximumInventorySize(), GUI.skin.GetStyle("Dflt_TinyText"));
	}

	/// <summary>
	/// Paints an amount of money (a price).
	/// </summary>
	protected void PaintMoneyIcon(int left, int top, int amount)
	{
		Money.PaintMoney(left, top, amount, GUI.skin.GetStyle("Dflt_TinyText"));
	}

	/// <summary>
	/// Paints a total of money (a purse or a value) in a box.
	/// </summary>
	protected void PaintMoneyTotalIcon(int left, int top, float amount)
	{
		GUIStyle style = GUI.skin.GetStyle("Dflt_TinyText");
		GUI.Box(new Rect(left - WindowStyle.Padding, top, Money.GetMoneyDisplayWidth(style) + 2 * WindowStyle.Padding,
			Money.GetMoneyDisplayHeight(style)), string.Empty, GUI.skin.GetStyle("Dflt_box"));
		Money.PaintMoney(left, top, (int)amount, style);
	}

	/// <summary>
	/// Paints the knob of a list's scroll bar where the list is scrolled to (nothing when the list fits).
	/// </summary>
	protected void PaintScrollKnob(int left, int top, int windowHeight, int listHeight)
	{
		if (listHeight <= windowHeight)
		{
			return;
		}
		float range = Mathf.Max(1, scrollMaximum - scrollMinimum);
		float fraction = Mathf.Clamp01((scrollPosition.y - scrollMinimum) / range);
		float knobTop = top + fraction * (windowHeight - WindowStyle.ScrollKnobHeight);
		GUI.Box(new Rect(left, knobTop, WindowStyle.ScrollKnobWidth, WindowStyle.ScrollKnobHeight), string.Empty,
			GUI.skin.GetStyle("Dflt_ScrollKnob"));
	}

	/// <summary>
	/// Paints the bar of tabs to the game's main windows, with the current one highlighted, and Close.
	/// A tab closes this window and opens its own through PlayerGUI.
	/// </summary>
	protected void PaintNavigationBar(WindowType current)
	{
		GUIStyle tabStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle currentStyle = GUI.skin.GetStyle("Dflt_ButtonCenterHilite");
		int top = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
		int count = navigationTabs.Length + 1;

		PaintBottomBevelBox(0, top, Screen.width, WindowStyle.ButtonHeight);
		for (int i = 0; i < navigationTabs.Length; i++)
		{
			GUIStyle style = (navigationTabs[i] == current) ? currentStyle : tabStyle;
			if (GUI.Button(WindowStyle.LeftButtonGrid(i, count, WindowStyle.Padding, top), navigationNames[i], style) && Active)
			{
				PlaySound(Player.GUI.guiSoundClickTab);
				if (Player.GUI.GetWindow(navigationTabs[i]) != this)
				{
					Close();
					Player.GUI.ShowWindow(navigationTabs[i]);
				}
			}
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(count - 1, count, WindowStyle.Padding, top), "Close", tabStyle) && Active)
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Close();
		}
	}

	/// <summary>
	/// Makes what is painted until Blink(false) pulse in and out.
	/// </summary>
	protected void Blink(bool isBlinking)
	{
		if (isBlinking)
		{
			blinkColor = GUI.color;
			GUI.color = new Color(blinkColor.r, blinkColor.g, blinkColor.b, blinkColor.a * Mathf.PingPong(Time.time * 2, 1));
		}
		else
		{
			GUI.color = blinkColor;
		}
	}

	/// <summary>
	/// Paints what follows in a colour, until StopForegroundColor.
	/// </summary>
	protected void StartForegroundColor(Color color)
	{
		foregroundColor = GUI.color;
		GUI.color = new Color(color.r, color.g, color.b, foregroundColor.a);
	}

	/// <summary>
	/// Goes back to the colour in use before StartForegroundColor.
	/// </summary>
	protected void StopForegroundColor()
	{
		GUI.color = foregroundColor;
	}

	#endregion

	#region Fades and popups

	/// <summary>
	/// Starts darkening the window to black (PaintFadeScreen paints it); the window is no longer Active.
	/// </summary>
	protected void FadeScreenToBlack()
	{
		fadeDirection = 1;
		fadeStartTime = Time.time;
	}

	/// <summary>
	/// Starts lifting a black screen off the window.
	/// </summary>
	protected void FadeScreenFromBlack()
	{
		fadeDirection = -1;
		fadeStartTime = Time.time;
	}

	/// <summary>
	/// Ends any fade.
	/// </summary>
	protected void FadeScreenStop()
	{
		fadeDirection = 0;
	}

	/// <summary>
	/// Paints the black of the current fade over what the window painted.
	/// </summary>
	protected void PaintFadeScreen()
	{
		if (fadeDirection == 0)
		{
			return;
		}
		float t = Mathf.Clamp01((Time.time - fadeStartTime) / FADE_TIME);
		PaintBlack(fadeDirection > 0 ? t : 1 - t);
	}

	/// <summary>
	/// Paints the whole screen black.
	/// </summary>
	protected void PaintBlackScreen()
	{
		PaintBlack(1);
	}

	/// <summary>
	/// Darkens the window behind a popup message.
	/// </summary>
	protected void DimScreen()
	{
		PaintBlack(0.5f);
	}

	private void PaintBlack(float alpha)
	{
		if (alpha <= 0)
		{
			return;
		}
		Color color = GUI.color;
		GUI.color = new Color(0, 0, 0, alpha);
		GUI.DrawTexture(WindowStyle.FullScreen, Player.GUI.guiBackgroundBlack, ScaleMode.StretchToFill);
		GUI.color = color;
	}

	/// <summary>
	/// Shows a message over the window until the player taps; meanwhile the window's controls ignore taps.
	/// </summary>
	protected void ShowPopupMessage(string message)
	{
		popupMessage = message;
		popupFrame = Time.frameCount;
	}

	/// <summary>
	/// True while a popup message shows.
	/// </summary>
	protected bool IsPopupShowing()
	{
		return popupMessage != null;
	}

	/// <summary>
	/// Paints the popup message; a tap after it appeared (or on OK) dismisses it.
	/// </summary>
	protected void PaintPopupMessage()
	{
		if (popupMessage == null)
		{
			return;
		}
		Rect box = WindowStyle.CenterWindow(3, 0.6f);
		GUI.Box(box, popupMessage, GUI.skin.GetStyle("Menu_box"));
		bool ok = GUI.Button(WindowStyle.CenterButton((int)box.yMax + WindowStyle.Padding, 0.2f), "OK", GUI.skin.GetStyle("Dflt_ButtonCenter"));
		bool tapped = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && Time.frameCount > popupFrame;
		if (ok || tapped)
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			popupMessage = null;
			ResetTouchLocation();
		}
	}

	#endregion

	#region Lists, touches and scrolling

	/// <summary>
	/// Height of a list of rows; a list taller than its window gets a blank row above and below to bounce into.
	/// </summary>
	protected int CalculateListHeight(int rowHeight, int windowHeight, int numRows)
	{
		int height = rowHeight * numRows;
		if (height > windowHeight)
		{
			height += 2 * rowHeight;
		}
		return height;
	}

	/// <summary>
	/// Height of a text in a style and width (less the side margins); a text taller than its window gets the margins above and below.
	/// </summary>
	protected float CalculateTextHeight(GUIContent content, string styleName, float width, int marginHeight, int marginWidth, int windowHeight)
	{
		float height = GUI.skin.GetStyle(styleName).CalcHeight(content, width - 2 * marginWidth);
		if (height > windowHeight)
		{
			height += 2 * marginHeight;
		}
		return height;
	}

	/// <summary>
	/// Sets how far the list scrolls: from the first row below the top margin to the last row above the bottom one.
	/// A list that fits its window doesn't scroll.
	/// </summary>
	protected void SetScrollLimits(int listHeight, int margin, int windowHeight)
	{
		if (listHeight > windowHeight)
		{
			scrollMinimum = margin;
			scrollMaximum = Mathf.Max(margin, listHeight - windowHeight - margin);
		}
		else
		{
			scrollMinimum = 0;
			scrollMaximum = 0;
		}
	}

	/// <summary>
	/// True if a row at 'top' (list coordinates) is at least partly visible in the list's window.
	/// </summary>
	protected bool IsDrawnInList(int top, int height, Rect listWindow)
	{
		return top + height > scrollPosition.y && top < scrollPosition.y + listWindow.height;
	}

	/// <summary>
	/// Counts the rows a list of an inventory shows: one per run of items of the same name, of the classification
	/// (None: all) and, with a filter, that it accepts.
	/// </summary>
	protected int GetNumDisplayedItems(Inventory inventory, ItemClassificationType classification)
	{
		return GetNumDisplayedItems(inventory, classification, null);
	}

	/// <summary>
	/// Counts the rows a list of an inventory shows, with a filter on the items.
	/// </summary>
	protected int GetNumDisplayedItems(Inventory inventory, ItemClassificationType classification, GetNumDisplayItemsFilter filter)
	{
		int count = 0;
		string lastName = string.Empty;
		for (int i = 0; i < inventory.GetInventorySize(); i++)
		{
			InventoryItem item = inventory.GetInventoryItem(i);
			if (item == null || (item.Classification != classification && classification != ItemClassificationType.None))
			{
				continue;
			}
			if (item.name != lastName)
			{
				lastName = item.name;
				if (filter == null || filter(inventory, item))
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Where the last tap landed in the list that ProcessFlickEvents watches, in the list's own coordinates
	/// (as the rows are placed inside GUI.BeginScrollView).
	/// </summary>
	protected Vector2 GetTouchLocation()
	{
		return touchLocation;
	}

	/// <summary>
	/// Forgets the last tap (once it has been handled).
	/// </summary>
	protected void ResetTouchLocation()
	{
		touchLocation = noTouch;
	}

	/// <summary>
	/// True if a point lies in the rect.
	/// </summary>
	protected bool IsTouchInWindow(Vector2 point, int left, int top, int width, int height)
	{
		return point.x >= left && point.x < left + width && point.y >= top && point.y < top + height;
	}

	/// <summary>
	/// Stops a flicked list from coasting.
	/// </summary>
	protected void ResetScrollVelocity()
	{
		scrollVelocity = 0;
	}

	/// <summary>
	/// True while a finger is on the list or the list still coasts: a tap counts only once the finger is lifted.
	/// </summary>
	protected bool IsFlickInProgress()
	{
		return touchDown || scrollVelocity != 0;
	}

	/// <summary>
	/// Watches the list's window (screen rect) each frame: a tap in it is kept for GetTouchLocation, a drag scrolls the list
	/// up to a margin past its limits and a flick makes it coast; out of its limits it bounces back.
	/// </summary>
	protected void ProcessFlickEvents(int left, int top, int width, int height, float maximum, float minimum, int margin)
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			Vector2 point = new Vector2(touch.position.x, Screen.height - touch.position.y);
			if (touch.phase == TouchPhase.Began)
			{
				ResetTouchLocation();
				touchDown = IsTouchInWindow(point, left, top, width, height) && !IsPopupShowing() && !IsBehindModalWindow();
				if (touchDown)
				{
					touchStart = point;
					scrollVelocity = 0;
					touchLocation = new Vector2(point.x - left + scrollPosition.x, point.y - top + scrollPosition.y);
				}
			}
			else if (touchDown && touch.phase == TouchPhase.Moved)
			{
				if (Mathf.Abs(point.y - touchStart.y) > WindowStyle.MinimumDelta)
				{
					ResetTouchLocation();
				}
				scrollVelocity = Mathf.Clamp(touch.deltaPosition.y, -WindowStyle.MaxScrollVelocity, WindowStyle.MaxScrollVelocity);
				scrollPosition.y = Mathf.Clamp(scrollPosition.y + touch.deltaPosition.y, minimum - margin, maximum + margin);
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				touchDown = false;
			}
		}
		else
		{
			touchDown = false;
		}

		if (!touchDown)
		{
			if (scrollVelocity != 0)
			{
				scrollPosition.y = Mathf.Clamp(scrollPosition.y + scrollVelocity, minimum - margin, maximum + margin);
				scrollVelocity *= 0.9f;
				if (Mathf.Abs(scrollVelocity) < 1 || scrollPosition.y < minimum || scrollPosition.y > maximum)
				{
					scrollVelocity = 0;
				}
			}
			else if (scrollPosition.y < minimum)
			{
				scrollPosition.y = Mathf.Min(minimum, scrollPosition.y + WindowStyle.BounceSpeed * Time.deltaTime);
			}
			else if (scrollPosition.y > maximum)
			{
				scrollPosition.y = Mathf.Max(maximum, scrollPosition.y - WindowStyle.BounceSpeed * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Watches the rect for a sideways swipe (for SwipeTest): a swipe is no tap.
	/// </summary>
	protected void ProcessSwipeEvents(int left, int top, int width, int height)
	{
		if (Input.touchCount == 0)
		{
			swipeTracking = false;
			swipeMoving = false;
			return;
		}
		Touch touch = Input.GetTouch(0);
		Vector2 point = new Vector2(touch.position.x, Screen.height - touch.position.y);
		if (touch.phase == TouchPhase.Began)
		{
			swipeTracking = IsTouchInWindow(point, left, top, width, height);
			swipeMoving = false;
			swipeStart = point;
		}
		else if (swipeTracking && touch.phase == TouchPhase.Moved)
		{
			if (Mathf.Abs(point.x - swipeStart.x) >= WindowStyle.XTolerance && Mathf.Abs(point.y - swipeStart.y) <= WindowStyle.YTolerance)
			{
				swipeMoving = true;
				ResetTouchLocation();
			}
		}
		else if (swipeTracking && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
		{
			swipeTracking = false;
			swipeDone = swipeMoving;
			swipeMoving = false;
		}
	}

	/// <summary>
	/// True while a finger swipes sideways.
	/// </summary>
	protected bool IsSwipeInProgress()
	{
		return swipeMoving;
	}

	/// <summary>
	/// True if a finished swipe started on the given row of a list at listLeft, listTop.
	/// </summary>
	protected bool SwipeTest(int listLeft, int listTop, int rowHeight, int row)
	{
		if (!swipeDone || swipeStart.x < listLeft)
		{
			return false;
		}
		float y = swipeStart.y - listTop + scrollPosition.y;
		return y >= rowHeight * row && y < rowHeight * (row + 1);
	}

	/// <summary>
	/// Marks the finished swipe as handled.
	/// </summary>
	protected void HandleSwipe()
	{
		swipeDone = false;
		ResetTouchLocation();
	}

	/// <summary>
	/// Drags a picture of the given size around the screen.
	/// </summary>
	protected void ProcessDragEvents(float width, float height)
	{
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			Vector2 delta = Input.GetTouch(0).deltaPosition;
			scrollPosition.x -= delta.x;
			scrollPosition.y += delta.y;
		}
		scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, width - Screen.width));
		scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, height - Screen.height));
	}

	#endregion
}
