/*
 * Draws a full-screen journal: a detail pane on the left and, on the right, a scrollable list of
 * entries split into two tabs by each entry's complete flag. Init loads the journal text into
 * JournalEngine and computes the layout. Show resets the selection and filter and sets firstOpen,
 * so the next OnGUI recomputes the list height and scroll limits. OnGUI paints the title, the
 * selected entry's text, the tab buttons with unread badges, then the filtered rows; touching a
 * row marks it read in JournalEngine and selects it. Update feeds flicks to the base class using
 * the same list rectangle OnGUI draws.
 */
using System.Collections.Generic;
using UnityEngine;

public class JournalWindow : Window
{
    // Content
    public Texture journalReadIcon;
    public Texture journalUnreadIcon;
    public Texture journalCriticalIcon;
    public Texture journalUnreadCriticalIcon;
    public Texture journalTab1Icon_on;
    public Texture journalTab1Icon_off;
    public Texture journalTab2Icon_on;
    public Texture journalTab2Icon_off;
    public Texture plusIcon;
    public TextAsset journalFile;

    // Controls
    private int                 journalTypeFilter               = 0;
    private int                 lastJournalTypeFilter           = 0;

    /// <summary>
    /// Index into JournalEngine's full, unfiltered entry list, with -1 meaning none. When it is -1,
    /// the list loop selects the first entry that passes the filter. The detail box is painted
    /// before that loop, so an auto-selected entry's text appears one frame later.
    /// </summary>
    private int selectedJournalEntryIndex = -1;
    private int                 leftPaneHeight;
    private int                 leftPaneTop;

    // List layout
    private int                 listHeight;
    private int                 listTop;
    private int                 rowHeight;
    private int                 rowWidth;

    // PageButton layout
    private int                 tabsLeft;
    private int                 windowLeft;
    private int                 windowHeight;

    /// <summary>
    /// Set by Show so the next OnGUI redoes the scroll setup even when the filter has not changed.
    /// </summary>
    private bool                firstOpen                       = false;

    public JournalWindow() : base()
    {
    }

    //  
    // Init
    //

    protected override void Init()
    {
        JournalEngine.Load(journalFile.text);

        leftPaneHeight = Screen.height - WindowStyle.TextHeight - WindowStyle.ButtonHeight;
        leftPaneTop = WindowStyle.TitleHeight + WindowStyle.Padding;

        // tabsLeft is both the width given to the title and the origin of the tab grid, so the
        // title stops where the tabs begin.
        tabsLeft = WindowStyle.PixelsToRight(2 * WindowStyle.ButtonHeight + WindowStyle.Padding);

        listTop = WindowStyle.ButtonHeight + WindowStyle.Padding;
        rowHeight = WindowStyle.IconButtonHeight;
        // Viewport height of the list: the space below listTop, less one button height.
        windowHeight = WindowStyle.PixelsFromBottom(listTop) - WindowStyle.ButtonHeight;

        windowLeft = WindowStyle.PixelsWide(0.45f);
        // The list fills the width from windowLeft, leaving room for the scroll knob that OnGUI
        // paints at windowLeft + rowWidth.
        rowWidth = WindowStyle.PixelsToRight(windowLeft) - WindowStyle.ScrollKnobWidth - WindowStyle.Padding;
    }


    public void Show()
    {
        firstOpen = true;

        selectedJournalEntryIndex = -1;
        journalTypeFilter = 0;
        lastJournalTypeFilter = 0;
        ResetTouchLocation();

        Open();
    }


    protected void Update()
    {
        // Uses the scrollMaximum and scrollMinimum last set by SetScrollLimits in OnGUI, so flicks
        // follow the limits of the current tab.
        ProcessFlickEvents(windowLeft, listTop, rowWidth, windowHeight, scrollMaximum, scrollMinimum, rowHeight);
    }

    //  
    // OnGUI
    //

