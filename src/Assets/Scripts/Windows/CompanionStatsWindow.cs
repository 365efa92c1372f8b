/*
 * Shows a scrolling stat sheet for one companion in the panel to the right of the second camera's
 * viewport, which is left showing the companion. Show derives all layout sizes from WindowStyle
 * and the camera's normalized viewport width, resets scrolling, opens the window and plays a
 * greeting gesture. OnGUI lays rows out top-down by advancing curTop, then stores the final curTop
 * as listHeight and refreshes the scroll limits, so the 25-row estimate from Show is replaced by
 * the real content height after the first pass. Update feeds the same geometry to flick scrolling,
 * and the Close button hands control back to the companion chooser.
 */
using UnityEngine;
public class CompanionStatsWindow : Window
{
	public Texture2D stealth0Icon;
	public Texture2D stealth1Icon;
	public Texture2D stealth2Icon;
	public Texture2D stealth3Icon;
	public Texture2D openLocks0Icon;
	public Texture2D openLocks1Icon;
	public Texture2D openLocks2Icon;
	public Texture2D openLocks3Icon;
	public Texture2D disableTraps0Icon;
	public Texture2D disableTraps1Icon;
	public Texture2D disableTraps2Icon;
	public Texture2D disableTraps3Icon;
	private Companion companion;
	private int closeButtonLeft;
	private int closeButtonTop;
	private int listHeight;
	private int listTop;
	private int rowHeight;
	private int rowWidth;
	private int statButtonHeight;
	private int statButtonWidth;
	private int statsLeft;
	private int titleTop;
	private int windowLeft;
	private int windowHeight;
	private int curTop;
	private float cameraViewportWidth;
	public void Show(Companion c)
	{
		// Camera.rect is normalized, so this is the fraction of screen width the companion view
		// takes; the panel starts just past it in pixels.
		cameraViewportWidth = Player.Camera2.camera.rect.width;
		listTop = WindowStyle.TitleHeight + WindowStyle.Padding;
		windowLeft = WindowStyle.PixelsWide(cameraViewportWidth) + WindowStyle.Padding;
		windowHeight = WindowStyle.PixelsFromBottom(listTop) - WindowStyle.ButtonHeight - WindowStyle.Padding;
		// Each row is half a button tall plus padding, matching the stat boxes sized below.
		rowHeight = WindowStyle.ButtonHeight / 2 + WindowStyle.Padding;
		rowWidth = WindowStyle.PixelsToRight(windowLeft) - WindowStyle.ScrollKnobWidth;
		// Only an estimate for 25 rows; OnGUI overwrites listHeight with the measured height every
		// frame.
		listHeight = CalculateListHeight(rowHeight, windowHeight, 25);
		statButtonHeight = WindowStyle.ButtonHeight / 2;
		statButtonWidth = WindowStyle.ButtonHeight;
		// Right-aligns the value column inside the row. For example, with rowWidth 600, knob 20,
		// stat box 60 and padding 5 this gives 600 - 20 - 60 - 30 = 490.
		statsLeft = rowWidth - WindowStyle.ScrollKnobWidth - statButtonWidth - WindowStyle.Padding * 6;
		closeButtonLeft = WindowStyle.PixelsWide(0.8f);
		closeButtonTop = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
		SetScrollLimits(listHeight, rowHeight, windowHeight);
		// Starting at scrollMinimum opens the list at its top rather than where a previous showing
		// left it.
		scrollPosition.y = scrollMinimum;
		ResetScrollVelocity();
		Open();
		// OnGUI dereferences companion on every pass, so it must be set before the first GUI frame
		// after Open.
		companion = c;
		PlayIntroAnimation(c);
	}
	protected override void SetupCameras()
	{
		Player.Camera1.Use(false);
		Player.Camera2.Use(true);
	}
	protected override void Close()
	{
		base.Close();
		// Releases the camera closeup so the companion is no longer framed once the sheet is gone.
		Player.Camera2.ShowCloseup(null, false);
	}
	public void Update()
	{
		ProcessFlickEvents(windowLeft, listTop, rowWidth, windowHeight, scrollMaximum, scrollMinimum, rowHeight);
	}
	protected override void OnGUI()
	{
		base.OnGUI();
		GUIStyle closeStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle labelStyle = GUI.skin.GetStyle("Dflt_label");
		GUIStyle headerStyle = GUI.skin.GetStyle("Char_NameText");
		GUIStyle statStyle = GUI.skin.GetStyle("Char_StatBox");
		GUIStyle descriptionStyle = GUI.skin.GetStyle("Conv_box_italic");
		int viewportLeft = WindowStyle.PixelsWide(cameraViewportWidth);
		PaintTopBevelBox(viewportLeft, 0, Screen.width - viewportLeft, WindowStyle.TitleHeight);
		PaintBackground(new Rect(viewportLeft, WindowStyle.TitleHeight, Screen.width - viewportLeft, Screen.height - WindowStyle.TitleHeight), WindowBackground);
		PaintEdge(viewportLeft, WindowStyle.TitleHeight, Screen.height - WindowStyle.TitleHeight);
		// The title is drawn in screen coordinates, before the scroll view begins.
		curTop = 0;
		PaintTitleCenter(WindowStyle.LeftText(windowLeft, 0), companion.DisplayName);
		curTop += WindowStyle.TitleHeight + WindowStyle.Padding;
		PaintScrollKnob(windowLeft + rowWidth, listTop, windowHeight, listHeight);
		scrollPosition = GUI.BeginScrollView(new Rect(windowLeft, listTop, rowWidth, windowHeight), scrollPosition, new Rect(0f, 0f, rowWidth, listHeight));
		// Inside the scroll view, positions are relative to the content rect, so the running
		// offset restarts at zero.
		curTop = 0;
		// listHeight here is the height measured on the previous frame (or the estimate on the
		// first), so the blank leading row appears only once the content was already taller than
		// the view; a matching blank row is added at the end.
		if (listHeight > windowHeight)
		{
			GUI.Label(new Rect(0f, 0f, rowWidth, rowHeight), string.Empty, labelStyle);
			curTop += rowHeight;
		}
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Experience Level:", labelStyle);
		GUI.Label(WindowStyle.LeftText(statsLeft, curTop), companion.GetLevel() + "/" + Rules.GetLevelCap(), labelStyle);
		curTop += rowHeight;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Health Points:", labelStyle);
		GUI.Label(WindowStyle.LeftText(statsLeft, curTop), companion.GetHealthPoints() + "/" + companion.GetMaxHealthPoints(), labelStyle);
		curTop += rowHeight;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Armor Rating:", labelStyle);
		GUI.Label(WindowStyle.LeftText(statsLeft, curTop), companion.GetArmourRating().ToString(), labelStyle);
		curTop += rowHeight;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Current Damage:", labelStyle);
		GUI.Label(WindowStyle.LeftText(statsLeft, curTop), companion.GetDamageDescription(), labelStyle);
		curTop += rowHeight;
		DrawLine(0, curTop, rowWidth);
		curTop += 2 * WindowStyle.Padding;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Ability", headerStyle);
		GUI.Label(WindowStyle.LeftText(statsLeft, curTop), "Rank", headerStyle);
		curTop += WindowStyle.TextHeight;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Strength (STR):", labelStyle);
		// Numeric values sit in fixed-size boxes, one button wide and half a button tall, rather
		// than free text.
		GUI.Label(new Rect(statsLeft, curTop, statButtonWidth, statButtonHeight), companion.GetAbility(AbilityType.Strength).ToString(), statStyle);
		curTop += rowHeight;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Dexterity (DEX):", labelStyle);
		GUI.Label(new Rect(statsLeft, curTop, statButtonWidth, statButtonHeight), companion.GetAbility(AbilityType.Dexterity).ToString(), statStyle);
		curTop += rowHeight;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Endurance (END):", labelStyle);
		GUI.Label(new Rect(statsLeft, curTop, statButtonWidth, statButtonHeight), companion.GetAbility(AbilityType.Endurance).ToString(), statStyle);
		curTop += rowHeight;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Perception (PER):", labelStyle);
		GUI.Label(new Rect(statsLeft, curTop, statButtonWidth, statButtonHeight), companion.GetAbility(AbilityType.Perception).ToString(), statStyle);
		curTop += rowHeight;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Intelligence (INT):", labelStyle);
		GUI.Label(new Rect(statsLeft, curTop, statButtonWidth, statButtonHeight), companion.GetAbility(AbilityType.Intelligence).ToString(), statStyle);
		curTop += rowHeight;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Charisma (CHA):", labelStyle);
		GUI.Label(new Rect(statsLeft, curTop, statButtonWidth, statButtonHeight), companion.GetAbility(AbilityType.Charisma).ToString(), statStyle);
		curTop += rowHeight;
		DrawLine(0, curTop, rowWidth);
		curTop += 2 * WindowStyle.Padding;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Skill", headerStyle);
		GUI.Label(WindowStyle.LeftText(statsLeft, curTop), "Rank", headerStyle);
		curTop += WindowStyle.TextHeight;
		// DrawIcon returns the icon's width, which shifts the label right by that width plus two
		// paddings so text clears the icon.
		int lockIconWidth = DrawIcon(WindowStyle.Padding, curTop, GetSkillIcon(SkillType.Unlock, companion.GetSkillRank(SkillType.Unlock)));
		GUI.Label(WindowStyle.LeftText(2 * WindowStyle.Padding + lockIconWidth, curTop), "Open Locks:", labelStyle);
		GUI.Label(new Rect(statsLeft, curTop, statButtonWidth, statButtonHeight), companion.GetSkillRank(SkillType.Unlock).ToString(), statStyle);
		curTop += rowHeight;
		int trapIconWidth = DrawIcon(WindowStyle.Padding, curTop, GetSkillIcon(SkillType.Untrap, companion.GetSkillRank(SkillType.Untrap)));
		GUI.Label(WindowStyle.LeftText(2 * WindowStyle.Padding + trapIconWidth, curTop), "Disarm Traps:", labelStyle);
		GUI.Label(new Rect(statsLeft, curTop, statButtonWidth, statButtonHeight), companion.GetSkillRank(SkillType.Untrap).ToString(), statStyle);
		curTop += rowHeight;
		int stealthIconWidth = DrawIcon(WindowStyle.Padding, curTop, GetSkillIcon(SkillType.Stealth, companion.GetSkillRank(SkillType.Stealth)));
		GUI.Label(WindowStyle.LeftText(2 * WindowStyle.Padding + stealthIconWidth, curTop), "Stealth:", labelStyle);
		GUI.Label(new Rect(statsLeft, curTop, statButtonWidth, statButtonHeight), companion.GetSkillRank(SkillType.Stealth).ToString(), statStyle);
		// The extra padding gives the last skill row room before the divider, since the stat boxes
		// are half a button tall.
		curTop += rowHeight + WindowStyle.Padding;
		DrawLine(0, curTop, rowWidth);
		curTop += WindowStyle.Padding;
		float descriptionWidth = rowWidth - 2 * WindowStyle.Padding;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Attack Mode:", headerStyle);
		curTop += WindowStyle.TextHeight;
		// CalcHeight measures the wrapped height at this width, so the box grows with the
		// description; the float is truncated when advancing curTop.
		float attackHeight = descriptionStyle.CalcHeight(new GUIContent(companion.DescriptionAttack), descriptionWidth);
		GUI.Box(new Rect(WindowStyle.Padding, curTop, descriptionWidth, attackHeight), companion.DescriptionAttack, descriptionStyle);
		curTop += (int)attackHeight + WindowStyle.Padding;
		GUI.Label(WindowStyle.LeftText(WindowStyle.Padding, curTop), "Support Mode:", headerStyle);
		curTop += WindowStyle.TextHeight;
		float supportHeight = descriptionStyle.CalcHeight(new GUIContent(companion.DescriptionSupport), descriptionWidth);
		GUI.Box(new Rect(WindowStyle.Padding, curTop, descriptionWidth, supportHeight), companion.DescriptionSupport, descriptionStyle);
		curTop += (int)supportHeight + WindowStyle.Padding;
		if (listHeight > windowHeight)
		{
			GUI.Label(new Rect(WindowStyle.Padding, curTop, rowWidth, rowHeight), string.Empty, labelStyle);
			curTop += rowHeight;
		}
		// The measured content height becomes the scroll height, and the limits are refreshed each
		// frame so they track the description lengths.
		listHeight = curTop;
		SetScrollLimits(listHeight, rowHeight, windowHeight);
		GUI.EndScrollView();
		// Drawn after EndScrollView, so the button uses screen coordinates and does not scroll.
		if (GUI.Button(WindowStyle.LeftButton(closeButtonLeft, closeButtonTop), "Close", closeStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Close();
			// Closing this sheet reopens the companion chooser instead of returning to play.
			CompanionWindowController.OpenCompanionWindow();
		}
	}
	private int DrawIcon(float left, float top, Texture2D icon)
	{
		// Icons are square and half a button tall; the size is returned as the width used for
		// label placement.
		int size = WindowStyle.ButtonHeight / 2;
		// Centers the icon on the text line. The subtraction and halving are integer math before
		// the cast, so TextHeight 30 and size 25 give an offset of 2, not 2.5.
		float offset = (float)((WindowStyle.TextHeight - size) / 2);
		Rect position = new Rect(left, top + offset, size, size);
		GUI.DrawTexture(position, icon);
		return size;
	}
	/// <summary>
	/// Ranks 0, 1 and 2 each have their own icon; any other rank, including values above 3 or below
	/// 0, falls to the rank-3 icon. A skill other than these three gets null.
	/// </summary>
	private Texture2D GetSkillIcon(SkillType skill, int rank)
	{
		if (skill == SkillType.Stealth)
		{
			if (rank == 0)
			{
				return stealth0Icon;
			}
			if (rank == 1)
			{
				return stealth1Icon;
			}
			if (rank == 2)
			{
				return stealth2Icon;
			}
			return stealth3Icon;
		}
		if (skill == SkillType.Unlock)
		{
			if (rank == 0)
			{
				return openLocks0Icon;
			}
			if (rank == 1)
			{
				return openLocks1Icon;
			}
			if (rank == 2)
			{
				return openLocks2Icon;
			}
			return openLocks3Icon;
		}
		if (skill == SkillType.Untrap)
		{
			if (rank == 0)
			{
				return disableTraps0Icon;
			}
			if (rank == 1)
			{
				return disableTraps1Icon;
			}
			if (rank == 2)
			{
				return disableTraps2Icon;
			}
			return disableTraps3Icon;
		}
		return null;
	}
	/// <summary>
	/// The greeting shout always plays; the extra gesture is chosen by the GameObject name, and a
	/// name matching none of the four checks gets only the shout. Two names share the same dust-off
	/// gesture.
	/// </summary>
	private void PlayIntroAnimation(Companion c)
	{
		c.ActionShout(ShoutType.Greeting);
		if (c.name == "Abbadas")
		{
			c.Animations.PlayConversationAnimation(ConversationAnimationType.Bow);
		}
		if (c.name == "Davorn")
		{
			c.Animations.PlayConversationAnimation(ConversationAnimationType.Laugh);
		}
		if (c.name == "Ashe")
		{
			c.Animations.PlayConversationAnimation(ConversationAnimationType.DustOff);
		}
		if (c.name == "Zehira")
		{
			c.Animations.PlayConversationAnimation(ConversationAnimationType.DustOff);
		}
	}
	public CompanionStatsWindow()
		: base()
	{
	}
}
