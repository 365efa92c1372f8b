/*
 * Shows a paged codex loaded from a text asset through `CodexEngine`, with six category tabs over
 * a two-column scrolling list of entries and a detail view for one entry. `codexWindowState` picks
 * the view: 0 is the list and 1 is the detail. `Update` handles flick scrolling for the active
 * view and restores the list's scroll offset when returning from the detail view. `OnGUI` paints
 * the view, and it recomputes list height and scroll limits whenever the selected tab changes or
 * `firstOpen` is set. `Show` resets to the first tab and sets `firstOpen`, so the first paint
 * rebuilds the list from the top.
 */
using UnityEngine;
using System;

public class CodexWindow : Window
{
    /// <summary>
    /// Its text is handed to `CodexEngine.Load` in `Init`, so it must be assigned before
    /// initialization.
    /// </summary>
    public TextAsset codexFile;

    public Texture codexTabCharacter_on;
    public Texture codexTabCharacter_off;
    public Texture codexTabHistory_on;
    public Texture codexTabHistory_off;
    public Texture codexTabCreature_on;
    public Texture codexTabCreature_off;
    public Texture codexTabLocation_on;
    public Texture codexTabLocation_off;
    public Texture codexTabOrganization_on;
    public Texture codexTabOrganization_off;
    public Texture codexTabMagic_on;
    public Texture codexTabMagic_off;
    public Texture codexIconCharacter;
    public Texture codexIconHistory;
    public Texture codexIconCreature;
    public Texture codexIconLocation;
    public Texture codexIconOrganization;
    public Texture codexIconMagic;
    public Texture codexIconUnknown;
    public Texture codexIconNewEntry;
    public Texture plusIcon;

    /// <summary>
    /// Derived from `codexCategoryFilter` through `GetCodexCategoryName` and refreshed every
    /// `Update`.
    /// </summary>
    private string codexCategoryName = null;
    private int buttonWidth;
    /// <summary>
    /// Index 0 to 5 of the selected tab; the same index picks the category name, the tab art and
    /// the entry icon.
    /// </summary>
    private int codexCategoryFilter = 0;
    private int codexCategoryNumber = 0;
    /// <summary>
    /// Index of the entry open in the detail view, or -1 when none is open.
    /// </summary>
    private int codexSelectedItem = -1;
    private int codexWindowState = 0;
    /// <summary>
    /// Starts at -1 so it never equals a real tab index, forcing the first list paint to recompute.
    /// </summary>
    private int lastCodexCategoryFilter = -1;
    private int lastCodexWindowState = -1;
    private int listHeight;
    private int listLeft;
    private int listColumnLeft;
    private int listTop;
    /// <summary>
    /// Entry count of the current category, refreshed by `Update` and whenever the list is rebuilt.
    /// </summary>
    private int n;
    private int rowHeight;
    private int rowWidth;
    private int tabsTop;
    private int tabsLeft;
    private int windowHeight;
    private int marginHeight;
    private int marginWidth;
    private int textListLeft;
    private int textListTop;
    private int textRowWidth;
    private int textWindowHeight;
    /// <summary>
    /// List scroll offset saved when an entry is opened, restored by `Update` when the list
    /// returns.
    /// </summary>
    private float storedScrollPosition;
    private float textListHeight;
    /// <summary>
    /// Set by `Show` and by opening an entry, then cleared by the first `OnGUI` pass, which resets
    /// scroll limits once for that view.
    /// </summary>
    private bool firstOpen;

    /// <summary>
    /// Initialization
    /// </summary>
    protected override void Init()
    {
        CodexEngine.Load(codexFile.text);

        tabsTop = 0;
        // Reserves space at the right for six square tabs with five gaps, and the title is painted
        // in the width to their left.
        tabsLeft = WindowStyle.PixelsToRight(6 * WindowStyle.ButtonHeight + 5 * WindowStyle.Padding);

        listTop = tabsTop + WindowStyle.ButtonHeight + WindowStyle.Padding;
        listLeft = WindowStyle.Padding;
        rowHeight = WindowStyle.IconButtonHeight;
        // Leaves room at the right edge for the scroll knob.
        rowWidth = WindowStyle.PixelsToRight(listLeft) - WindowStyle.ScrollKnobWidth;
        windowHeight = WindowStyle.PixelsFromBottom(listTop) - WindowStyle.ButtonHeight;

        // Splits the width left after the knob and four paddings into two equal columns.
        buttonWidth = (Screen.width - WindowStyle.ScrollKnobWidth - 4 * WindowStyle.Padding) / 2;
        // The second column starts after the first column plus three paddings in total.
        listColumnLeft = WindowStyle.Padding + buttonWidth + 2 * WindowStyle.Padding;

        // Detail-view margins and text area are fixed fractions of the screen size, e.g. text rows
        // span 93% of the width.
        marginHeight = WindowStyle.PixelsHigh(0.06f);
        marginWidth = WindowStyle.PixelsWide(0.06f);
        textListLeft = WindowStyle.PixelsWide(0.04f);
        textListTop = WindowStyle.PixelsHigh(0.15f);
        textWindowHeight = WindowStyle.PixelsHigh(0.65f);
        textRowWidth = WindowStyle.PixelsWide(0.93f);
    }

