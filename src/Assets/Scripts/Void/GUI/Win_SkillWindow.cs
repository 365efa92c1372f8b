/*
 * Draws a full-screen skill browser with five category tabs, a scrollable list of six skill lines
 * per category (three levels each), and a left-hand panel that works as a small state machine. In
 * state 0 the panel describes the selected skill and offers Add, Remove or Slot. State 1 assigns
 * the selected skill to an action bar slot, and state 2 clears slots. The fields selectedSkill,
 * skillTypeFilter and the list and scroll metrics are shared across every draw method within one
 * OnGUI pass. SkillEngine must be loaded in Init before any default skill lookup. Tab changes are
 * only applied (new default selection, list height, scroll reset) when DrawSkillDescription runs,
 * which happens in state 0.
 */
using System;
using UnityEngine;

public class SkillWindow : Window
{
    // Access Settings
    public TextAsset skillFile;
    /// <summary>
    /// Three textures per skill line (levels 1 to 3) are passed to DrawSkillLine, DrawAttackLine or
    /// DrawSpellLine. Each category tab has a normal and an "_on" texture, and DrawSkillFilters
    /// picks the "_on" one for the active filter. The three overlay textures are laid over list
    /// icons by DrawIcon to show learn status.
    /// </summary>
    public Texture arrowIcon, frameIcon,
        wpnKnife1Icon, wpnKnife2Icon, wpnKnife3Icon,
        wpnSword1Icon, wpnSword2Icon, wpnSword3Icon,
        wpnShield1Icon, wpnShield2Icon, wpnShield3Icon,
        wpnBow1Icon, wpnBow2Icon, wpnBow3Icon,
        wpnBlunt1Icon, wpnBlunt2Icon, wpnBlunt3Icon,
        wpnAxe1Icon, wpnAxe2Icon, wpnAxe3Icon,
        sklUntrap1Icon, sklUntrap2Icon, sklUntrap3Icon,
        sklUnlock1Icon, sklUnlock2Icon, sklUnlock3Icon,
        sklStealth1Icon, sklStealth2Icon, sklStealth3Icon,
        sklEvasion1Icon, sklEvasion2Icon, sklEvasion3Icon,
        sklStealing1Icon, sklStealing2Icon, sklStealing3Icon,
        sklTrap1Icon, sklTrap2Icon, sklTrap3Icon,
        sklBarter1Icon, sklBarter2Icon, sklBarter3Icon,
        sklPersuade1Icon, sklPersuade2Icon, sklPersuade3Icon,
        sklIntimidate1Icon, sklIntimidate2Icon, sklIntimidate3Icon,
        sklToughness1Icon, sklToughness2Icon, sklToughness3Icon,
        sklGifted1Icon, sklGifted2Icon, sklGifted3Icon,
        sklLucky1Icon, sklLucky2Icon, sklLucky3Icon,
        atkCripple1Icon, atkCripple2Icon, atkCripple3Icon,
        atkPreciseStrike1Icon, atkPreciseStrike2Icon, atkPreciseStrike3Icon,
        atkRage1Icon, atkRage2Icon, atkRage3Icon,
        atkKnockback1Icon, atkKnockback2Icon, atkKnockback3Icon,
        atkFlurry1Icon, atkFlurry2Icon, atkFlurry3Icon,
        atkMightyBlow1Icon, atkMightyBlow2Icon, atkMightyBlow3Icon,
        splFire1Icon, splFire2Icon, splFire3Icon,
        splIce1Icon, splIce2Icon, splIce3Icon,
        splEarth1Icon, splEarth2Icon, splEarth3Icon,
        splCurse1Icon, splCurse2Icon, splCurse3Icon,
        splShield1Icon, splShield2Icon, splShield3Icon,
        splHeal1Icon, splHeal2Icon, splHeal3Icon,
        skillCategoryWeaponIcon, skillCategoryWeaponIcon_on,
        skillCategoryAttackIcon, skillCategoryAttackIcon_on,
        skillCategoryConversationIcon, skillCategoryConversationIcon_on,
        skillCategoryRogueIcon, skillCategoryRogueIcon_on,
        skillCategorySpellsIcon, skillCategorySpellsIcon_on,
        overlayGreenIcon, overlayGrayIcon, overlayRedIcon;

    // Internal Settings
    private int arrowWidth, iconWidth, filteredCount, listHeight, listStart, listTop, rowHeight, rowWidth, scrollListLeft, windowHeight, windowLeft, filterLeft;
    /// <summary>
    /// Line counts per category; each matches the six Draw*Line calls for that category in
    /// DrawSkillList. They feed the list height calculation and the footer row index, so adding or
    /// removing a line there needs the matching count changed here.
    /// </summary>
    private int weaponSkills = 6, attackSkills = 6, generalSkills = 6, magicSkills = 6, rogueSkills = 6;