    protected override void OnGUI()
    {
        base.OnGUI();

        GUIStyle darkLabelStyle = GUI.skin.GetStyle("Dflt_box");
        GUIStyle blackButtonStyle = GUI.skin.GetStyle("Dflt_ButtonHilite");
        GUIStyle transButtonStyle = GUI.skin.GetStyle("Dflt_ButtonClear");

        PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
        PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), WindowBackground);

        if (journalTypeFilter == 0)
        {
            PaintTitleLeft(0, 0, tabsLeft, "Journal - Active", true);
        }
        else
        {
            PaintTitleLeft(0, 0, tabsLeft, "Journal - Completed", true);
        }

        // Detail panel
        if (selectedJournalEntryIndex >= 0)
        {
            // The selection is an unfiltered index, so it is passed straight to GetJournalEntry.
            JournalEntry journal = JournalEngine.GetJournalEntry(selectedJournalEntryIndex);

            GUI.Box(new Rect(0, leftPaneTop, windowLeft, leftPaneHeight), journal.text,
                darkLabelStyle);
        }

        // Paint tabs
        Texture tab1Icon = (journalTypeFilter == 0) ? journalTab1Icon_on : journalTab1Icon_off;
        // Switching tabs clears the selection, so the list loop re-selects the first entry of the
        // new tab. The changed filter also triggers the scroll reset below in this same frame.
        if (GUI.Button(WindowStyle.LeftTabGrid(0, tabsLeft, 0), tab1Icon, transButtonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickTab);
            journalTypeFilter = 0;
            selectedJournalEntryIndex = -1;
        }

        Texture tab2Icon = (journalTypeFilter == 1) ? journalTab2Icon_on : journalTab2Icon_off;
        if (GUI.Button(WindowStyle.LeftTabGrid(1, tabsLeft, 0), tab2Icon, transButtonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickTab);
            journalTypeFilter = 1;
            selectedJournalEntryIndex = -1;
        }

        // Paint bling
        Blink(true);
        // The arguments 0 and 1 match the tab filter values. A blinking badge is drawn over a tab
        // when it has unread entries.
        if (JournalEngine.GetUnreadCount(0) > 0)
        {
            PaintBadgeIcon(WindowStyle.LeftTabGrid(0, tabsLeft, 0), plusIcon);
        }
        if (JournalEngine.GetUnreadCount(1) > 0)
        {
            PaintBadgeIcon(WindowStyle.LeftTabGrid(1, tabsLeft, 0), plusIcon);
        }
        Blink(false);

        // Calculate scroll position
        if (journalTypeFilter != lastJournalTypeFilter || firstOpen)
        {
            lastJournalTypeFilter = journalTypeFilter;
            firstOpen = false;

            listHeight = CalculateListHeight(rowHeight, windowHeight, GetNumJournalItems(journalTypeFilter));
            SetScrollLimits(listHeight, rowHeight, windowHeight);

            scrollPosition.y = scrollMinimum;
            ResetScrollVelocity();
            ResetTouchLocation();
        }

        // Paint list area
        PaintScrollKnob(windowLeft + rowWidth, listTop, windowHeight, listHeight);

        scrollPosition = GUI.BeginScrollView(
            new Rect(windowLeft, listTop, rowWidth, windowHeight),
            scrollPosition,
            new Rect(0, 0, rowWidth, listHeight));

        // Rows start at slot 1 when the list overflows the viewport, otherwise at slot 0. For
        // example, with rowHeight 40 and an overflowing list, the first shown entry is drawn at y
        // = 40.
        int mod = (listHeight > windowHeight) ? 1 : 0;
        int i = 0;

        while (i < JournalEngine.GetJournalSize())
        {
            JournalEntry j = JournalEngine.GetJournalEntry(i);

            // This must stay the same test as in GetNumJournalItems, or the drawn rows and
            // listHeight disagree. && binds tighter than ||, so it reads (filter 0 and not
            // complete) or (filter 1 and complete).
            if (journalTypeFilter == 0 && j.complete == false || journalTypeFilter == 1 && j.complete == true)
            {
                // Auto-selection only shows the entry; it is not marked read, since
                // ReadJournalEntry runs only on a touch.
                if (selectedJournalEntryIndex < 0)
                {
                    selectedJournalEntryIndex = i;
                }

                GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_button");
                if (i == selectedJournalEntryIndex)
                {
                    buttonStyle = blackButtonStyle;
                }

                Texture journalIcon = GetJournalEntryIcon(j.critical, j.isRead);
                // The button's return value is ignored; it only paints the row background, and
                // selection comes from the touch test below.
                GUI.Button(new Rect(0, rowHeight * mod, rowWidth, rowHeight), string.Empty, buttonStyle);
                PaintButtonIcon(0, rowHeight * mod, rowWidth, journalIcon, j.title, ButtonIconLocation.Center);

                // Detect touch
                if (IsTouchInWindow(GetTouchLocation(), 0, rowHeight * mod, rowWidth, rowHeight)
                    && !IsFlickInProgress())
                {
                    PlaySound(Player.GUI.guiSoundClickButton);
                    JournalEngine.ReadJournalEntry(j);
                    selectedJournalEntryIndex = i;
                    ResetTouchLocation();
                }

                // The slot advances only for matching entries, so the rows pack with no gaps.
                mod++;
            }

            i++;
        }

        GUI.EndScrollView();


        // Navigation bar
        PaintNavigationBar(WindowType.Journal);
    }


    /// <summary>
    /// Walks the whole journal with the same filter test the list loop uses; the parameter hides
    /// the field of the same name.
    /// </summary>
    private int GetNumJournalItems(int journalTypeFilter)
    {
        int n = 0;
        int i = 0;

        while (i < JournalEngine.GetJournalSize())
        {
            JournalEntry j = JournalEngine.GetJournalEntry(i);

            if (journalTypeFilter == 0 && j.complete == false || journalTypeFilter == 1 && j.complete == true)
            {
                n++;
            }

            i++;

        }

        return n;
    }


    /// <summary>
    /// Read and not critical gives the read icon, unread and not critical gives the unread icon,
    /// read and critical gives the critical icon, and unread and critical falls through to the last
    /// return.
    /// </summary>
    private Texture GetJournalEntryIcon(bool isCritical, bool isRead)
    {
        if (isRead && !isCritical)
        {
            return journalReadIcon;
        }
        else if (!isRead && !isCritical)
        {
            return journalUnreadIcon;
        }
        else if (isRead && isCritical)
        {
            return journalCriticalIcon;
        }
        return journalUnreadCriticalIcon;
    }
}