    /// <summary>
    /// Methods
    /// </summary>
    public new void Show()
    {
        firstOpen = true;
        codexCategoryFilter = 0;
        codexWindowState = 0;
        codexCategoryName = GetCodexCategoryName(codexCategoryFilter);

        ResetTouchLocation();

        n = CodexEngine.GetCodexEntryCount(codexCategoryName);
        // Two entries share a row, so rows are n/2 rounded up; n=5 gives 1+5/2=3 rows.
        listHeight = CalculateListHeight(rowHeight, windowHeight, n % 2 == 0 ? n / 2 : 1 + n / 2);
        SetScrollLimits(listHeight, rowHeight, windowHeight);
        scrollPosition.y = scrollMinimum;

        Open();
    }

    public void Update()
    {
        // Re-derived each frame, so a tab change made in `OnGUI` takes effect here on the next
        // frame.
        codexCategoryName = GetCodexCategoryName(codexCategoryFilter);

        if (codexWindowState == 0)
        {
            n = CodexEngine.GetCodexEntryCount(codexCategoryName);
            // This is true only on the first frame back in the list, so the saved offset is
            // restored once and not on every frame.
            if (lastCodexWindowState != codexWindowState)
            {
                listHeight = CalculateListHeight(rowHeight, windowHeight, n % 2 == 0 ? n / 2 : 1 + n / 2);
                SetScrollLimits(listHeight, rowHeight, windowHeight);
                scrollPosition.y = storedScrollPosition;
            }

            ProcessFlickEvents(listLeft, listTop, rowWidth, windowHeight, scrollMaximum, scrollMinimum, rowHeight);
        }
        else if (codexWindowState == 1)
            if (textListHeight > 0)
                ProcessFlickEvents(textListLeft, textListTop, textRowWidth, textWindowHeight, scrollMaximum, scrollMinimum, marginHeight);

        // Recording the state after the checks is what lets the next frame detect a view change.
        lastCodexWindowState = codexWindowState;
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        GUIStyle boxStyle = GUI.skin.GetStyle("Dflt_Box");
        GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
        GUIStyle buttonIconStyle = GUI.skin.GetStyle("Dflt_Button");

        //****************
        // codex - main
        //****************
        if (codexWindowState == 0)
        {
            PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
            PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), WindowBackground);
            PaintTitleLeft(0, 0, tabsLeft, "Codex - " + codexCategoryName, true);

            // Tab positions must follow the index order of `GetCodexCategoryName`, so slot 1 is
            // Creatures and slot 2 is History.
            DisplayCategoryTab(0, codexTabCharacter_on, codexTabCharacter_off, tabsLeft, tabsTop);
            DisplayCategoryTab(1, codexTabCreature_on, codexTabCreature_off, tabsLeft, tabsTop);
            DisplayCategoryTab(2, codexTabHistory_on, codexTabHistory_off, tabsLeft, tabsTop);
            DisplayCategoryTab(3, codexTabOrganization_on, codexTabOrganization_off, tabsLeft, tabsTop);
            DisplayCategoryTab(4, codexTabLocation_on, codexTabLocation_off, tabsLeft, tabsTop);
            DisplayCategoryTab(5, codexTabMagic_on, codexTabMagic_off, tabsLeft, tabsTop);

            // badges on tabs
            Blink(true);
            DisplayCategoryTabBadge(0, tabsLeft, tabsTop);
            DisplayCategoryTabBadge(1, tabsLeft, tabsTop);
            DisplayCategoryTabBadge(2, tabsLeft, tabsTop);
            DisplayCategoryTabBadge(3, tabsLeft, tabsTop);
            DisplayCategoryTabBadge(4, tabsLeft, tabsTop);
            DisplayCategoryTabBadge(5, tabsLeft, tabsTop);
            Blink(false);