    // Window states: 0 = list skills, 1 = action bar assign, 2 = action bar edit
    private int skillWindowState = 0;
    /// <summary>
    /// Dereferenced without a null check by the description and assign panels, so it must be set
    /// (Init and Reset do this) before OnGUI runs. It also decides which list icon gets the
    /// selection frame.
    /// </summary>
    private Skill selectedSkill;
    /// <summary>
    /// lastSkillTypeFilter holds the filter seen by the previous description pass. A mismatch with
    /// skillTypeFilter is what triggers the reselect-and-rescroll block in DrawSkillDescription.
    /// </summary>
    private SkillClassificationType skillTypeFilter = SkillClassificationType.Weapon, lastSkillTypeFilter = SkillClassificationType.Weapon;
    /// <summary>
    /// Chooses what the middle bottom button of the description panel shows: Remove when true, Slot
    /// when false. Show sets it back to false each time the window opens.
    /// </summary>
    private bool allowDecreases = false;
    /// <summary>
    /// Forces the reset block in DrawSkillDescription to run once after Show, even when the filter
    /// equals lastSkillTypeFilter.
    /// </summary>
    private bool firstOpen = false;

    // Accessors
    public Boolean AllowDecreases
    {
        get { return allowDecreases; }
        set { allowDecreases = value; }
    }

    /// <summary>
    /// SkillEngine.Load has to come first, because GetDefaultSkill and every list line look skills
    /// up in the engine.
    /// </summary>
    protected override void Init()
    {
        // Load skills from skill file
        SkillEngine.Load(skillFile.text);

        // Set default selected skill
        selectedSkill = GetDefaultSkill(skillTypeFilter);

        // Set layout parameters
        listTop = WindowStyle.TitleHeight;
        // The left part of the screen, up to windowLeft, holds the description or action bar
        // panel. The tabs and skill list share the remaining width to the right.
        windowLeft = WindowStyle.PixelsWide(0.58f);
        // windowHeight is the visible height of the scrolling list, from below the title bar down
        // to one button height above the bottom.
        windowHeight = WindowStyle.PixelsFromBottom(listTop) - WindowStyle.ButtonHeight;
        rowHeight = WindowStyle.ButtonHeight;
        listHeight = CalculateListHeight(rowHeight + WindowStyle.Padding, windowHeight, GetFilteredSkillsCount(skillTypeFilter));
        iconWidth = WindowStyle.ButtonHeight;
        arrowWidth = WindowStyle.GetIconSize(20);
        // Centres the five tab buttons, their four gaps, and the scroll knob plus its padding
        // inside the right-hand area. For example, with Screen.width 1000, windowLeft 580,
        // ButtonHeight 60, Padding 10 and knob 20: 580 + (420 - 300 - 40 - 20 - 10) / 2 = 605.
        // Integer division drops odd pixels.
        filterLeft = windowLeft + ((Screen.width - windowLeft - (5 * WindowStyle.ButtonHeight) - (4 * WindowStyle.Padding) - WindowStyle.ScrollKnobWidth - WindowStyle.Padding) / 2);
        // Centres one skill line (three icons, two arrows, six paddings) plus the knob in the same
        // area. With iconWidth 60, arrowWidth 20 and the numbers above: 580 + (420 - 180 - 40 - 60
        // - 20 - 10) / 2 = 635.
        scrollListLeft = windowLeft + ((Screen.width - windowLeft - (3 * iconWidth) - (2 * arrowWidth) - (6 * WindowStyle.Padding) - WindowStyle.ScrollKnobWidth - WindowStyle.Padding) / 2);
        // The row spans from the list's left edge to the right screen edge, minus the knob width.
        // The knob is then painted at scrollListLeft + rowWidth.
        rowWidth = WindowStyle.PixelsToRight(scrollListLeft) - WindowStyle.ScrollKnobWidth;

        // Init scroll positions
        SetScrollLimits(listHeight, rowHeight, windowHeight);
        // scrollMinimum is produced by the SetScrollLimits call just above, so the limits must be
        // set before the position is read.
        scrollPosition.y = scrollMinimum;
    }

    /// <summary>
    /// Opens the window in its list state on the Weapon tab. The scroll limits here still use the
    /// previous listHeight; the firstOpen pass in DrawSkillDescription recomputes them on the first
    /// draw.
    /// </summary>
    public void Show()
    {
        this.firstOpen = true;
        this.skillTypeFilter = SkillClassificationType.Weapon;
        this.skillWindowState = 0;
        SetScrollLimits(listHeight, rowHeight, windowHeight);
        scrollPosition.y = scrollMinimum;
        ResetScrollVelocity();
        ResetTouchLocation();
        // Each opening starts in learn mode; a caller wanting Remove buttons must set
        // AllowDecreases after calling Show.
        AllowDecreases = false;
        // With Modal false, OnGUI paints the navigation bar. Paint sets Modal back to true.
        Modal = false;
        Open();
    }

    /// <summary>
    /// The flick area passed here (scrollListLeft, listTop, rowWidth, windowHeight) is the same
    /// rectangle as the scroll view in DrawSkillList, so drags move the list only.
    /// </summary>
    public void Update()
    {
        // Process flick scroll events
        ProcessFlickEvents(scrollListLeft, listTop, rowWidth, windowHeight, scrollMaximum, scrollMinimum, rowHeight);
    }

    /// <summary>
    /// Draws the window as a modal, without the navigation bar. Modal stays true afterwards until
    /// Show clears it.
    /// </summary>
    public void Paint()
    {
        this.Modal = true;
        OnGUI();
    }

