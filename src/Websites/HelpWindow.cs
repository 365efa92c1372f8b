/*
 * Shows a help screen. Init loads the entries from a TextAsset into HelpEngine and sizes a
 * scrolling list of entry titles on the right once, and Show resets the selection and the scroll
 * position. Update handles flicks over the list, and OnGUI paints the selected entry's text in the
 * left pane, the list, and a navigation bar. After Show the selection is -1, the first list pass
 * sets it to 0, and that entry's text appears from the next paint.
 */
using UnityEngine;

public class HelpWindow : Window {
	public TextAsset helpFile;
	public Texture helpEntryIcon;

	/// <summary>
	/// -1 means no entry is selected yet; it is set by the list loop in OnGUI.
	/// </summary>
	private int selectedIndex;
	private int leftPaneHeight;
	private int leftPaneTop;
	private int listHeight;
	private int listTop;
	private int rowHeight;
	private int rowWidth;
	private int windowLeft;
	private int windowHeight;

	protected override void Init() {
		HelpEngine.Load(helpFile.text);

		leftPaneHeight = Screen.height - WindowStyle.TextHeight - WindowStyle.ButtonHeight;
		leftPaneTop = WindowStyle.TitleHeight + WindowStyle.Padding;
		listTop = WindowStyle.TitleHeight + WindowStyle.Padding;
		rowHeight = WindowStyle.IconButtonHeight;
		windowHeight = WindowStyle.PixelsFromBottom(listTop) - WindowStyle.ButtonHeight;
		windowLeft = WindowStyle.PixelsWide(0.55f);
		rowWidth = WindowStyle.PixelsToRight (windowLeft) 
				- WindowStyle.ScrollKnobWidth - WindowStyle.Padding;
		// Computed once from the entry count at Init, so the list height holds only while
		// HelpEngine's entries stay the same.
		listHeight = CalculateListHeight(rowHeight, windowHeight, HelpEngine.GetHelpSize());
	}

	public void Show() {
		selectedIndex = -1;
		ResetTouchLocation ();
		SetScrollLimits (listHeight, rowHeight, windowHeight);
		scrollPosition.y = scrollMinimum;
		Open ();
	}

	protected void Update() {
		ProcessFlickEvents (windowLeft, listTop, rowWidth, windowHeight, 
				scrollMaximum, scrollMinimum, rowHeight);
	}

	protected override void OnGUI() {
		base.OnGUI ();

		GUIStyle boxGUIStyle = GUI.skin.GetStyle("Dflt_box");
		GUIStyle highlightedGUIStyle = GUI.skin.GetStyle("Dflt_ButtonHilite");

		// background and title
		PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
		PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), 
				WindowBackground);
		PaintTitleCenter (WindowStyle.CenterText(0), "Help");

		// display the currently selected help object
		if (selectedIndex >= 0) {
			HelpEntry entry = HelpEngine.GetEntry(selectedIndex);
			GUI.Box (new Rect(0, leftPaneTop, windowLeft, leftPaneHeight), 
					entry.text, boxGUIStyle);
		}

		// scrollbar
		PaintScrollKnob (windowLeft + rowWidth, listTop, windowHeight, listHeight);

		// help entry selection pane
		scrollPosition = GUI.BeginScrollView (
				new Rect(windowLeft, listTop, rowWidth, windowHeight), 
				scrollPosition, 
				new Rect(0, 0, rowWidth, listHeight));
		int row = 0;
		// When the list overflows the pane, the first row is left empty as top padding.
		if (listHeight > windowHeight) {
			row = 1;
		}
		for (int i = 0; i < HelpEngine.GetHelpSize(); i++) {
			HelpEntry current = HelpEngine.GetEntry(i);
			if (selectedIndex < 0) {
				selectedIndex = i;
			}

			GUIStyle indexGroupGUIStyle = GUI.skin.GetStyle("Dflt_Button");
			if (i == selectedIndex) {
				indexGroupGUIStyle = highlightedGUIStyle;
			}

			GUI.Button (new Rect(0, rowHeight * row, rowWidth, rowHeight), string.Empty, indexGroupGUIStyle);
			PaintButtonIcon(0, rowHeight * row, rowWidth, helpEntryIcon, current.title);
			// Selection uses the stored touch, ignored during a flick, and the touch is reset so
			// it is handled once.
			if (IsTouchInWindow(GetTouchLocation(), 
							0 /* window x */, rowHeight * row /* window y */, 
							rowWidth, rowHeight) && !IsFlickInProgress()) {
				PlaySound(Player.GUI.guiSoundClickButton);
				selectedIndex = i;
				ResetTouchLocation();
			}
			row += 1;
		}
		GUI.EndScrollView ();
		PaintNavigationBar (WindowType.Options);
	}
}