            // Runs on a tab change or after `Show`; it resets scroll to the top and clears
            // velocity and touch so motion does not carry across categories.
            if ((codexCategoryFilter != lastCodexCategoryFilter) || (firstOpen == true))
            {
                lastCodexCategoryFilter = codexCategoryFilter;
                codexCategoryName = GetCodexCategoryName(codexCategoryFilter);
                n = CodexEngine.GetCodexEntryCount(codexCategoryName);

                firstOpen = false;
                listHeight = CalculateListHeight(rowHeight, windowHeight, n % 2 == 0 ? n / 2 : 1 + n / 2);
                SetScrollLimits(listHeight, rowHeight, windowHeight);
                scrollPosition.y = scrollMinimum;
                ResetScrollVelocity();
                ResetTouchLocation();
            }

            // display scroll knob
            PaintScrollKnob(Screen.width - WindowStyle.ScrollKnobWidth, listTop, windowHeight - WindowStyle.Padding, listHeight);

            scrollPosition = GUI.BeginScrollView(new Rect(listLeft, listTop, rowWidth, windowHeight), scrollPosition, new Rect(0, 0, rowWidth, listHeight));

            // When the list overflows the window, the rows are shifted down by one row height.
            int tempTop = (listHeight > windowHeight) ? rowHeight : 0;

            for (int i = 0; i < n; i++)
            {
                CodexEntry codexEntry = CodexEngine.GetCodexEntry(codexCategoryName, i);

                Texture tempIconTexture = GetCodexEntryIcon(codexCategoryFilter, codexEntry.isVisible, codexEntry.isRead);
                // Hidden entries keep their 1-based position instead of a title, e.g. index 2
                // shows "Unknown #3".
                String text = codexEntry.isVisible ? codexEntry.title : "Unknown #" + (i + 1).ToString();
                // Even indices go left and odd indices go right, at row i/2; entry 3 sits in the
                // right column of row 1.
                int columnLeft = (i % 2 == 0) ? 0 : listColumnLeft; //calculate to get two columns!

                // Hidden entries are drawn at one-third alpha, and full alpha is restored right
                // after so later widgets are unaffected.
                if (codexEntry.isVisible == false)
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.33f);

                // create upcasts over each category item button
                GUI.Button(new Rect(columnLeft, tempTop + rowHeight * (i / 2), buttonWidth, WindowStyle.IconButtonHeight), string.Empty, buttonIconStyle);
                PaintButtonIcon(columnLeft, tempTop + rowHeight * (i / 2), buttonWidth, tempIconTexture, text, 0);

