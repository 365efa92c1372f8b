/*
 * Shows the player's character record in one of two modes, chosen by whether selectedAbilityName
 * is null. In list mode, a flick-scrollable left column shows the portrait, name, level, an XP
 * bar, vital stats, ratings and five summary dictionaries. In detail mode, it shows the selected
 * ability's name, summary and description with Increase, Decrease or Close buttons. The six
 * ability buttons on the right are drawn in both modes, and clicking one calls DisplayAbility,
 * which loads TalkTable text and so switches to detail mode. Show fills the dictionaries that the
 * list reads, and Close sets them back to null. Init fixes the layout from the screen size, while
 * OnGUI re-measures listHeight every frame and feeds it to the scroll limits that Update's flick
 * handling uses.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterWindow : Window
{
	/// <summary>
	/// The frame texture is drawn across the whole bar width, and the point texture is stretched to
	/// the fraction of the current level's XP earned.
	/// </summary>
	public Texture xpBarFrameIcon;
	public Texture xpBarPointIcon;

	/// <summary>
	/// The head icon sizes are set in Show rather than Init, so they are zero until Show has run.
	/// </summary>
	private int headIconWidth;
	private int headIconHeight;
	private int pipTextLeft;
	private int rowHeight;
	private int statButtonWidth;
	private int statLabelWidth;
	private int statLeft;
	private int windowLeft;
	private int textLeftMargin;
	private int statModLeft;
	private int statModWidth;
	private int listWindowLeft;
	private int listWindowTop;
	private int listWindowHeight;
	private int listWindowWidth;
	private int listRowHeight;
	private int listRowWidth;
	private int listHeight;
	/// <summary>
	/// The selected ability drives the detail view and the highlighted button; it is only
	/// meaningful while selectedAbilityName is non-null.
	/// </summary>
	private AbilityType selectedAbility;
	/// <summary>
	/// A null value here means list mode, and any non-null value means detail mode; Update, OnGUI
	/// and the Close button all test it.
	/// </summary>
	private string selectedAbilityName;
	private string selectedAbilitySummary;
	private string selectedAbilityDescription;
	/// <summary>
	/// Each dictionary maps a display label to an integer; the list shows the keys and, apart from
	/// infoStatus, colours each value by its sign.
	/// </summary>
	private Dictionary<string, int> infoStatus;
	private Dictionary<string, int> infoReductions;
	private Dictionary<string, int> infoSkillAdjusts;
	private Dictionary<string, int> infoAbilityAdjusts;
	private Dictionary<string, int> infoOtherAdjusts;

	/// <summary>
	/// When true, detail mode shows Decrease in the middle button slot instead of Close; Show
	/// resets it to false.
	/// </summary>
	private bool allowDecreases;

    public bool AllowDecreases
    {
        get { return allowDecreases; }
        set { allowDecreases = value; }
    }
	
	protected override void Init ()
	{
		// The list column and the ability buttons split the screen at this x position, with the
		// list on the left.
		windowLeft = WindowStyle.PixelsWide(0.5f);
		// Vertical space left after four paddings, one text line and one button is shared by the
		// six ability rows; e.g. height 800, padding 10, text 40, button 60 gives (800-40-40-60)/6
		// = 110.
		rowHeight = ((Screen.height - 4*WindowStyle.Padding) - WindowStyle.TextHeight - WindowStyle.ButtonHeight)/6;
		pipTextLeft = WindowStyle.PixelsWide(0.3f);
		textLeftMargin = WindowStyle.Padding;

		// The stat value boxes are square, as wide as a row is tall.
		statButtonWidth = rowHeight;
		statLabelWidth = WindowStyle.PixelsWide(0.33f);
		statLeft = WindowStyle.PixelsWide(0.85f);
		statModLeft = WindowStyle.PixelsWide(0.95f);
		statModWidth = WindowStyle.ButtonHeight;

		listRowHeight = WindowStyle.TextHeight - 2*WindowStyle.Padding;
		// The knob width is subtracted so that the scroll knob, painted at
		// listWindowLeft+listRowWidth, fits inside the left half.
		listRowWidth = windowLeft - WindowStyle.ScrollKnobWidth;
		{
			listWindowLeft = 0;
			// This top matches the y used for the ability button column in OnGUI, so both columns
			// start level.
			listWindowTop = WindowStyle.TextHeight + 3*WindowStyle.Padding;
			listWindowHeight = Screen.height - listWindowTop - WindowStyle.ButtonHeight;
			listWindowWidth = windowLeft;
			// This is only a starting estimate; OnGUI replaces listHeight with the measured
			// content height on every list-mode frame.
			listHeight = CalculateListHeight(listRowHeight, listWindowHeight, 25);
		}
	}
	
	/// <summary>
	/// Selecting Strength fills the name, summary and description fields, so after Reset the window
	/// is in detail mode.
	/// </summary>
	public override void Reset()
	{
		DisplayAbility( AbilityType.Strength );
	}

	public void Show ()
	{
		// Scroll state is cleared before the limits are set so that a reopened window starts at
		// the top with no leftover flick motion.
		ResetScrollVelocity();
		ResetTouchLocation();
		SetScrollLimits(listHeight, listRowHeight, listWindowHeight);
		scrollPosition.y = scrollMinimum; // Reset
		// Clearing all three text fields puts the window into list mode.
		selectedAbilityDescription = null;
		selectedAbilityName = null;
		selectedAbilitySummary = null;

		// The summaries are fetched only here, so the list shows the state as of the last Show
		// until Show is called again.
		infoStatus = Player.Character.GetSummaryStatus();
		infoReductions = Player.Character.GetSummaryResistance();
		infoSkillAdjusts = Player.Character.GetSummarySkill();
		infoAbilityAdjusts = Player.Character.GetSummaryAbility();
		infoOtherAdjusts = Player.Character.GetSummaryRating();

		headIconWidth = WindowStyle.GetIconSize(64);
		headIconHeight = WindowStyle.GetIconSize(64);

		// A non-modal window paints the navigation bar and leaves detail mode once the last
		// ability point is spent.
		Modal = false;
        AllowDecreases = false;
		Open();
	}

	protected override void Close ()
	{
		// The base close runs first, and only then are the summary snapshots dropped.
		base.Close();
		infoStatus = null;
		infoSkillAdjusts = null;
		infoReductions = null;
		infoAbilityAdjusts = null;
		infoOtherAdjusts = null;
	}

	private void Update ()
	{
		// Flick scrolling only applies to the list; in detail mode touches are left to the
		// buttons.
		if (selectedAbilityName == null)
		{
			ProcessFlickEvents(listWindowLeft, listWindowTop, listWindowWidth, listWindowHeight, scrollMaximum, scrollMinimum, listRowHeight);
		}
	}

	public void Paint ()
	{
		// Paint draws the window as modal, which hides the navigation bar and keeps detail mode
		// open after points run out; Modal stays true until Show resets it.
		Modal = true;
		OnGUI();
	}

	protected override void OnGUI ()
	{
		base.OnGUI();

		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle buttonAbilityStyle = GUI.skin.GetStyle("Char_AbilityButton");
		GUIStyle buttonAbilityActiveStyle = GUI.skin.GetStyle("Char_AbilityButtonHilite");
		GUIStyle buttonPointStyle = GUI.skin.GetStyle("Char_PointBox");
		GUIStyle labelStyle = GUI.skin.GetStyle("Dflt_label");
		GUIStyle labelNameStyle = GUI.skin.GetStyle("Char_NameText");
		GUIStyle conversationStyle = GUI.skin.GetStyle("Conv_box");
		GUIStyle labelItalicsStyle = GUI.skin.GetStyle("Dflt_LabelItalics");

		PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
		PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), WindowBackground);

		PaintTitleCenter(WindowStyle.CenterText(0), "Character Record");

		int textTop = WindowStyle.TextHeight;
		// The title line plus two paddings gives the top of the detail-mode text; list mode resets
		// this to 0 below.
		textTop += 2*WindowStyle.Padding;

		if (selectedAbilityName == null)
		{

			PaintScrollKnob(listWindowLeft+listRowWidth, listWindowTop, listWindowHeight, listHeight);
			// Inside the scroll view, coordinates are relative to the content rectangle, so layout
			// restarts at 0.
			textTop = 0;

			scrollPosition = GUI.BeginScrollView(new Rect(listWindowLeft, listWindowTop, listRowWidth, listWindowHeight), scrollPosition, new Rect(0, 0, listRowWidth, listHeight)); 
			
			// When the content overflows the view, an empty row pads the top; the test uses the
			// height measured on the previous frame.
			if (listHeight > listWindowHeight)
			{
				GUI.Label(new Rect(WindowStyle.Padding, 0, listRowWidth, listRowHeight), string.Empty, labelStyle);
				textTop += listRowHeight;
			}


			GUI.DrawTexture(new Rect(textLeftMargin, textTop, headIconWidth, headIconHeight),Player.Character.GetPortrait());

			int textLabel = headIconWidth + 2*WindowStyle.Padding;
			GUI.Label(WindowStyle.LeftText(textLabel, windowLeft, textTop), Player.Character.DisplayName, labelNameStyle );

			textTop += listRowHeight;
			GUI.Label(WindowStyle.LeftText(textLabel, windowLeft, textTop), "Level: " + Player.Character.level, labelNameStyle);
			textTop += listRowHeight;

			// The bar spans from the text column to the list's right edge, and the fill is inset
			// by one padding on each side.
			int barWidth = listRowWidth - textLabel - WindowStyle.Padding;
            int xpHeight = WindowStyle.GetIconSize(12);
			int xpWidth = barWidth - (2*WindowStyle.Padding);
			textTop += xpHeight;

			// Below the level cap, the fill is the fraction of the way from this level's XP to the
			// next; e.g. 1000 and 2000 with 1500 XP gives 0.5, so 100 of a 200-pixel bar. At the
			// cap only the empty frame is drawn.
			if (Player.Character.GetLevel() < Rules.GetLevelCap())
			{
				int nextLevelXP = Rules.GetExperienceForLevel((Player.Character.GetLevel()+1));
				int currLevelXP = Rules.GetExperienceForLevel(Player.Character.GetLevel());

				float currLevelDiff = Player.Character.GetXP() - currLevelXP;
				float nextLevelDiff = nextLevelXP - currLevelXP;
				float portion = (currLevelDiff/nextLevelDiff);

				float XPfill = xpWidth * portion;

				GUI.DrawTexture(new Rect(textLabel + WindowStyle.Padding, textTop, XPfill, xpHeight), xpBarPointIcon);
			}
			// The frame is drawn after the fill, so it appears over the fill.
			GUI.DrawTexture(new Rect(textLabel, textTop, barWidth, xpHeight), xpBarFrameIcon);

			// Line Head Portrait

			textTop = listRowHeight + headIconHeight + WindowStyle.Padding;

			// Each section ends with a padding, a separator line and another padding; the same
			// pattern repeats below.
			textTop += WindowStyle.Padding;
			DrawLine (WindowStyle.Padding, textTop, listRowWidth);
			textTop += WindowStyle.Padding;

			GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "Health Points:", labelStyle);
			// labelStyle is a shared skin style, so its colour is saved here and restored after
			// each tinted value; otherwise later labels, and other windows using the style, would
			// keep the tint.
			Color basicColour = labelStyle.normal.textColor;

			// The maximum is compared with the rules' base maximum: above it shows green, as a
			// bonus, and below it shows red, as a penalty. An equal value keeps the normal colour.
			int HPdiff = Player.Character.GetMaxHealthPoints() - Rules.GetMaximumHealthPoints(Player.Character);

			if (HPdiff >0) 
			{
				labelStyle.normal.textColor = Color.green;
			}
			if (HPdiff<0)
			{
				labelStyle.normal.textColor = Color.red;
			}

			GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Player.Character.GetHealthPoints() + "/" + Player.Character.GetMaxHealthPoints(), labelStyle);

			labelStyle.normal.textColor = basicColour;

			textTop += listRowHeight;
			GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "Mana Points:", labelStyle);

			int MPdiff = Player.Character.GetMaxManaPoints() - Rules.GetMaximumManaPoints(Player.Character);
			
			if (MPdiff >0) 
			{
				labelStyle.normal.textColor = Color.green;
			}
			if (MPdiff<0)
			{
				labelStyle.normal.textColor = Color.red;
			}

			GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Player.Character.GetManaPoints() + "/" + Player.Character.GetMaxManaPoints(), labelStyle);

			labelStyle.normal.textColor = basicColour;

			textTop += listRowHeight;
			GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "Experience Points:", labelStyle);
			GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Player.Character.GetXP().ToString(), labelStyle);

			textTop += listRowHeight;
			string strLeftToLevel = GetExperiencePointString();
			GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "XP to Level Up: ", labelStyle);
			GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), strLeftToLevel, labelStyle);	

			textTop += listRowHeight;

			textTop += WindowStyle.Padding;
			DrawLine (WindowStyle.Padding, textTop, listRowWidth);
			textTop += WindowStyle.Padding;

			GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "Armor Rating:", labelStyle);
			GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Player.Character.GetArmourRating().ToString(), labelStyle);

			textTop += listRowHeight;
			GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "Evade Rating:", labelStyle);

			// The character's dodge rating is compared with the rules' base value, both queried
			// with null.
			int dodgeDiff = Player.Character.GetDodgeRating(null) - Rules.GetDodgeRating(null, Player.Character);

			if (dodgeDiff >0) 
			{
				labelStyle.normal.textColor = Color.green;
			}
			// Red is checked after green, so a negative rating shows red even when it is above the
			// base value.
			if (dodgeDiff<0 ||Player.Character.GetDodgeRating(null)<0)
			{
				labelStyle.normal.textColor = Color.red;
			}

			GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Player.Character.GetDodgeRating(null).ToString()+"%", labelStyle);

			labelStyle.normal.textColor = basicColour;

			textTop += listRowHeight;
			GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "Block Rating:", labelStyle);
			GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Rules.GetParryDamageReduction(Player.Character).ToString(), labelStyle);

			textTop += listRowHeight;

			textTop += WindowStyle.Padding;
			DrawLine (WindowStyle.Padding, textTop, listRowWidth);
			textTop += WindowStyle.Padding;

			GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "Current Damage:", labelStyle);
			GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), GetWeaponDamage(), labelStyle);

			textTop += listRowHeight;
			GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "Critical Chance:", labelStyle);
			GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Player.Character.GetCriticalRating()+"%", labelStyle);

			textTop += listRowHeight;

			textTop += WindowStyle.Padding;
			DrawLine (WindowStyle.Padding, textTop, listRowWidth);
			textTop += WindowStyle.Padding;

			// Need this line for the next message to correctly show color
			Color originalColor = GUI.color;

			GUI.Label(new Rect(textLeftMargin, textTop, listRowWidth, WindowStyle.TextHeight), "Status Conditions:", labelItalicsStyle);
			textTop += listRowHeight;

			// Status conditions are shown by key only, always tinted red; their integer values are
			// not displayed.
			if (infoStatus.Count>0)
			{
				foreach (string key in infoStatus.Keys)
				{
					// "*" & red for negative
					GUI.color = Color.red;
					GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "* "+key , labelStyle);
					GUI.color = originalColor;

					textTop += listRowHeight;
				}
			} else
			{
				GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "* None", labelStyle);
				textTop += listRowHeight;
			}

			// Restore initial color
			GUI.color = originalColor;

			textTop += WindowStyle.Padding;
			DrawLine (WindowStyle.Padding, textTop, listRowWidth);
			textTop += WindowStyle.Padding;

			GUI.Label(new Rect(textLeftMargin, textTop, listRowWidth, WindowStyle.TextHeight), "Damage Resistances:", labelItalicsStyle);
			textTop += listRowHeight;

			// Tinting here uses GUI.color rather than the style's colour, and zero values keep the
			// original colour, which is restored after each row.
			if (infoReductions.Count!=0)
            {
                foreach (string key in infoReductions.Keys)
                {
                    // Name
                    GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), key, labelStyle);

                    // Value
                    // Color code the table according to value, red for negative, green for postive)
                    if (infoReductions[key] < 0)
                    	GUI.color = Color.red;
                    if (infoReductions[key] > 0)
                    	GUI.color = Color.green;
                    
                    GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Rules.GetDisplayValue(infoReductions[key]), labelStyle);
                    
                    // Restore initial color
					GUI.color = originalColor;

                    textTop += listRowHeight;
                }
            } else
			{
				GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "* None", labelStyle);
				textTop += listRowHeight;
			}

			textTop += WindowStyle.Padding;
			DrawLine (WindowStyle.Padding, textTop, listRowWidth);
			textTop += WindowStyle.Padding;

			GUI.Label(new Rect(textLeftMargin, textTop, listRowWidth, WindowStyle.TextHeight), "Ability Adjustments:", labelItalicsStyle);
			textTop += listRowHeight;

			// The ability adjustments use the same label, tint and restore pattern as the
			// resistances.
			if (infoAbilityAdjusts.Count>0)
			{
				foreach (string key in infoAbilityAdjusts.Keys)
				{
					GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), key, labelStyle);

					// Color code the table according to value, red for negative, green for postive)
					if (infoAbilityAdjusts[key] < 0)
						GUI.color = Color.red;
					if (infoAbilityAdjusts[key] > 0)
						GUI.color = Color.green;

					GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Rules.GetDisplayValue(infoAbilityAdjusts[key]), labelStyle);
					
					// Restore initial color
					GUI.color = originalColor;

					textTop += listRowHeight;
				}			
			} else
			{
				GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "* None", labelStyle);
				textTop += listRowHeight;
			}

			textTop += WindowStyle.Padding;
			DrawLine (WindowStyle.Padding, textTop, listRowWidth);
			textTop += WindowStyle.Padding;

			GUI.Label(new Rect(textLeftMargin, textTop, listRowWidth, WindowStyle.TextHeight), "Skill and Spell Adjustments:", labelItalicsStyle);
			textTop += listRowHeight;

			// The skill and spell adjustments follow the same pattern; Rules.GetDisplayValue
			// formats each number.
			if (infoSkillAdjusts.Count>0)
			{
				foreach (string key in infoSkillAdjusts.Keys)
				{
					GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), key, labelStyle);
					
					// Color code the table according to value, red for negative, green for postive)
					if (infoSkillAdjusts[key] < 0)
						GUI.color = Color.red;
					if (infoSkillAdjusts[key] > 0)
						GUI.color = Color.green;
					
					GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Rules.GetDisplayValue(infoSkillAdjusts[key]), labelStyle);
		             
		            // Restore initial color
					GUI.color = originalColor;

					textTop += listRowHeight;
				}
			} else
			{
				GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "* None", labelStyle);
				textTop += listRowHeight;
			}

			textTop += WindowStyle.Padding;
			DrawLine (WindowStyle.Padding, textTop, listRowWidth);
			textTop += WindowStyle.Padding;

			GUI.Label(new Rect(textLeftMargin, textTop, listRowWidth, WindowStyle.TextHeight), "Rating Adjustments:", labelItalicsStyle);
			textTop += listRowHeight;

			// The rating adjustments follow the same pattern and are the last section in the
			// scroll content.
			if (infoOtherAdjusts.Count>0)
            {
                foreach (string key in infoOtherAdjusts.Keys)
                {
                    GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), key, labelStyle);
                    
                    // Color code the table according to value, red for negative, green for postive)
                    if (infoOtherAdjusts[key] < 0)
                        GUI.color = Color.red;
                    if (infoOtherAdjusts[key] > 0)
                        GUI.color = Color.green;
                    
                    GUI.Label(WindowStyle.LeftText(pipTextLeft, windowLeft, textTop), Rules.GetDisplayValue(infoOtherAdjusts[key]), labelStyle);
                    
                 	
					// Restore initial color
					GUI.color = originalColor;

					textTop += listRowHeight;
                }
            } else
			{
				GUI.Label(WindowStyle.LeftText(textLeftMargin, windowLeft, textTop), "* None", labelStyle);
				textTop += listRowHeight;
			}

			// A matching empty row pads the bottom when the content overflows, so the last entry
			// can scroll clear of the edge.
			if (listHeight > listWindowHeight)
			{
				GUI.Label(new Rect(textLeftMargin, textTop, listRowWidth, listRowHeight), string.Empty, labelStyle);
				textTop += listRowHeight;
			}

			// The final y is the real content height; storing it and resetting the limits each
			// frame keeps scrolling correct as sections grow or shrink.
			listHeight = textTop;
			SetScrollLimits(listHeight, listRowHeight, listWindowHeight);

			GUI.EndScrollView();
		}
		else
		{
			// Detail mode uses the same left-column width as the list, leaving the ability buttons
			// visible on the right.
			GUI.Label(WindowStyle.LeftText(textLeftMargin, listRowWidth, textTop), selectedAbilityName, labelNameStyle);
			textTop += (int)WindowStyle.GetTextHeight(labelNameStyle);

			GUI.Label(WindowStyle.LeftText(textLeftMargin, listRowWidth, textTop), selectedAbilitySummary, labelItalicsStyle);
			textTop += (int)WindowStyle.GetTextHeight(labelItalicsStyle);
			textTop += 2*WindowStyle.Padding;

			// The box height is the full screen height, so the box runs past the bottom edge; the
			// buttons drawn after it sit over its lower part.
			GUI.Box(new Rect(textLeftMargin, textTop, listRowWidth, Screen.height), selectedAbilityDescription, conversationStyle);

			// Increase appears only when the character has unspent points and the rules allow
			// another rank for this ability. It always takes button slot 0 of 3.
			if (Player.Character.GetAbilityPoints() > 0
				&& Rules.CanIncreaseAbilityRank(selectedAbility, Player.Character))
			{
				int buttonTop = WindowStyle.PixelsFromBottom(2*WindowStyle.ButtonHeight + WindowStyle.Padding);
				if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, 0, listRowWidth, buttonTop, WindowStyle.ButtonHeight), "Increase", buttonStyle))
				{
					PlaySound(Player.GUI.guiSoundClickButton);
					Player.Character.ActionChangeAbility(selectedAbility, 1);
					// After the last point is spent in a non-modal window, the view returns to the
					// list; a modal window stays on the ability.
					if (!Modal && Player.Character.GetAbilityPoints() <= 0)
					{
						selectedAbilityName = null;
						selectedAbilityDescription = null;
						selectedAbilitySummary = null;
					}
				}
			}
            // Decrease takes slot 1 and is offered only when the caller has enabled decreases and
            // the rules allow a lower rank.
            if (AllowDecreases
				&& Rules.CanDecreaseAbilityRank(selectedAbility, Player.Character))
            {
                int buttonTop = WindowStyle.PixelsFromBottom(2*WindowStyle.ButtonHeight + WindowStyle.Padding);
				if (GUI.Button(WindowStyle.LeftButtonGrid(1, 3, 0, listRowWidth, buttonTop, WindowStyle.ButtonHeight), "Decrease", buttonStyle))
				{
					PlaySound(Player.GUI.guiSoundClickButton);
					Player.Character.ActionChangeAbility(selectedAbility, -1);
				}
            }
			// When decreases are off, Close takes slot 1 instead, so the two never share the slot;
			// it resets scrolling and clears the name to return to list mode.
			if (!AllowDecreases)
			{
				int buttonTop = WindowStyle.PixelsFromBottom(2*WindowStyle.ButtonHeight + WindowStyle.Padding);
				if (GUI.Button(WindowStyle.LeftButtonGrid(1, 3, 0, listRowWidth, buttonTop, WindowStyle.ButtonHeight), "Close", buttonStyle))
				{
					PlaySound(Player.GUI.guiSoundClickButton);
                	ResetScrollVelocity();
                	ResetTouchLocation();
					scrollPosition.y = scrollMinimum;
					selectedAbilityName = null;
				}
			}

			// Slot 2 shows the remaining points as a button-styled label; its click result is
			// ignored.
			if (Player.Character.GetAbilityPoints() > 0)
			{
				int buttonTop = WindowStyle.PixelsFromBottom(2*WindowStyle.ButtonHeight + WindowStyle.Padding);
				string strPts = "Points: " + Player.Character.GetAbilityPoints();
				GUI.Button(WindowStyle.LeftButtonGrid(2, 3, 0, listRowWidth, buttonTop, WindowStyle.ButtonHeight), strPts, buttonPointStyle);
			}
		}

		// Despite its name, this holds a y coordinate: the top of the ability column, equal to
		// listWindowTop.
		int rect = WindowStyle.TextHeight + 3*WindowStyle.Padding;
		GUIStyle style;
		// The highlight style is used only in detail mode and only for the selected ability; the
		// same check repeats for each of the six rows.
		style = selectedAbilityName != null && selectedAbility == AbilityType.Strength ? buttonAbilityActiveStyle : buttonAbilityStyle;
		if (GUI.Button(WindowStyle.ButtonColumn(0, windowLeft, rect, statLabelWidth, rowHeight, 0), "Strength (STR)", style))
		{
			DisplayAbility(AbilityType.Strength);
			PlaySound(Player.GUI.guiSoundClickButton);
		}
		DrawAbilityValue(WindowStyle.ButtonColumn(0, statLeft, rect, statButtonWidth, rowHeight, 0), AbilityType.Strength);
		// The modifier column appears only in detail mode, because in list mode the list occupies
		// the left side.
		if (selectedAbilityName != null)
		{
			GUI.Label(WindowStyle.ButtonColumn(0, statModLeft, rect, statModWidth, rowHeight, 0), GetAbilityModifer(AbilityType.Strength), labelNameStyle);
		}

		style = selectedAbilityName != null && selectedAbility == AbilityType.Dexterity ? buttonAbilityActiveStyle : buttonAbilityStyle;
		if (GUI.Button(WindowStyle.ButtonColumn(1, windowLeft, rect, statLabelWidth, rowHeight, 0), "Dexterity (DEX)", style))
		{
			DisplayAbility(AbilityType.Dexterity);
			PlaySound(Player.GUI.guiSoundClickButton);
		}
		DrawAbilityValue(WindowStyle.ButtonColumn(1, statLeft, rect, statButtonWidth, rowHeight, 0), AbilityType.Dexterity);
		if (selectedAbilityName != null)
		{
			GUI.Label(WindowStyle.ButtonColumn(1, statModLeft, rect, statModWidth, rowHeight, 0), GetAbilityModifer(AbilityType.Dexterity), labelNameStyle);
		}

		style = selectedAbilityName != null && selectedAbility == AbilityType.Endurance ? buttonAbilityActiveStyle : buttonAbilityStyle;
		if (GUI.Button(WindowStyle.ButtonColumn(2, windowLeft, rect, statLabelWidth, rowHeight, 0), "Endurance (END)", style))
		{
			DisplayAbility(AbilityType.Endurance);
			PlaySound(Player.GUI.guiSoundClickButton);
		}
		DrawAbilityValue(WindowStyle.ButtonColumn(2, statLeft, rect, statButtonWidth, rowHeight, 0), AbilityType.Endurance);
		if (selectedAbilityName != null)
		{
			GUI.Label(WindowStyle.ButtonColumn(2, statModLeft, rect, statModWidth, rowHeight, 0), GetAbilityModifer(AbilityType.Endurance), labelNameStyle);
		}

		style = selectedAbilityName != null && selectedAbility == AbilityType.Perception ? buttonAbilityActiveStyle : buttonAbilityStyle;
		if (GUI.Button(WindowStyle.ButtonColumn(3, windowLeft, rect, statLabelWidth, rowHeight, 0), "Perception (PER)", style))
		{
			DisplayAbility(AbilityType.Perception);
			PlaySound(Player.GUI.guiSoundClickButton);
		}
		DrawAbilityValue(WindowStyle.ButtonColumn(3, statLeft, rect, statButtonWidth, rowHeight, 0), AbilityType.Perception);
		if (selectedAbilityName != null)
		{
			GUI.Label(WindowStyle.ButtonColumn(3, statModLeft, rect, statModWidth, rowHeight, 0), GetAbilityModifer(AbilityType.Perception), labelNameStyle);
		}

		style = selectedAbilityName != null && selectedAbility == AbilityType.Intelligence ? buttonAbilityActiveStyle : buttonAbilityStyle;
		if (GUI.Button(WindowStyle.ButtonColumn(4, windowLeft, rect, statLabelWidth, rowHeight, 0), "Intelligence (INT)", style))
		{
			DisplayAbility(AbilityType.Intelligence);
			PlaySound(Player.GUI.guiSoundClickButton);
		}
		DrawAbilityValue(WindowStyle.ButtonColumn(4, statLeft, rect, statButtonWidth, rowHeight, 0), AbilityType.Intelligence);
		if (selectedAbilityName != null)
		{
			GUI.Label(WindowStyle.ButtonColumn(4, statModLeft, rect, statModWidth, rowHeight, 0), GetAbilityModifer(AbilityType.Intelligence), labelNameStyle);
		}

		style = selectedAbilityName != null && selectedAbility == AbilityType.Charisma ? buttonAbilityActiveStyle : buttonAbilityStyle;
		if (GUI.Button(WindowStyle.ButtonColumn(5, windowLeft, rect, statLabelWidth, rowHeight, 0), "Charisma (CHA)", style))
		{
			DisplayAbility(AbilityType.Charisma);
			PlaySound(Player.GUI.guiSoundClickButton);
		}
		DrawAbilityValue(WindowStyle.ButtonColumn(5, statLeft, rect, statButtonWidth, rowHeight, 0), AbilityType.Charisma);
		if (selectedAbilityName != null)
		{
			GUI.Label(WindowStyle.ButtonColumn(5, statModLeft, rect, statModWidth, rowHeight, 0), GetAbilityModifer(AbilityType.Charisma), labelNameStyle);
		}

		// In list mode the unspent point count moves to the top-right corner, sized to its text
		// plus three paddings.
		if (selectedAbilityName == null && Player.Character.GetAbilityPoints() > 0)
		{
			string strPts = "Points: " + Player.Character.GetAbilityPoints();
			int width = (int)WindowStyle.GetTextWidth(labelNameStyle, strPts) + 3 * WindowStyle.Padding;
			GUI.Button(new Rect(Screen.width - width, 0, width, WindowStyle.ButtonHeight), strPts, buttonPointStyle);
		}

		// Only a non-modal window, as set by Show, shows the navigation bar; Paint's modal drawing
		// omits it.
		if (!Modal)
		{
			PaintNavigationBar(WindowType.Character);
		}
	}

	/// <summary>
	/// Draws the ability score tinted by its adjustment, green for positive and red for negative,
	/// then restores the shared Char_StatBox colour.
	/// </summary>
	private void DrawAbilityValue (Rect r, AbilityType ability)
	{
		GUIStyle statBoxStyle = GUI.skin.GetStyle("Char_StatBox");
		string strVal = Player.Character.GetAbility(ability).ToString();
		Color color = statBoxStyle.normal.textColor;
		int diff = Player.Character.GetAbilityAdjustment(ability);
		if (diff > 0)
		{
			statBoxStyle.normal.textColor = Color.green;
		}
		if (diff < 0)
		{
			statBoxStyle.normal.textColor = Color.red;
		}
		GUI.Label(r, strVal, statBoxStyle);
		statBoxStyle.normal.textColor = color;
	}

	/// <summary>
	/// Formats the rules' modifier for the current score with an explicit sign: 3 becomes "+3", -1
	/// becomes "-1", and 0 becomes " 0" with a leading space.
	/// </summary>
	private string GetAbilityModifer(AbilityType ability)
	{
		string value = null;
		int abil = Player.Character.GetAbility(ability);
		int mod = Rules.GetAbilityModifer(ability, abil);
		if (mod > 0)
		{
			value = "+" + mod;
		}
		else if (mod < 0)
		{
			value = mod.ToString();
		}
		else if (mod == 0)
		{
			value = " 0";
		}

		return value;
	}

	/// <summary>
	/// Ability ids step by three, and id, id+1 and id+2 are read as the name, summary and
	/// description. Any other ability type leaves id at 0 and reads entries 0 to 2.
	/// </summary>
	public void DisplayAbility( AbilityType type )
	{
		int id = 0;
		if (type == AbilityType.Strength)
		{
			id = 1;
		}
		if (type == AbilityType.Dexterity)
		{
			id = 4;
		}
		if (type == AbilityType.Endurance)
		{
			id = 7;
		}
		if (type == AbilityType.Perception)
		{
			id = 10;
		}
		if (type == AbilityType.Intelligence)
		{
			id = 13;
		}
		if (type == AbilityType.Charisma)
		{
			id = 16;
		}

		selectedAbility = type;
		// Setting the name to a non-null value is what switches OnGUI into detail mode.
		selectedAbilityName = TalkTable.Get(id);
		selectedAbilitySummary = TalkTable.Get(id+1);
		selectedAbilityDescription = TalkTable.Get(id+2);
	}

	/// <summary>
	/// Returns the XP still needed for the next level, or "Maximum" at the cap; e.g. needing 2000
	/// with 1500 earned gives "500".
	/// </summary>
	private string GetExperiencePointString()
	{
		string expToLevel;
		if (Player.Character.level < Rules.GetLevelCap())
		{
			expToLevel = ""+(Rules.GetExperienceForLevel(Player.Character.level+1) - Player.Character.GetXP());
		}
		else
		{
			expToLevel = "Maximum";
		}
		return expToLevel;
	}

	/// <summary>
	/// Returns the equipped weapon's damage description for this character, or "0" when no weapon
	/// is equipped.
	/// </summary>
	private string GetWeaponDamage()
	{
		return Player.Character.Weapon != null
			? Player.Character.Weapon.GetDamageDescription(Player.Character)
			: "0";
	}
}
