/*
 * Shows a hint guide in three screens chosen by screenNum: 0 lists the books on the left and the
 * selected book's chapters in a scrolling pane, 1 shows a chapter's blocks as scrolling text, and
 * 2 shows the first block of a chapter that contains a full-screen block. Init registers every
 * TextAsset in books with GuideEngine and works out the pane geometry once. Update sends touch
 * input to flick, swipe or drag handling for the current screen, and OnGUI paints that same
 * screen. SelectBook and SelectChapter set the scroll limits and position for the list or text
 * they switch to, and UnloadChapter destroys the loaded blocks before a chapter is left.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideWindow : Window {
	/// <summary>
	/// Each asset's name becomes a book title in GuideEngine. SelectChapter reads
	/// books[selectedBookIndex].text using the index of the title list, so GuideEngine's title
	/// order must match this array. bookIcons is indexed the same way and needs an entry for each
	/// title.
	/// </summary>
	public TextAsset[] books;
	public Texture2D[] bookIcons;
	public Texture2D chapterIcon;
	public Texture2D closeIcon;
	public Texture2D backIcon;
	public Texture2D pageBackground;
	public AudioClip pageTurnSound;

	/// <summary>
	/// 0 is the chapter list, 1 is scrolling chapter text and 2 is the full-screen block; the
	/// default of 0 makes the first Show open on the list.
	/// </summary>
	private int screenNum;
	/// <summary>
	/// Stays -1 until a book is chosen; the first paint of the chapter list selects book 0.
	/// </summary>
	private int selectedBookIndex = -1;
	private string selectedBookTitle = null;
	private int selectedChapterIndex = -1;
	private string selectedChapterTitle = null;
	private List<GuideBlock> blockList = null;
	private int tabsLeft;
	private int bookPaneLeft;
	private int bookPaneWidth;
	private int bookPaneTop;
	private int bookPaneRowHeight;
	private int chapterListHeight;
	private int chapterListTop;
	private int chapterRowHeight;
	private int chapterRowWidth;
	private int chapterWindowLeft;
	private int chapterWindowHeight;
	private int textListTop;
	private int textRowHeight;
	private int textRowWidth;
	private int textWindowLeft;
	private int textWindowHeight;
	/// <summary>
	/// Sum of the current chapter's block heights, plus two text rows of padding when that sum
	/// exceeds the window; it is used as the scroll content height.
	/// </summary>
	private float textHeight;
	/// <summary>
	/// Set from the first block on each paint of screen 2 and read by Update to bound dragging on
	/// the next frame.
	/// </summary>
	private float blockWidth;
	private float blockHeight;

	protected override void Init() {
		for (int i = 0; i < books.Length; i++) {
			GuideEngine.AddBook(books[i].name, books[i].text);
		}

		bookPaneRowHeight = WindowStyle.IconButtonHeight;
		// The book pane ends at 47.5% of the width minus padding and the chapter pane starts at
		// 52.5%, which leaves a gap between them.
		bookPaneWidth = WindowStyle.PixelsWide(0.475f) - WindowStyle.Padding;
		bookPaneTop = WindowStyle.TitleHeight + WindowStyle.Padding;
		bookPaneLeft = 2 * WindowStyle.Padding;

		chapterListTop = WindowStyle.TitleHeight + WindowStyle.Padding;
		chapterRowHeight = WindowStyle.IconButtonHeight;
		chapterWindowHeight = WindowStyle.PixelsFromBottom(chapterListTop);
		chapterWindowLeft = WindowStyle.PixelsWide(0.525f);
		chapterRowWidth = WindowStyle.PixelsToRight(chapterWindowLeft) 
				- WindowStyle.ScrollKnobWidth - WindowStyle.Padding;

		// The text pane starts right under the title bar with no padding, unlike the chapter pane.
		textListTop = WindowStyle.TitleHeight;
		textRowHeight = WindowStyle.IconButtonHeight;
		textWindowHeight = WindowStyle.PixelsFromBottom(textListTop);
		textWindowLeft = 2 * WindowStyle.Padding;
		textRowWidth = WindowStyle.PixelsToRight (textWindowLeft) 
				- WindowStyle.ScrollKnobWidth - WindowStyle.Padding;
		// Extra offset passed to LeftTabGrid so the back button sits apart from the close button.
		tabsLeft = WindowStyle.PixelsToRight(WindowStyle.ButtonHeight);
	}

	public void Show() {
		ResetTouchLocation();
		ResetScrollVelocity();
		Open();

		// recalculate chapter text if necessary
		if (screenNum != 0) {
			// SelectChapter resets the scroll position to the top, so the offset is saved and
			// restored to keep the reader's place while the blocks are rebuilt for the current
			// display size.
			float offset = scrollPosition.y;
			SelectChapter (selectedChapterIndex, selectedChapterTitle);
			scrollPosition.y = offset;
		}
	}

	protected void Update() {
		// Screen 0 handles flicks on the chapter pane only, screen 1 also handles swipes over the
		// text, and screen 2 drags within the block size painted on the last frame.
		if (screenNum == 0) {
			ProcessFlickEvents(chapterWindowLeft, chapterListTop, chapterRowWidth, chapterWindowHeight, 
			                  scrollMaximum, scrollMinimum, chapterRowHeight);
		} else if (screenNum == 1) {
			ProcessFlickEvents(textWindowLeft, textListTop, textRowWidth, textWindowHeight, 
			                   scrollMaximum, scrollMinimum, textRowHeight);
			ProcessSwipeEvents(textWindowLeft, textListTop, textRowWidth, textWindowHeight);
		} else if (screenNum == 2) {
			ProcessDragEvents(blockWidth, blockHeight);
		}
	}

	protected override void OnGUI() {
		base.OnGUI ();

		if (screenNum == 0) {
			PaintChapterList();
		} else if (screenNum == 1) {
			PaintChapterText();
		} else if (screenNum == 2) {
			PaintMapImage();
		}
	}

	private void PaintChapterList() {
		GUIStyle buttonGUIStyle = GUI.skin.GetStyle("Dflt_Button");
		GUIStyle highlightedGUIStyle = GUI.skin.GetStyle("Dflt_ButtonHilite");
		GUIStyle clearGUIStyle = GUI.skin.GetStyle("Dflt_ButtonClear");

		// background and title
		PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
		PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), 
				WindowBackground);
		PaintTitleCenter (WindowStyle.CenterText(0), "Hint Guide");

		// navigation buttons
		if (GUI.Button(WindowStyle.LeftTabGrid(0), closeIcon, clearGUIStyle)) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Close ();
			Player.GUI.ShowOptionsWindow ();
		}

		// book selection pane
		string[] bookTitles = GuideEngine.GetBookTitles();
		// On the first paint, book 0 is selected; this needs at least one book registered in
		// GuideEngine.
		if (selectedBookTitle == null) {
			SelectBook (0, bookTitles[0]);
		}
		for (int i = 0; i < bookTitles.Length; i++) {
			GUIStyle bookStyle = buttonGUIStyle;
			if (selectedBookTitle == bookTitles[i])  {
				bookStyle = highlightedGUIStyle;
			}
			// The button draws only the background; PaintButtonIcon then draws the icon and title
			// over it, and the press is handled after both are drawn.
			bool pressed = GUI.Button (
					new Rect(bookPaneLeft, bookPaneTop + bookPaneRowHeight * i, bookPaneWidth, bookPaneRowHeight), 
					string.Empty, bookStyle);
			PaintButtonIcon(bookPaneLeft, bookPaneTop + bookPaneRowHeight * i, bookPaneWidth, 
							bookIcons[i], bookTitles[i]);
			if (pressed) {
				PlaySound(Player.GUI.guiSoundClickButton);
				SelectBook (i, bookTitles[i]);
			}
		}

		// scroll bar
		PaintScrollKnob (chapterWindowLeft + chapterRowWidth + WindowStyle.Padding, chapterListTop, 
				chapterWindowHeight, chapterListHeight);
	
		// chapter selection pane
		scrollPosition = GUI.BeginScrollView (
				new Rect(chapterWindowLeft, chapterListTop, chapterRowWidth, chapterWindowHeight), 
				scrollPosition, 
				new Rect(0, 0, chapterRowWidth, chapterListHeight));
		// When the list is taller than the pane, drawing starts one row down, so the first row is
		// left empty as top padding.
		int row = 0;
		if (chapterListHeight > chapterWindowHeight) {
			row = 1;
		}
		string[] chapterTitles = GuideEngine.GetChapterTitles(selectedBookTitle);
		for (int i = 0; i < chapterTitles.Length; i++) {
			GUI.Button (new Rect(0, chapterRowHeight * row, chapterRowWidth, chapterRowHeight), 
					string.Empty, buttonGUIStyle);
			PaintButtonIcon(0, chapterRowHeight * row, chapterRowWidth, chapterIcon, chapterTitles[i]);
			// Chapters are chosen from the stored touch location rather than from the button's
			// result, and not while a flick is in progress, so scrolling does not pick a chapter.
			// The touch is then reset so the same touch is not handled again.
			if (IsTouchInWindow(GetTouchLocation(), 
							0 /* window x */, chapterRowHeight * row /* window y */, 
							chapterRowWidth, chapterRowHeight) && !IsFlickInProgress()) {
				PlaySound(Player.GUI.guiSoundClickButton);
				ResetTouchLocation();
				SelectChapter (i, chapterTitles[i]);
			}
			row += 1;
		}
		GUI.EndScrollView ();
	}

	/// <summary>
	/// Also called by the back buttons to rebuild the chapter list and reset its scroll to the top
	/// for the current book.
	/// </summary>
	private void SelectBook(int index, string title) {
		selectedBookIndex = index;
		selectedBookTitle = title;

		string[] chapters = GuideEngine.GetChapterTitles(selectedBookTitle);
		chapterListHeight = CalculateListHeight(chapterRowHeight, chapterWindowHeight, chapters.Length);
		SetScrollLimits (chapterListHeight, chapterRowHeight, chapterWindowHeight);
		scrollPosition.y = scrollMinimum;
		ResetScrollVelocity ();
		ResetTouchLocation ();
	}

	private void SelectChapter(int index, string title) {
		selectedChapterIndex = index;
		selectedChapterTitle = title;
		// The display size is handed to GuideEngine before the blocks are built from the book's
		// raw text.
		GuideEngine.SetDisplaySize(textRowWidth, textWindowHeight);

		blockList = GuideEngine.GetChapterBlocks(books[selectedBookIndex].text, 
		                                         selectedChapterTitle);
		bool hasFullScreen = false;
		textHeight = 0f;
		for (int i = 0; i < blockList.Count; i++) {
			GuideBlock block = blockList[i];
			textHeight += block.Height;
			if (block.IsFullScreen ()) {
				hasFullScreen = true;
			}
		}
		// Add extra gap at top and bottom
		if (textHeight > textWindowHeight) {
			textHeight += 2 * textRowHeight;
		}
		SetScrollLimits((int)textHeight, textRowHeight, textWindowHeight);

		scrollPosition.y = scrollMinimum;
		// A single full-screen block anywhere in the chapter sends it to screen 2 instead of the
		// text view.
		if (!hasFullScreen) {
			screenNum = 1;
		} else {
			screenNum = 2;
		}
	}

	private void PaintChapterText() {
		GUIStyle clearGUIStyle = GUI.skin.GetStyle("Dflt_ButtonClear");
		GUIStyle labelGUIStyle = GUI.skin.GetStyle("Dflt_label");

		// background and title
		PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
		PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), 
				WindowBackground);
		string title = selectedBookTitle + ": " + selectedChapterTitle;
		PaintTitleCenter (WindowStyle.CenterText(0), title);
		if (pageBackground != null) {
			Rect pageRect = new Rect(0, textListTop, textRowWidth, textWindowHeight);
			PaintBackground(pageRect, pageBackground);
		}

		// navigation buttons
		if (GUI.Button(WindowStyle.LeftTabGrid(0), closeIcon, clearGUIStyle)) {
			PlaySound(Player.GUI.guiSoundClickButton);
			UnloadChapter();
			Close ();
			Player.GUI.ShowOptionsWindow ();
		}
		// Going back unloads the blocks and reselects the current book, which sets screenNum's
		// list back to its top.
		if (GUI.Button(WindowStyle.LeftTabGrid(0, tabsLeft), backIcon, clearGUIStyle)) {
			PlaySound(Player.GUI.guiSoundClickButton);
			UnloadChapter();
			screenNum = 0;
			SelectBook(selectedBookIndex, selectedBookTitle);
		}

		PaintScrollKnob (textWindowLeft + textRowWidth + WindowStyle.Padding, textListTop, 
				textWindowHeight, (int)textHeight);

		// chapter text pane
		scrollPosition = GUI.BeginScrollView(
				new Rect(textWindowLeft, textListTop, textRowWidth, textWindowHeight), scrollPosition, 
				new Rect(textWindowLeft, textListTop, textRowWidth, textHeight));
		float top = textListTop;
		if (textHeight > textWindowHeight) {
			// extra pad at top of text because of bleed-through issue
			GUI.Label(new Rect(textWindowLeft, textListTop, textRowWidth, textRowHeight), string.Empty, 
					labelGUIStyle);
			// The empty top row pushes every block down one row, which uses up the first of the
			// two padding rows added in SelectChapter.
			top += textRowHeight;
		}
		// Blocks are stacked in list order, each one starting where the last one's height ended.
		for (int i = 0; i < blockList.Count; i++) {
			GuideBlock block = blockList[i];
			block.Draw (textWindowLeft, top);
			top += block.Height;
		}
		if (textHeight > textWindowHeight) {
			// extra pad at bottom of text because of bleed-through issue
			GUI.Label(new Rect(textWindowLeft, textListTop + textRowHeight + 
						textHeight - 2 * textRowHeight, textRowWidth, textRowHeight), 
					string.Empty, labelGUIStyle);
		}

		GUI.EndScrollView();
	}

	/// <summary>
	/// i is a step relative to the current chapter; a target outside the chapter list, such as -1
	/// from chapter 0, is ignored.
	/// </summary>
	private void NavigateChapter(int i) {
		string[] chapterTitles = GuideEngine.GetChapterTitles(selectedBookTitle);
		if (chapterTitles != null) {
			int nextIndex = selectedChapterIndex + i;
			if (nextIndex >= 0 && nextIndex < chapterTitles.Length) {
				PlaySound(pageTurnSound);
				UnloadChapter();
				SelectChapter (nextIndex, chapterTitles[nextIndex]);
			}
		}
	}

	/// <summary>
	/// Does nothing when no chapter has been loaded; otherwise destroys each block, empties the
	/// list and asks Unity to release assets that are no longer used.
	/// </summary>
	private void UnloadChapter() {
		if (blockList != null) {
			for (int i = 0; i < blockList.Count; i++) {
				blockList[i].Destroy();
			}
			blockList.Clear();
			Resources.UnloadUnusedAssets();
		}
	}

	private void PaintMapImage() {
		GUIStyle clearGUIStyle = GUI.skin.GetStyle("Dflt_ButtonClear");

		// background and title
		PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
		PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), 
				WindowBackground);
		string title = selectedBookTitle + ": " + selectedChapterTitle;
		PaintTitleCenter (WindowStyle.CenterText(0), title);

		// navigation buttons
		if (GUI.Button(WindowStyle.LeftTabGrid(0), closeIcon, clearGUIStyle)) {
			PlaySound(Player.GUI.guiSoundClickButton);
			UnloadChapter();
			Close ();
			Player.GUI.ShowOptionsWindow ();
		}
		if (GUI.Button(WindowStyle.LeftTabGrid(0, tabsLeft), backIcon, clearGUIStyle)) {
			UnloadChapter();
			screenNum = 0;
			SelectBook(selectedBookIndex, selectedBookTitle);
		}

		// Only the first block is shown on this screen, even if the chapter has more.
		if (blockList.Count >= 1) {
			GuideBlock block = blockList[0];
			// Stored in fields because Update uses them for drag bounds on the next frame.
			blockWidth = block.Width;
			blockHeight = block.Height;
			Rect blockRect = new Rect(0, textListTop, blockWidth, blockHeight);
			Rect viewRect = new Rect(0, textListTop, Screen.width, textWindowHeight);
			// The returned position is not assigned, so the offset shown comes only from
			// scrollPosition as changed outside this call.
			GUI.BeginScrollView (viewRect, scrollPosition, blockRect);
			block.Draw(0, textListTop);
			GUI.EndScrollView();
		}
	}
}