                // reset color
                if (codexEntry.isVisible == false)
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);

                // Opens only visible entries, and only when no flick is in progress, so a scroll
                // gesture ending on a row does not select it.
                if (IsTouchInWindow(GetTouchLocation(), columnLeft, tempTop + rowHeight * (i / 2), buttonWidth, WindowStyle.IconButtonHeight) && (codexEntry.isVisible == true) && !IsFlickInProgress())
                {
                    PlaySound(Player.GUI.guiSoundClickButton);
                    codexSelectedItem = i;
                    codexWindowState = 1;
                    firstOpen = true;
                    // The offset is saved before the view switches, so `Update` can restore it
                    // when the detail view closes.
                    storedScrollPosition = scrollPosition.y;
                    ResetTouchLocation();
                }
            }

            GUI.EndScrollView();

            PaintNavigationBar(WindowType.Codex);
        }
        //****************
        // codex - detail
        //****************
        else
        {
            // Uses the category name and index saved when the entry was picked.
            CodexEntry selectedCodexEntry = CodexEngine.GetCodexEntry(codexCategoryName, codexSelectedItem);
            // `CodexEngine.ReadCodexEntry` receives the entry on every detail repaint, not just
            // once.
            CodexEngine.ReadCodexEntry(selectedCodexEntry);
            GUIContent content = new GUIContent(selectedCodexEntry.text);

            PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
            PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), WindowBackground);
            PaintTitleCenter(WindowStyle.CenterText(0), selectedCodexEntry.title);

            // The measured text height drives the scroll limits, the knob size and the layout
            // choice below.
            textListHeight = CalculateTextHeight(content, "Dflt_box", textRowWidth, marginHeight, marginWidth, textWindowHeight);
            if (firstOpen == true)
            {
                firstOpen = false;
                // Applied only on the first detail paint after selection, so later repaints keep
                // the user's scroll position.
                SetScrollLimits(Mathf.CeilToInt(textListHeight), marginHeight, textWindowHeight);
                scrollPosition.y = scrollMinimum;
            }

            PaintScrollKnob(Screen.width - WindowStyle.ScrollKnobWidth, textListTop, textWindowHeight, Mathf.CeilToInt(textListHeight));

            scrollPosition = GUI.BeginScrollView(new Rect(textListLeft, textListTop, textRowWidth, textWindowHeight), scrollPosition, new Rect(textListLeft, textListTop, textRowWidth, textListHeight));

            // Long text is drawn as a top margin box, an inset text box and a bottom margin box;
            // short text is a single inset box.
            if (textListHeight > textWindowHeight)
            {
                GUI.Box(new Rect(textListLeft, textListTop, textRowWidth, marginHeight), string.Empty, boxStyle);
                GUI.Box(new Rect(textListLeft + marginWidth, textListTop + marginHeight, textRowWidth - (2 * marginWidth), (textListHeight - (2 * marginHeight))), content, boxStyle);
                GUI.Box(new Rect(textListLeft, textListTop + marginHeight + (textListHeight - (2 * marginHeight)), textRowWidth, marginHeight), string.Empty, boxStyle);
            }
            else
            {
                GUI.Box(new Rect(textListLeft + marginWidth, textListTop, textRowWidth - (2 * marginWidth), textListHeight), content, boxStyle);
            }

            GUI.EndScrollView();

            PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);

            // close button
            if (GUI.Button(WindowStyle.LeftButtonGrid(1, 3, 0, Screen.height - WindowStyle.ButtonHeight), "Close", buttonStyle))
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                // Returning to state 0 lets `Update` restore the saved list scroll on the next
                // frame.
                codexWindowState = 0;
                codexSelectedItem = -1;
                ResetScrollVelocity();
                ResetTouchLocation();
            }
        }
    }

    //****************
    // paint widgets
    //****************
    private void DisplayCategoryTab(int categoryNumber, Texture onTexture, Texture offTexture, int left, int top)
    {
        GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonClear");

        // The selected tab shows its "on" art; clicking another tab only changes the filter, and
        // `OnGUI` rebuilds the list on that pass.
        Texture tabIcon = (codexCategoryFilter == categoryNumber) ? onTexture : offTexture;
        if (GUI.Button(WindowStyle.LeftTabGrid(categoryNumber, left, top), tabIcon, buttonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickTab);
            codexCategoryFilter = categoryNumber;
        }
    }

    // paint badge - with padding
    private void DisplayCategoryTabBadge(int categoryNumber, int left, int top)
    {
        String category = GetCodexCategoryName(categoryNumber);
        // The badge is shown for any category with at least one unread entry, whichever tab is
        // selected.
        int unreadCount = CodexEngine.GetUnreadCount(category);
        if (unreadCount > 0)
        {
            PaintBadgeIcon(WindowStyle.LeftTabGrid(categoryNumber, left, top), plusIcon);
        }
    }

    //********************
    // display categories
    //********************
    private String GetCodexCategoryName(int n)
    {
        if (n == 0) return "Characters";
        if (n == 1) return "Creatures";
        if (n == 2) return "History";
        if (n == 3) return "Groups";
        if (n == 4) return "Locations";
        if (n == 5) return "Magic";
        // Indices outside 0 to 5 give an empty name.
        return string.Empty;
    }

    private Texture GetCodexEntryIcon(int n, bool isVisible, bool isRead)
    {
        // A hidden entry shows the unknown icon, an unread one shows the new-entry icon, and only
        // a read visible entry shows its category icon; an unmatched index returns null.
        if (isVisible == false)
        {
            return codexIconUnknown;
        }

        if (isRead == false)
        {
            return codexIconNewEntry;
        }

        if (n == 0) return codexIconCharacter;
        if (n == 1) return codexIconCreature;
        if (n == 2) return codexIconHistory;
        if (n == 3) return codexIconOrganization;
        if (n == 4) return codexIconLocation;
        if (n == 5) return codexIconMagic;
        return null;
    }
}