    public override void Reset()
    {
        // Returns to the list state on the Weapon tab and reselects that tab's default skill.
        // firstOpen and lastSkillTypeFilter are left as they are.
        this.skillWindowState = 0;
        this.skillTypeFilter = SkillClassificationType.Weapon;
        selectedSkill = GetDefaultSkill(skillTypeFilter);
        base.Reset();
    }

    /// <summary>
    /// Unity calls this for several events per frame, so every draw method must tolerate repeated
    /// calls. Each button's action runs only on the event where GUI.Button returns true.
    /// </summary>
    protected override void OnGUI()
    {
        base.OnGUI();

        // Paint top bar and background
        PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
        // The background starts below the title bar so it does not overpaint the bevel box drawn
        // just before.
        PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), WindowBackground);

        // Determine current window state and draw appropriate layout
        if (skillWindowState == 0)
        {
            // Filters and list come before the panel, so a tab clicked in this pass is picked up
            // by DrawSkillDescription in the same pass.
            DrawSkillFilters();
            DrawSkillList();
            DrawSkillDescription();
        }
        // This check is a separate if, not else-if, so the Slot button in DrawSkillDescription
        // switching the state to 1 also draws the assign panel during that same pass.
        if (skillWindowState == 1)
        {
            DrawSkillFilters();
            DrawSkillList();
            DrawActionBarAssign();
        }
        else if (skillWindowState == 2)
        {
            DrawSkillFilters();
            DrawSkillList();
            DrawActionBarEdit();
        }

        // Paint navigation bar
        if (!Modal)
        {
            PaintNavigationBar(WindowType.Skill);
        }
    }

    /// <summary>
    /// Lays out one row of buttons per action bar side, one button per slot, each showing that
    /// slot's current icon. Clicking a button empties that slot. Close goes back to the assign
    /// state, not the list.
    /// </summary>
    private void DrawActionBarEdit()
    {
        // Get GUIStyles
        GUIStyle ButtonClearStyle = GUI.skin.GetStyle("Dflt_ButtonClear");
        GUIStyle ButtonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
        GUIStyle LabelStyle = GUI.skin.GetStyle("Dflt_LabelCenter");

        // Draw navigation title
        PaintTitleLeft(0, 0, filterLeft, "Action Bar - Edit", true);
        int top = WindowStyle.PixelsHigh(0.125f);

        // Display prompt title
        GUI.Label(WindowStyle.CenterText(top, 0, windowLeft), "Select a slot to clear", LabelStyle);

        // Draw skill icons on the action bar
        top += WindowStyle.TextHeight + WindowStyle.Padding;
        int sideCount = Player.HUD.ActionBar.GetSideCount();
        int slotCount = Player.HUD.ActionBar.GetSlotCount();
        // Centres a row of slots within the left panel and clamps at 0 when the row is wider than
        // the panel. For example, with windowLeft 580, 6 slots, ButtonHeight 60 and Padding 10:
        // (580 - 420) / 2 = 80.
        int left = Mathf.Max(0, (windowLeft - (slotCount * (WindowStyle.ButtonHeight + WindowStyle.Padding))) / 2);

        for (int side = 0; side < sideCount; side++)
        {
            for (int slot = 0; slot < slotCount; slot++)
            {
                int height = WindowStyle.ButtonHeight;
                Rect r = new Rect(left + slot * (height + WindowStyle.Padding), top, height, height);
                if (GUI.Button(r, Player.HUD.ActionBar.GetSlotIcon(side, slot), ButtonClearStyle))
                {
                    PlaySound(Player.GUI.guiSoundOpenWindow);
                    Player.HUD.ActionBar.SetEmpty(side, slot);
                }
            }
            top += WindowStyle.ButtonHeight + WindowStyle.Padding;
        }

        // Draw close button
        top = WindowStyle.PixelsFromBottom(2 * WindowStyle.ButtonHeight + WindowStyle.Padding);
        // Uses the same grid cell as Close in the assign panel, so the button stays under the
        // finger when switching between the two states.
        if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, 0, windowLeft, top, WindowStyle.ButtonHeight, WindowStyle.Padding), "Close", ButtonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickButton);
            skillWindowState = 1;
        }
    }

    /// <summary>
    /// Shows the slot grid only for a selected skill that is both active and learned by the player;
    /// otherwise only its title is shown. Edit and Close are drawn in every case.
    /// </summary>
    private void DrawActionBarAssign()
    {
        // Get GUIStyles
        GUIStyle ButtonClearStyle = GUI.skin.GetStyle("Dflt_ButtonClear");
        GUIStyle ButtonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
        GUIStyle LabelStyle = GUI.skin.GetStyle("Dflt_LabelCenter");

        // Draw navigation title
        PaintTitleLeft(0, 0, filterLeft, "Action Bar - Assign", true);
        int top = WindowStyle.PixelsHigh(0.125f);

        // Check if selected skill can be assigned to action bar
        if (selectedSkill.IsActive() && selectedSkill.HasLearned(Player.Character))
        {
            // Display prompt title
            GUI.Label(WindowStyle.CenterText(top, 0, windowLeft), "Select a slot for " + selectedSkill.title, LabelStyle);

            // Draw skill icons on the action bar
            top += WindowStyle.TextHeight + WindowStyle.Padding;
            int sideCount = Player.HUD.ActionBar.GetSideCount();
            int slotCount = Player.HUD.ActionBar.GetSlotCount();
            int left = Mathf.Max(0, (windowLeft - (slotCount * (WindowStyle.ButtonHeight + WindowStyle.Padding))) / 2);

            for (int side = 0; side < sideCount; side++)
            {
                for (int slot = 0; slot < slotCount; slot++)
                {
                    int height = WindowStyle.ButtonHeight;
                    Rect r = new Rect(left + slot * (height + WindowStyle.Padding), top, height, height);
                    if (GUI.Button(r, Player.HUD.ActionBar.GetSlotIcon(side, slot), ButtonClearStyle))
                    {
                        PlaySound(Player.GUI.guiSoundClickButton);
                        // The slot is written by the skill's runtime subtype, using the enum it
                        // carries. A Skill matching none of the three types only plays the click
                        // sound.
                        if (selectedSkill is SkillSpell)
                        {
                            SpellType spellType = (selectedSkill as SkillSpell).spellType;
                            Player.HUD.ActionBar.SetSpell(spellType, side, slot);
                        }
                        else if (selectedSkill is SkillAttack)
                        {
                            AttackType attackType = (selectedSkill as SkillAttack).attackType;
                            Player.HUD.ActionBar.SetAttack(attackType, side, slot);
                        }
                        else if (selectedSkill is SkillBasic)
                        {
                            SkillType skillType = (selectedSkill as SkillBasic).skillType;
                            Player.HUD.ActionBar.SetSkill(skillType, side, slot);
                        }
                    }
                }
                
                top += WindowStyle.ButtonHeight + WindowStyle.Padding;
            }
        }
        else
        {
            // Display skill title
            GUI.Label(WindowStyle.CenterText(top, 0, windowLeft), selectedSkill.title, LabelStyle);
        }

        // Draw edit button
        top = WindowStyle.PixelsFromBottom(2 * WindowStyle.ButtonHeight + WindowStyle.Padding);
        // Edit switches to state 2, where slots are cleared instead of assigned.
        if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, 0, windowLeft, top, WindowStyle.ButtonHeight, WindowStyle.Padding), "Edit", ButtonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickButton);
            skillWindowState = 2;
        }

        // Draw close button
        if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, 0, windowLeft, top, WindowStyle.ButtonHeight, WindowStyle.Padding), "Close", ButtonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickButton);
            // Returns to the description panel with the same selected skill and filter.
            skillWindowState = 0;
        }
    }

    /// <summary>
    /// Draws the five tabs at grid positions 0 to 4. A click only changes skillTypeFilter. The
    /// matching selection and scroll reset happen later in DrawSkillDescription. The General tab
    /// uses the conversation textures.
    /// </summary>
    private void DrawSkillFilters()
    {
        // Get GUIStyles
        GUIStyle ButtonStyle = GUI.skin.GetStyle("Dflt_ButtonClear");
        Texture icon;

        // Draw weapon button (left tab)
        icon = skillTypeFilter == SkillClassificationType.Weapon ? skillCategoryWeaponIcon_on : skillCategoryWeaponIcon;
        if (GUI.Button(WindowStyle.LeftTabGrid(0, filterLeft, 0), icon, ButtonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickTab);
            skillTypeFilter = SkillClassificationType.Weapon;
        }

        // Draw attack button (left tab 2)
        icon = skillTypeFilter == SkillClassificationType.Attack ? skillCategoryAttackIcon_on : skillCategoryAttackIcon;
        if (GUI.Button(WindowStyle.LeftTabGrid(1, filterLeft, 0), icon, ButtonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickTab);
            skillTypeFilter = SkillClassificationType.Attack;
        }

        // Draw spell button (left tab 3)
        icon = skillTypeFilter == SkillClassificationType.Spell ? skillCategorySpellsIcon_on : skillCategorySpellsIcon;
        if (GUI.Button(WindowStyle.LeftTabGrid(2, filterLeft, 0), icon, ButtonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickTab);
            skillTypeFilter = SkillClassificationType.Spell;
        }

        // Draw rogue button (left tab 4)
        icon = skillTypeFilter == SkillClassificationType.Rogue ? skillCategoryRogueIcon_on : skillCategoryRogueIcon;
        if (GUI.Button(WindowStyle.LeftTabGrid(3, filterLeft,0), icon, ButtonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickTab);
            skillTypeFilter = SkillClassificationType.Rogue;
        }

        // Draw general button (left tab 5)
        icon = skillTypeFilter == SkillClassificationType.General ? skillCategoryConversationIcon_on : skillCategoryConversationIcon;
        if (GUI.Button(WindowStyle.LeftTabGrid(4, filterLeft, 0), icon, ButtonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickTab);
            skillTypeFilter = SkillClassificationType.General;
        }
    }

    /// <summary>
    /// Handles three jobs in order: applies pending tab changes, shows the selected skill's title,
    /// requirement, usage, description and optional details, then draws the Add, Points, Remove and
    /// Slot buttons. Remove and Slot share grid column 1 and depend on opposite values of
    /// AllowDecreases, so at most one of them appears.
    /// </summary>
    private void DrawSkillDescription()
    {
        // Get GUIStyles
        GUIStyle NameStyle = GUI.skin.GetStyle("Char_NameText");
        GUIStyle LabelStyle = GUI.skin.GetStyle("Dflt_LabelItalics");
        GUIStyle ConvStyle = GUI.skin.GetStyle("Conv_box");
        GUIStyle ButtonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
        GUIStyle PointStyle = GUI.skin.GetStyle("Char_PointBox");

        // Paint window title
        PaintTitleLeft(0, 0, filterLeft, "Skills - " + GetSkillName(skillTypeFilter), true);

        // Reset scroll position if filter changed
        if (skillTypeFilter != lastSkillTypeFilter || firstOpen)
        {
            // Updating lastSkillTypeFilter first means this block runs once per change and not on
            // every later pass.
            lastSkillTypeFilter = skillTypeFilter;
            firstOpen = false;

            // Set default selected skill
            selectedSkill = GetDefaultSkill(skillTypeFilter);

            // Recalculate skill list height
            listHeight = CalculateListHeight(rowHeight + WindowStyle.Padding, windowHeight, GetFilteredSkillsCount(skillTypeFilter));

            // Reset scroll positions
            SetScrollLimits(listHeight, rowHeight, windowHeight);
            scrollPosition.y = scrollMinimum;
            ResetScrollVelocity();
            // Clearing the stored touch keeps a tap that landed on a tab from also selecting an
            // icon in the new list.
            ResetTouchLocation();
        }

        // Calculate layout dimensions
        float labelHeight = WindowStyle.GetTextHeight(LabelStyle);
        float nameHeight = WindowStyle.GetTextHeight(NameStyle);
        // Places the description below the title, the name line, two info lines and two paddings.
        // For example, with TitleHeight 80, nameHeight 30, labelHeight 20 and Padding 10: 80 + 30
        // + 40 + 20 = 170.
        float yOffset = WindowStyle.TitleHeight + nameHeight + 2 * labelHeight + 2 * WindowStyle.Padding;

        // Display selected skill name
        GUI.Label(new Rect(0, WindowStyle.TitleHeight, windowLeft, WindowStyle.TextHeight), selectedSkill.title, NameStyle);

        // Display skill requirements and usage
        GUI.Label(new Rect(0, WindowStyle.TitleHeight + nameHeight, windowLeft, WindowStyle.TextHeight), selectedSkill.GetReqInfo(), LabelStyle);
        GUI.Label(new Rect(0, WindowStyle.TitleHeight + nameHeight + labelHeight, windowLeft, WindowStyle.TextHeight), selectedSkill.GetUsageInfo(), LabelStyle);

        // Display skill description
        GUI.Box(new Rect(0, yOffset, windowLeft, Screen.height), selectedSkill.description, ConvStyle);
        // Details appear only on tablets. Their top is the description's wrapped height at
        // windowLeft width plus one padding, so the two boxes do not overlap.
        if (selectedSkill.details != null && WindowStyle.IsTablet())
        {
            float height = ConvStyle.CalcHeight(new GUIContent(selectedSkill.description), windowLeft);
            float detailsTop = yOffset + height + WindowStyle.Padding;
            GUI.Box(new Rect(0, detailsTop, windowLeft, Screen.height), selectedSkill.details, ConvStyle);
        }

        // Check if skill points available to learn skill
        if (Player.Character.GetSkillPoints() > 0)
        {
            // Draw "Add" skill button (bottom left)
            int top = WindowStyle.PixelsFromBottom(2 * WindowStyle.ButtonHeight + WindowStyle.Padding);
            // The && short-circuits, so the Add button is drawn only when CanLearn is true.
            if (selectedSkill.CanLearn(Player.Character) && GUI.Button(WindowStyle.LeftButtonGrid(0, 3, 0, windowLeft, top, WindowStyle.ButtonHeight), "Add", ButtonStyle))
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                selectedSkill.Learn(Player.Character);

                // Check if skill is active and needs to be assigned to action bar
                if (selectedSkill.IsActive())
                {
                    bool alreadyAssignedToActionBar = false;

                    if (selectedSkill is SkillSpell)
                    {
                        SpellType spellType = (selectedSkill as SkillSpell).spellType;
                        alreadyAssignedToActionBar = Player.HUD.ActionBar.Contains(spellType);

                        if (!alreadyAssignedToActionBar)
                        {
                            Player.HUD.ActionBar.Add(spellType);
                        }
                    }
                    else if (selectedSkill is SkillAttack)
                    {
                        AttackType attackType = (selectedSkill as SkillAttack).attackType;
                        alreadyAssignedToActionBar = Player.HUD.ActionBar.Contains(attackType);

                        if (!alreadyAssignedToActionBar)
                        {
                            Player.HUD.ActionBar.Add(attackType);
                        }
                    }
                    else if (selectedSkill is SkillBasic)
                    {
                        SkillType skillType = (selectedSkill as SkillBasic).skillType;
                        alreadyAssignedToActionBar = Player.HUD.ActionBar.Contains(skillType);

                        if (!alreadyAssignedToActionBar)
                        {
                            Player.HUD.ActionBar.Add(skillType);
                        }
                    }
                }
            }

            // Draw skill points label (bottom right)
            string label = "Points: " + Player.Character.GetSkillPoints();
            // Drawn as a button only for its styling; the return value is ignored, so tapping it
            // does nothing.
            GUI.Button(WindowStyle.LeftButtonGrid(2, 3, 0, windowLeft, top, WindowStyle.ButtonHeight), label, PointStyle);
        }

        // Draw remove skill button (bottom middle)
        if (AllowDecreases && selectedSkill.CanUnlearn(Player.Character))
        {
            int top = WindowStyle.PixelsFromBottom(2 * WindowStyle.ButtonHeight + WindowStyle.Padding);
            if (GUI.Button(WindowStyle.LeftButtonGrid(1, 3, 0, windowLeft, top, WindowStyle.ButtonHeight), "Remove", ButtonStyle))
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                selectedSkill.Unlearn(Player.Character);
            }
        }

        // Draw slot button for learned active skills (bottom middle)
        if (!AllowDecreases && selectedSkill.HasLearned(Player.Character) && selectedSkill.IsActive())            
        {
            int top = WindowStyle.PixelsFromBottom(2 * WindowStyle.ButtonHeight + WindowStyle.Padding);
            if (GUI.Button(WindowStyle.LeftButtonGrid(1, 3, 0, windowLeft, top, WindowStyle.ButtonHeight), "Slot", ButtonStyle))
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                skillWindowState = 1;
            }
        }
    }

    /// <summary>
    /// Draws the six lines of the active category inside a scroll view whose content is rowWidth by
    /// listHeight. When the list is taller than the view, empty header and footer rows pad both
    /// ends and listStart shifts every line down by one button row.
    /// </summary>
    private void DrawSkillList()
    {
        // Get GUIStyles
        GUIStyle HeaderStyle = GUI.skin.GetStyle("Char_NameText");

        // Paint scroll knob
        PaintScrollKnob(scrollListLeft + rowWidth, listTop, windowHeight, listHeight);

        // Draw scroll rect to limit view of the skill list
        scrollPosition = GUI.BeginScrollView(new Rect(scrollListLeft, listTop, rowWidth, windowHeight), scrollPosition, new Rect(0, 0, rowWidth, listHeight));

        // Draw fixed header (if scrolling enabled)
        if (listHeight > windowHeight)
        {
            GUI.Label(new Rect(0, 0, rowWidth, rowHeight), string.Empty, HeaderStyle);
        }

        // Determine list start offset
        listStart = listHeight > windowHeight ? WindowStyle.ButtonHeight + WindowStyle.Padding : WindowStyle.Padding;

        // Add skill lines for each type filter
        if (skillTypeFilter == SkillClassificationType.Weapon)
        {
            DrawSkillLine(0, SkillType.Knife, wpnKnife1Icon, wpnKnife2Icon, wpnKnife3Icon);
            DrawSkillLine(1, SkillType.Sword, wpnSword1Icon, wpnSword2Icon, wpnSword3Icon);
            DrawSkillLine(2, SkillType.Club, wpnBlunt1Icon, wpnBlunt2Icon, wpnBlunt3Icon);
            DrawSkillLine(3, SkillType.Axe, wpnAxe1Icon, wpnAxe2Icon, wpnAxe3Icon);
            DrawSkillLine(4, SkillType.Bow, wpnBow1Icon, wpnBow2Icon, wpnBow3Icon);
            DrawSkillLine(5, SkillType.Shield, wpnShield1Icon, wpnShield2Icon, wpnShield3Icon);
        }
        else if (skillTypeFilter == SkillClassificationType.Attack)
        {
            DrawAttackLine(0, AttackType.Cripple, atkCripple1Icon, atkCripple2Icon, atkCripple3Icon);
            DrawAttackLine(1, AttackType.Flurry, atkFlurry1Icon, atkFlurry2Icon, atkFlurry3Icon);
            DrawAttackLine(2, AttackType.Knockback, atkKnockback1Icon, atkKnockback2Icon, atkKnockback3Icon);
            DrawAttackLine(3, AttackType.MightyBlow, atkMightyBlow1Icon, atkMightyBlow2Icon, atkMightyBlow3Icon);
            DrawAttackLine(4, AttackType.PreciseStrike, atkPreciseStrike1Icon, atkPreciseStrike2Icon, atkPreciseStrike3Icon);
            DrawAttackLine(5, AttackType.Rage, atkRage1Icon, atkRage2Icon, atkRage3Icon);
        }
        else if (skillTypeFilter == SkillClassificationType.Spell)
        {
            DrawSpellLine(0, SpellType.Fire, splFire1Icon, splFire2Icon, splFire3Icon);
            DrawSpellLine(1, SpellType.Ice, splIce1Icon, splIce2Icon, splIce3Icon);
            DrawSpellLine(2, SpellType.Earth, splEarth1Icon, splEarth2Icon, splEarth3Icon);
            DrawSpellLine(3, SpellType.Curse, splCurse1Icon, splCurse2Icon, splCurse3Icon);
            DrawSpellLine(4, SpellType.Shield, splShield1Icon, splShield2Icon, splShield3Icon);
            DrawSpellLine(5, SpellType.Heal, splHeal1Icon, splHeal2Icon, splHeal3Icon);
        }
        else if (skillTypeFilter == SkillClassificationType.Rogue)
        {
            DrawSkillLine(0, SkillType.Stealth, sklStealth1Icon, sklStealth2Icon, sklStealth3Icon);
            DrawSkillLine(1, SkillType.Evasion, sklEvasion1Icon, sklEvasion2Icon, sklEvasion3Icon);
            DrawSkillLine(2, SkillType.Unlock, sklUnlock1Icon, sklUnlock2Icon, sklUnlock3Icon);
            DrawSkillLine(3, SkillType.Untrap, sklUntrap1Icon, sklUntrap2Icon, sklUntrap3Icon);
            DrawSkillLine(4, SkillType.Stealing, sklStealing1Icon, sklStealing2Icon, sklStealing3Icon);
            DrawSkillLine(5, SkillType.Trap, sklTrap1Icon, sklTrap2Icon, sklTrap3Icon);
        }
        else if (skillTypeFilter == SkillClassificationType.General)
        {
            DrawSkillLine(0, SkillType.Intimidate, sklIntimidate1Icon, sklIntimidate2Icon, sklIntimidate3Icon);
            DrawSkillLine(1, SkillType.Persuade, sklPersuade1Icon, sklPersuade2Icon, sklPersuade3Icon);
            DrawSkillLine(2, SkillType.Barter, sklBarter1Icon, sklBarter2Icon, sklBarter3Icon);
            DrawSkillLine(3, SkillType.Lucky, sklLucky1Icon, sklLucky2Icon, sklLucky3Icon);
            DrawSkillLine(4, SkillType.Toughness, sklToughness1Icon, sklToughness2Icon, sklToughness3Icon);
            DrawSkillLine(5, SkillType.Gifted, sklGifted1Icon, sklGifted2Icon, sklGifted3Icon);
        }

        // Draw fixed footer (if scrolling enabled)
        if (listHeight > windowHeight)
        {
            // Row index equals the line count, so the footer sits directly after the last skill
            // line.
            GUI.Label(WindowStyle.ButtonColumn(GetFilteredSkillsCount(skillTypeFilter), 0, listStart, rowWidth, rowHeight), string.Empty, HeaderStyle);
        }

        // Close scroll rect
        GUI.EndScrollView();
    }

    /// <summary>
    /// Any filter matching none of the first four checks, including General, falls through to
    /// generalSkills.
    /// </summary>
    private int GetFilteredSkillsCount(SkillClassificationType filter)
    {
        if (filter == SkillClassificationType.Weapon) { return weaponSkills; }
        if (filter == SkillClassificationType.Attack) { return attackSkills; }
        if (filter == SkillClassificationType.Spell) { return magicSkills; }
        if (filter == SkillClassificationType.Rogue) { return rogueSkills; }
        else { return generalSkills; }
    }

    /// <summary>
    /// Returns level 1 of the first listed line in each category. Unmatched filters fall through to
    /// Intimidate.
    /// </summary>
    private Skill GetDefaultSkill(SkillClassificationType filter)
    {
        if (filter == SkillClassificationType.Weapon) { return SkillEngine.GetSkill(SkillType.Knife, 1); }
        if (filter == SkillClassificationType.Attack) { return SkillEngine.GetSkill(AttackType.Cripple, 1); }
        if (filter == SkillClassificationType.Spell) { return SkillEngine.GetSkill(SpellType.Fire, 1); }
        if (filter == SkillClassificationType.Rogue) { return SkillEngine.GetSkill(SkillType.Stealth, 1); }
        else { return SkillEngine.GetSkill(SkillType.Intimidate, 1); }
    }

    /// <summary>
    /// Looks up levels 1 to 3 of one skill type and hands them to the shared row drawer.
    /// DrawSpellLine and DrawAttackLine do the same through the engine's overloads for their enum
    /// types.
    /// </summary>
    private void DrawSkillLine(int column, SkillType skillType, Texture icon1, Texture icon2, Texture icon3)
    {
        Skill skill1 = SkillEngine.GetSkill(skillType, 1);
        Skill skill2 = SkillEngine.GetSkill(skillType, 2);
        Skill skill3 = SkillEngine.GetSkill(skillType, 3);
        DrawSkillLineButtons(column, skill1, icon1, skill2, icon2, skill3, icon3);
    }

    private void DrawSpellLine(int column, SpellType spellType, Texture icon1, Texture icon2, Texture icon3)
    {
        Skill skill1 = SkillEngine.GetSkill(spellType, 1);
        Skill skill2 = SkillEngine.GetSkill(spellType, 2);
        Skill skill3 = SkillEngine.GetSkill(spellType, 3);
        DrawSkillLineButtons(column, skill1, icon1, skill2, icon2, skill3, icon3);
    }

    private void DrawAttackLine(int column, AttackType attackType, Texture icon1, Texture icon2, Texture icon3)
    {
        Skill skill1 = SkillEngine.GetSkill(attackType, 1);
        Skill skill2 = SkillEngine.GetSkill(attackType, 2);
        Skill skill3 = SkillEngine.GetSkill(attackType, 3);
        DrawSkillLineButtons(column, skill1, icon1, skill2, icon2, skill3, icon3);
    }

    /// <summary>
    /// column is used as the row index. Selection uses the stored touch location instead of
    /// GUI.Button: a hit counts only when no flick is in progress, so scrolling does not select.
    /// ResetTouchLocation then consumes the touch so a later icon or pass cannot match it again. A
    /// null icon skips that level together with its arrow.
    /// </summary>
    private void DrawSkillLineButtons(int column, Skill skill1, Texture icon1, Skill skill2, Texture icon2, Skill skill3, Texture icon3)
    {
        int row = listHeight > windowHeight ? 1 : 0;
        // rowTop is the row's vertical position used for touch hit testing, with one extra row
        // when the header is shown. For example, with scrolling on, row 2, rowHeight 60 and
        // Padding 10: (1 + 2) * 70 - 10 = 200.
        int rowTop = (row + column) * (rowHeight + WindowStyle.Padding) - WindowStyle.Padding;
        int left = WindowStyle.Padding;

        // Draw skill level 1 icon
        if (icon1 != null)
        {
            DrawIcon(WindowStyle.ButtonColumn(column, left, listStart, iconWidth, rowHeight), skill1, icon1);
            if (IsTouchInWindow(GetTouchLocation(), left, rowTop, iconWidth, rowHeight) && !IsFlickInProgress())
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                selectedSkill = skill1;
                ResetTouchLocation();
            }
            // Horizontal positions advance as icon, arrow, icon, arrow, icon. With Padding 10,
            // iconWidth 60 and arrowWidth 20, the icons land at x = 10, 110 and 210, and the
            // arrows at 80 and 180.
            left += iconWidth + WindowStyle.Padding;
        }

        // Draw skill level 2 icon
        if (icon2 != null)
        {
            GUI.DrawTexture(WindowStyle.ButtonColumn(column, left, listStart, arrowWidth, rowHeight), arrowIcon);
            left += arrowWidth + WindowStyle.Padding;
            DrawIcon(WindowStyle.ButtonColumn(column, left, listStart, iconWidth, rowHeight), skill2, icon2);
            if (IsTouchInWindow(GetTouchLocation(), left, rowTop, iconWidth, rowHeight) && !IsFlickInProgress())
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                selectedSkill = skill2;
                ResetTouchLocation();
            }
            left += iconWidth + WindowStyle.Padding;
        }

        // Draw skill level 3 icon
        if (icon3 != null)
        {
            GUI.DrawTexture(WindowStyle.ButtonColumn(column, left, listStart, arrowWidth, rowHeight), arrowIcon);
            left += arrowWidth + WindowStyle.Padding;
            DrawIcon(WindowStyle.ButtonColumn(column, left, listStart, iconWidth, rowHeight), skill3, icon3);
            if (IsTouchInWindow(GetTouchLocation(), left, rowTop, iconWidth, rowHeight) && !IsFlickInProgress())
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                selectedSkill = skill3;
                ResetTouchLocation();
            }
            left += iconWidth + WindowStyle.Padding;
        }
    }

    /// <summary>
    /// Draws, in order: a frame for the selected skill, the icon, and a status overlay. With points
    /// available, a learnable skill gets green and an unlearned but unlearnable one gets red.
    /// Without points, any unlearned skill gets gray. Learned skills get no overlay.
    /// </summary>
    private void DrawIcon(Rect rect, Skill skill, Texture icon)
    {
        // Draw frame around selected skill
        if (selectedSkill == skill)
        {
            // GUI.color is forced to white so the frame is drawn untinted, then restored so later
            // draws keep the caller's tint.
            Color savedColor = GUI.color;
            GUI.color = Color.white;
            int offset = WindowStyle.Padding;
            // The frame extends one padding beyond each edge of the icon, and the icon drawn next
            // covers its centre.
            Rect frameRect = new Rect(rect.x - offset, rect.y - offset, rect.width + 2 * offset, rect.height + 2 * offset);
            GUI.DrawTexture(frameRect, frameIcon);
            GUI.color = savedColor;
        }

        // Draw icon
        GUI.DrawTexture(rect, icon);

        // Draw overlay over icon to indicate skill status
        if (Player.Character.GetSkillPoints() > 0)
        {
            if (skill.CanLearn(Player.Character))
            {
                // Can learn 
                GUI.DrawTexture(rect, overlayGreenIcon);
            }
            else if (!skill.HasLearned(Player.Character))
            {
                // Cannot learn
                GUI.DrawTexture(rect, overlayRedIcon);
            }
        }
        else if (!skill.HasLearned(Player.Character))
        {
            // Has not learned - no skill points
            GUI.DrawTexture(rect, overlayGrayIcon);
        }
    }

    /// <summary>
    /// The Spell filter is titled "Magic". An unmatched filter gives an empty title.
    /// </summary>
    private string GetSkillName(SkillClassificationType filter)
    {
        if (filter == SkillClassificationType.Attack) { return "Attack"; }
        if (filter == SkillClassificationType.General) { return "General"; }
        if (filter == SkillClassificationType.Rogue) { return "Rogue"; }
        if (filter == SkillClassificationType.Spell) { return "Magic"; }
        if (filter == SkillClassificationType.Weapon) { return "Weapon"; }
        return string.Empty;
    }

    /// <summary>
    /// Checks the mode flag and a null selection before calling CanUnlearn, so that call is never
    /// made on a null skill.
    /// </summary>
    private bool IsDecreaseAllowed()
    {
        if (!AllowDecreases) { return false; }
        if (selectedSkill == null) { return false; }
        return selectedSkill.CanUnlearn(Player.Character);
    }
}
