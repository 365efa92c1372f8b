/*
 * Runs the character creation flow as one window whose screenNumber picks what OnGUI paints.
 * Screen 0 offers a new character or a pre-generated one. Screens 1 to 7 cover gender, skin, hair
 * color, hairstyle, abilities, skills and name, and screen 8 lists pre-generated characters.
 * Screens 9 and 11 offer starter packs, and screen 10 paints black while the game loads. Show must
 * run first: it builds a default character on Player.Character and switches to the creation
 * camera, after which each screen's buttons write into Player.Character and move screenNumber.
 * Every route to the game ends in PlayGameWithPack, whose Play coroutine fades out, may wait for a
 * pack license, stocks the inventory through InitializeCharacter and starts the first level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Derives from Window and calls its OnGUI, Open, Close, painting, scroll and touch helpers; its
/// own state is the current screen plus the choices made so far.
/// </summary>
public class CreationWindow : Window 
{
	// Hookups
	public Camera menuCamera;
	public Camera mainCamera;
	public Camera bodyCamera;
	public Camera headCamera;
	/// <summary>
	/// Init hands this asset's text to CharacterVault.Load, and that data fills the list on screen
	/// 8.
	/// </summary>
	public TextAsset pgCharactersFile;
	public Texture checkmarkIcon;
	public Texture genderMaleIcon;
	public Texture genderFemaleIcon;
	public Texture skinWhiteIcon;
	public Texture skinBrownIcon;
	public Texture skinBlackIcon;
	public Texture hairBlackIcon;
	public Texture hairBrownIcon;
	public Texture hairRedIcon;
	public Texture hairBlondeIcon;
	public Texture headHiliteFrame;
	/// <summary>
	/// Parallel to hairStyleNames: entry j of each array describes the same hairstyle, so
	/// hairStyleNames must be at least as long as portraits. Screen 8 also reads fixed entries of
	/// this array for its five pre-generated portraits.
	/// </summary>
	public Texture[] portraits;
	/// <summary>
	/// ShowAppearanceScreen filters these names by their start, and ShowPortrait drops each name's
	/// first six characters to get the style it stores on the character.
	/// </summary>
	public string[] hairStyleNames;
	/// <summary>
	/// Worn by the default character, and put back when a starter pack choice is cleared on screen
	/// 11.
	/// </summary>
	public InventoryItemArmour startingClothes;
	/// <summary>
	/// Set, like the two outfits below, only as a preview on screen 11; InitializeCharacter clears
	/// Armour before it stocks the inventory.
	/// </summary>
	public InventoryItemArmour warriorPackClothes;
	public InventoryItemArmour roguePackClothes;
	public InventoryItemArmour arcanePackClothes;
	
	// Device properties
	public static string SelectedStarterPack = null;

	// Local members
	private bool isUsingPregenChar = false;
	/// <summary>
	/// Holds the screen seen on the previous Update, so Update can run one-time setup on the frame
	/// a screen is entered.
	/// </summary>
	private int lastScreenNumber;
	/// <summary>
	/// 0 selection, 1 gender, 2 skin, 3 hair color, 4 hairstyle, 5 abilities, 6 skills, 7 name, 8
	/// pre-generated list, 9 starter-pack prompt, 10 load, 11 starter-pack choice.
	/// </summary>
	private int screenNumber;
	private TouchScreenKeyboard keyboard;
	/// <summary>
	/// 0 means no name is being edited, 1 sends keyboard text into firstName and 2 into lastName.
	/// It returns to 0 when the keyboard reports done or the player leaves screen 7.
	/// </summary>
	private int keyboardState;
	/// <summary>
	/// Index of the highlighted pre-generated character. Only 0 to 4 are set here, matching the
	/// five portraits drawn, and the value is passed to CharacterVault.Get and CharacterVault.Play.
	/// </summary>
	private int selectedCharacter;
	/// <summary>
	/// Product code of the pack picked on screen 11, or null when none is picked; screen 11's Play
	/// button passes it to PlayGameWithPack.
	/// </summary>
	private string selectedStarterPacker;

	// Components and Managers
	private PlayerCameraCreation cameraCreation;
	/// <summary>
	/// Receives the swipe input that HandleSwipe and RemoveSwipe forward.
	/// </summary>
	private PlayerControlsManager movementData;
	private WindowTouchManager myWindowTouchManager;
	
	// Menu position and dimension data
	private int bgLeft;
	/// <summary>
	/// Left edge of the right-hand panel content; every step screen lays out its controls from
	/// here.
	/// </summary>
	private int listLeft;
	private int listTop;
	private int rowWidth;
	private int textTop;
	private int titleTop;
	private int naviButtonTop;
	private int naviButtonHeight;
	private int pgListTop;
	private int pgRowHeight;
	private int pgWindowHeight;
	private int pgListHeight;
	private int pgRowWidth;
	/// <summary>
	/// Recomputed on every paint of screen 8 before the portraits are drawn, because
	/// DrawPregeneratedCharacterPortrait reads it.
	/// </summary>
	private int pgListStart;
	private int pgListLeft;
	
	// Constructor
	public CreationWindow() {}
	
	// Mono Methods
	protected override void Init() 
	{
		// Layout is derived here from the screen size and stored in fields that the paint methods
		// read later.
		listLeft = WindowStyle.PixelsWide(0.42f);
		// A row runs from listLeft to the right edge, minus room for the scroll knob and one
		// padding.
		rowWidth = WindowStyle.PixelsToRight(listLeft) - WindowStyle.ScrollKnobWidth - WindowStyle.Padding;
		titleTop = WindowStyle.TitleHeight + WindowStyle.TextHeight;
		listTop = titleTop + WindowStyle.Padding * 2;
		naviButtonHeight = WindowStyle.ButtonHeight - WindowStyle.Padding;
		naviButtonTop = WindowStyle.PixelsFromBottom(naviButtonHeight);

		// The vault must be loaded before pgListHeight is computed, because CharacterVault.Count
		// sizes the list.
		CharacterVault.Load(pgCharactersFile.text);

		pgListLeft = WindowStyle.PixelsWide(0.65f);
		pgListTop = WindowStyle.TitleHeight;
		pgWindowHeight = WindowStyle.PixelsFromBottom(pgListTop) - WindowStyle.ButtonHeight;
		// A row is two button heights tall, the same size DrawPregeneratedCharacterPortrait uses
		// for each square portrait.
		pgRowHeight = 2 * WindowStyle.ButtonHeight;
		pgListHeight = CalculateListHeight(pgRowHeight + WindowStyle.Padding, pgWindowHeight, CharacterVault.Count);
		pgRowWidth = Screen.width - pgListLeft - WindowStyle.ScrollKnobWidth;
		SetScrollLimits(pgListHeight, pgRowHeight, pgWindowHeight);
		// The pre-generated list opens scrolled to the minimum limit that SetScrollLimits just
		// set.
		scrollPosition.y = scrollMinimum;

		// bgLeft uses the same 0.4 of the width where DrawHeader starts its panel, so HandleSwipe
		// accepts swipes only over the unpainted left strip.
		bgLeft = WindowStyle.PixelsWide(0.4f);
		
		// cameraCreation must come from mainCamera, because both zoom methods call CameraMove on
		// it; FindObjectOfType returns one active instance of each manager in the scene.
		cameraCreation = (PlayerCameraCreation) mainCamera.GetComponent(typeof(PlayerCameraCreation));
		movementData = (PlayerControlsManager) FindObjectOfType(typeof(PlayerControlsManager));
		myWindowTouchManager = (WindowTouchManager)FindObjectOfType(typeof(WindowTouchManager));		
	}
	
	/// <summary>
	/// Resets Player.Character to a male in startingClothes, pauses the game and leaves the action
	/// bar holding only Heal. Show calls it, and so do the Previous buttons on screens 1 and 8 and
	/// the pre-generated Previous on screen 9, to throw away earlier choices.
	/// </summary>
	public void CreateDefaultCharacter()
	{
		Game.Paused = true;
		
		Player.Character.Create(GenderType.Male);
		Player.Character.Armour = startingClothes;
		
		Player.HUD.ActionBar.Clear();
		Player.HUD.ActionBar.SetSpell(SpellType.Heal, 0, 5);
	}
	
	/// <summary>
	/// Starts the flow. The default character is built first, the character's own ability and skill
	/// windows are set to allow decreases and act modally, and menuCamera is swapped for
	/// mainCamera. Screen, keyboard and pre-generated state are then cleared, so each opening
	/// starts on screen 0.
	/// </summary>
	public void Show()
	{
		CreateDefaultCharacter();

		CharacterWindow characterWindow = (CharacterWindow)Player.Character.gameObject.GetComponent(typeof(CharacterWindow));
		if (characterWindow != null) 
		{
			characterWindow.AllowDecreases = true;
			characterWindow.Modal = true;
			characterWindow.DisplayAbility(AbilityType.Strength);
		}
		SkillWindow skillWindow = (SkillWindow)Player.Character.gameObject.GetComponent(typeof(SkillWindow));
		if (skillWindow != null) 
		{
			skillWindow.AllowDecreases = true;
			skillWindow.Modal = true;			
		}
		
		PlayerCamera.Use(menuCamera, false);
		PlayerCamera.Use(mainCamera, true);
		
		screenNumber = 0;
		lastScreenNumber = 0;
		keyboardState = 0;
		isUsingPregenChar = false;
		
		Open();
	}
	
	/// <summary>
	/// Refreshes touch info first, so the flick and tap checks made during this frame see the
	/// current touches.
	/// </summary>
	public void Update()
	{
		myWindowTouchManager.UpdateTouchInfo(Input.touches);
		
		if (screenNumber == 5)
		{
			// screen to show ability allocation
			CharacterWindow characterWindow = (CharacterWindow) Player.Character.GetComponent(typeof(CharacterWindow));
			// Reset runs only on the frame screen 5 is entered, while lastScreenNumber still holds
			// the earlier screen; staying on screen 5 keeps the player's allocations.
			if (lastScreenNumber != screenNumber && characterWindow != null)
			{
				characterWindow.Reset();
			}
		}
		else if (screenNumber == 6)
		{
			SkillWindow skillWindow = (SkillWindow) Player.Character.GetComponent(typeof(SkillWindow));
			if (lastScreenNumber != screenNumber && skillWindow != null)
			{
				skillWindow.Reset();
			}
			// The skill window is updated on every frame that screen 6 is shown, not only on
			// entry.
			if (skillWindow != null)
				skillWindow.Update();
		}
		else if (screenNumber == 8)
		{
			// Flick scrolling of the pre-generated list uses the same rectangle and scroll limits
			// that ShowPregeneratedCharacterScreen draws with.
			ProcessFlickEvents(pgListLeft, pgListTop, pgRowWidth, pgWindowHeight, scrollMaximum, scrollMinimum, pgRowHeight);
		}
	    // Recorded last, so the next Update can tell whether the screen changed since this one.
	    lastScreenNumber = screenNumber;

    }

    /// <summary>
    /// These checks are separate ifs, so a button that moves screenNumber to a screen tested
    /// further down also paints that screen in the same pass. For example, Create New Character
    /// sets 1 during screen 0's paint, and ShowGenderScreen then runs as well.
    /// </summary>
    protected override void OnGUI() 
	{
		if (screenNumber == 0) ShowCharacterSelectionScreen();
		if (screenNumber == 8) ShowPregeneratedCharacterScreen();

		if (screenNumber == 1) ShowGenderScreen();
		if (screenNumber == 2) ShowSkinScreen();
		if (screenNumber == 3) ShowHairScreen();
		if (screenNumber == 4) ShowAppearanceScreen();
		if (screenNumber == 5) ShowAbilityScreen();
		if (screenNumber == 6) ShowSkillScreen();
		if (screenNumber == 7) ShowNameScreen();
		if (screenNumber == 9) ShowNagScreen();
		if (screenNumber == 11) ShowStarterPackScreen();
		if (screenNumber == 10) ShowLoadScreen();
		
		// Painted after every screen, so the fade started by Play covers whatever screen is
		// showing.
		PaintFadeScreen();
	}

	/// <summary>
	/// Overwrites both names with the defaults for the current gender. The gender screen's Next
	/// calls it, so names typed earlier are replaced whenever the player passes screen 1 again;
	/// ValidatePlayerName also calls it.
	/// </summary>
	private void SetDefaultName()
	{
		if (Player.Character.gender == GenderType.Male)
		{
			Player.Character.firstName = "Tolan"; 
			Player.Character.lastName = "Brodack";
		}
		else
		{
			Player.Character.firstName = "Devona"; 
			Player.Character.lastName = "Gaderian";
		}
	}
	
	/// <summary>
	/// Paints the title bar and background over the right 60% of the screen, starting at 0.4 of the
	/// width, and leaves the left strip unpainted.
	/// </summary>
	private void DrawHeader()
	{
		int left = WindowStyle.PixelsWide(0.4f);
		PaintTopBevelBox(left, 0, Screen.width - left, WindowStyle.TitleHeight);
		PaintBackground(new Rect(left, WindowStyle.TitleHeight, 
			Screen.width - left, Screen.height - WindowStyle.TitleHeight), WindowBackground);
		PaintEdge(left, WindowStyle.TitleHeight, Screen.height - WindowStyle.TitleHeight);		
	}
	
	/// <summary>
	/// Screen 0: three stacked buttons. Create New Character goes to screen 1. The pre-generated
	/// path selects the first entry, clears the base window's scroll and touch state, and sets
	/// isUsingPregenChar so that screen 9 knows where Previous leads.
	/// </summary>
	private void ShowCharacterSelectionScreen()
	{
		base.OnGUI();
		
		GUIStyle centerStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
		PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, 
				Screen.height - WindowStyle.TitleHeight), WindowBackground);
		PaintTitleCenter(WindowStyle.CenterText(0), "Choose Character");
		PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);
		
		if (GUI.Button(WindowStyle.CenterButtonGrid(0, 0.3f, 0.55f), "Create New Character", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);						
			StartMenu startMenu = GetStartMenu();
			startMenu.MusicPlay(2);
			isUsingPregenChar = false;
			screenNumber = 1;
		}
		
		if (GUI.Button(WindowStyle.CenterButtonGrid(1, 0.3f, 0.55f), "Select Pre-Generated Character", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			selectedCharacter = 0;
		 	Reset();
			ResetTouchLocation();
			isUsingPregenChar = true;
			screenNumber = 8;
		}

		if (GUI.Button(WindowStyle.CenterButtonGrid(2, 0.3f, 0.55f), "Cancel", centerStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Cancel();
		}
	}
    
    /// <summary>
    /// Screen 8: a scrollable column of portraits on the right, and on the left the selected vault
    /// entry's name, description and background.
    /// </summary>
    private void ShowPregeneratedCharacterScreen()
	{
		base.OnGUI();

		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle paragraphStyle = GUI.skin.GetStyle("Conv_box");
		GUIStyle paragraphItalicStyle = GUI.skin.GetStyle("Conv_box_italic");
		GUIStyle nameStyle = GUI.skin.GetStyle("Char_NameText");

		PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
		PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, 
			Screen.height - WindowStyle.TitleHeight), WindowBackground);
		PaintTitleCenter(WindowStyle.CenterText(0), "Choose Character");
		PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);		

		PaintScrollKnob(pgListLeft + pgRowWidth, pgListTop, pgWindowHeight, pgListHeight);
		scrollPosition = GUI.BeginScrollView(new Rect(pgListLeft, pgListTop, pgRowWidth, pgWindowHeight), 
											  scrollPosition, new Rect(0, 0, pgRowWidth, pgListHeight));
		// When the list is taller than the view, an empty label one row high sits at the top and
		// another after the last entry, and pgListStart shifts the portraits down by that row.
		// With a 40-pixel button height and 5-pixel padding, the start is 80 + 5 = 85.
		if (pgListHeight > pgWindowHeight)
		{
			GUI.Label(new Rect(0, 0, pgRowWidth, pgRowHeight), string.Empty);
		}
		
		pgListStart = (pgListHeight > pgWindowHeight ? pgRowHeight : 0);
		pgListStart += WindowStyle.Padding;
		// Five portraits are drawn in slots 0 to 4, each paired with a fixed entry of portraits;
		// tapping one makes its slot number the selectedCharacter.
		DrawPregeneratedCharacterPortrait(0, portraits[0]);
		DrawPregeneratedCharacterPortrait(1, portraits[45]);
		DrawPregeneratedCharacterPortrait(2, portraits[60]);
		DrawPregeneratedCharacterPortrait(3, portraits[28]);
		DrawPregeneratedCharacterPortrait(4, portraits[23]);

		if (pgListHeight > pgWindowHeight)
			GUI.Label(WindowStyle.ButtonColumn(CharacterVault.Count, 0, pgListStart, pgRowWidth, pgRowHeight), string.Empty);
		
		GUI.EndScrollView();

		CharacterVaultEntry character = CharacterVault.Get(selectedCharacter);
		int top = WindowStyle.TitleHeight + WindowStyle.Padding;
		GUI.Label(new Rect(0, top, pgListLeft, WindowStyle.TextHeight), character.firstName +" "+ character.lastName, nameStyle);
		top += WindowStyle.TextHeight;
		GUI.Box(new Rect(0, top, pgListLeft, Screen.height), character.description, paragraphStyle);
		// Each text block's top moves down by the measured height of the block above it.
		// CalcHeight wraps the description at pgListLeft width, so the Background heading lands
		// just below it whatever its length.
		top += (int) paragraphStyle.CalcHeight(new GUIContent(character.description), pgListLeft);
		GUI.Label(new Rect(0, top, pgListLeft, WindowStyle.TextHeight), "Background", nameStyle);
		top += WindowStyle.TextHeight;
		GUI.Box(new Rect(0, top, pgListLeft, Screen.height), character.background, paragraphItalicStyle);

		if ( GUI.Button(WindowStyle.LeftButtonGrid(1, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "< Previous", buttonStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			// Returning to screen 0 rebuilds the default character before the selection screen
			// shows again.
			CreateDefaultCharacter();
			screenNumber = 0;	
		}
		
		if (CanShowNagScreen())
		{
			if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Next >", buttonStyle))
			{
				PlaySound(Player.GUI.guiSoundClickButton);
				// CharacterVault.Play receives the selection before the starter-pack prompt opens;
				// going back and pressing Next again calls it again.
				CharacterVault.Play(selectedCharacter);
				InitializeNagScreen();
				screenNumber = 9;
			}
		}
		else
		{
			if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Play", buttonStyle) )
			{
				PlaySound(Player.GUI.guiSoundClickButton);
				CharacterVault.Play(selectedCharacter);
				PlayGameWithPack(null);
			}
		}
	}

	/// <summary>
	/// Draws one square portrait in scroll-view coordinates, with top = pgListStart + n × (2 ×
	/// ButtonHeight + Padding), centered across pgRowWidth. With ButtonHeight 40, Padding 5,
	/// pgListStart 85 and n = 2, the top is 85 + 2 × 85 = 255. The selected slot gets
	/// headHiliteFrame drawn behind it, Padding pixels larger on every side.
	/// </summary>
	private void DrawPregeneratedCharacterPortrait(int n, Texture picture)
	{
		int height = WindowStyle.ButtonHeight * 2;
		int top = pgListStart + n * (height + WindowStyle.Padding);
		int left = (pgRowWidth - height) / 2;
		Rect portraitArea = new Rect(left, top, height, height);

		if (selectedCharacter == n)
		{
			int tinyPadding = WindowStyle.Padding;
			Rect hiliteRect = new Rect(portraitArea.x - tinyPadding, portraitArea.y - tinyPadding, 
				portraitArea.width + (2 * tinyPadding), portraitArea.height + (2 * tinyPadding));
			GUI.DrawTexture(hiliteRect, headHiliteFrame);
		}

		GUI.DrawTexture(portraitArea, picture, ScaleMode.ScaleToFit);

		// for any touch in window check if it is the flick
		if (IsTouchInWindow(GetTouchLocation(), left, top, height, height) && !IsFlickInProgress() )
		{
			// A tap selects only when no flick is in progress, so scrolling the list does not
			// change the selection; the stored touch is then cleared so that one tap selects only
			// once.
			PlaySound(Player.GUI.guiSoundClickButton);
			selectedCharacter = n;
			ResetTouchLocation();
		}
	}

	/// <summary>
	/// Screen 1: two icon rows, with the current gender's row drawn in the highlight style. Each
	/// button is drawn with empty text, and PaintButtonIcon draws the icon and label over the same
	/// rectangle.
	/// </summary>
	private void ShowGenderScreen()
	{
		base.OnGUI();
		
		GUIStyle hiliteStyle = GUI.skin.GetStyle("Dflt_ButtonHilite");
		GUIStyle leftStyle = GUI.skin.GetStyle("Dflt_ButtonLeft");
		GUIStyle nameStyle = GUI.skin.GetStyle("Char_NameText");
		GUIStyle centerStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		DrawHeader();

		PaintTitleCenter(WindowStyle.LeftText(listLeft, 0), "Character Gender");
		GUI.Label(WindowStyle.LeftText(listLeft, WindowStyle.TitleHeight), "Select your gender.", nameStyle);

		int top = listTop;
		GUIStyle style = leftStyle;
		if (Player.Character.gender == GenderType.Male)
			style = hiliteStyle;
		bool genderMaleToggle = GUI.Button(new Rect(listLeft, top, rowWidth, WindowStyle.IconButtonHeight), string.Empty, style); 
		PaintButtonIcon(listLeft, top, rowWidth, genderMaleIcon, "Male", 0);
		if (genderMaleToggle )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			// Changing gender keeps skin and hair color but resets the hairstyle to the default
			// for the current skin.
			string defaultStyle = GetDefaultHairStyle(GenderType.Male, Player.Character.SkinColor, Player.Character.HairColor);
			Player.Character.SetAppearance(GenderType.Male, Player.Character.SkinColor, Player.Character.HairColor, defaultStyle);
		}
			
		top += WindowStyle.IconButtonHeight + WindowStyle.Padding;
		style = leftStyle;
		if (Player.Character.gender == GenderType.Female) 
			style = hiliteStyle;
		bool genderFemaleToggle = GUI.Button(new Rect(listLeft, top, rowWidth, WindowStyle.IconButtonHeight), string.Empty, style);
		PaintButtonIcon(listLeft, top, rowWidth, genderFemaleIcon, "Female", 0);
		if (genderFemaleToggle )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			string defaultStyle = GetDefaultHairStyle(GenderType.Female, Player.Character.SkinColor, Player.Character.HairColor);
			Player.Character.SetAppearance(GenderType.Female, Player.Character.SkinColor, Player.Character.HairColor, defaultStyle);
		}

		if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "< Previous", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			StartMenu startMenu = GetStartMenu();
			// Going back to screen 0 also switches the music and rebuilds the default character.
			startMenu.MusicPlay(1);
			CreateDefaultCharacter();
			screenNumber = 0;	
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Next >", centerStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			SetDefaultName();
			screenNumber = 2;
		}
	}

	/// <summary>
	/// The result depends only on skinColor: "corn" for black skin and "short" for anything else.
	/// </summary>
	private string GetDefaultHairStyle(GenderType gender, SkinColorType skinColor, HairColorType hairColor)
	{
		string defaultStyle;
		
		if (skinColor == SkinColorType.Black)
			defaultStyle = "corn";
		else
			defaultStyle = "short";
		
		return defaultStyle;
	}

	/// <summary>
	/// Undoes Show: it closes the window, strips armour and the model, hides the HUD, re-enables
	/// the start menu with its music and switches back to menuCamera.
	/// </summary>
	private void Cancel()
	{
		Close();
		Player.Character.Armour = null;
		Player.Model.Clear();
		Player.HUD.Visible = false;

		StartMenu startMenu = GetStartMenu();
		startMenu.enabled = true;
		startMenu.MusicPlay(1);

		PlayerCamera.Use(mainCamera, false);
		PlayerCamera.Use(menuCamera, true);
	}

	/// <summary>
	/// Looks up the root object named Menu on each call. If that object is absent, GameObject.Find
	/// returns null and the GetComponent call throws.
	/// </summary>
	private StartMenu GetStartMenu() 
	{
		GameObject obj = GameObject.Find("/Menu");
		StartMenu startMenu = (StartMenu) obj.GetComponent(typeof(StartMenu));
		return startMenu;
	}
	
	/// <summary>
	/// Screen 2: three skin rows. Picking a skin also resets hair color and style: brown hair with
	/// "short" for white or brown skin, and black hair with "corn" for black skin.
	/// </summary>
	private void ShowSkinScreen()
	{
		base.OnGUI();
		
		GUIStyle hiliteStyle = GUI.skin.GetStyle("Dflt_ButtonHilite");
		GUIStyle leftStyle = GUI.skin.GetStyle("Dflt_ButtonLeft");
		GUIStyle nameStyle = GUI.skin.GetStyle("Char_NameText");
		GUIStyle centerStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		DrawHeader();

		PaintTitleCenter(WindowStyle.LeftText(listLeft, 0), "Character Skin Color");
		GUI.Label(WindowStyle.LeftText(listLeft, WindowStyle.TitleHeight), "Select your skin color.", nameStyle);
		
		int top = listTop;
		GUIStyle style = leftStyle;
		if (Player.Character.SkinColor == SkinColorType.White) 
			style = hiliteStyle;
		bool skinWhiteToggle = GUI.Button(new Rect(listLeft, top, rowWidth, WindowStyle.IconButtonHeight), string.Empty, style);
		PaintButtonIcon(listLeft, top, rowWidth, skinWhiteIcon, "White", 0);
		if (skinWhiteToggle )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Player.Character.SetAppearance(Player.Character.gender, SkinColorType.White, 
					HairColorType.Brown, "short");
		}

		top += WindowStyle.IconButtonHeight + WindowStyle.Padding;
		style = leftStyle;
		if (Player.Character.SkinColor == SkinColorType.Brown) 
			style = hiliteStyle;
		bool skinBrownToggle = GUI.Button(new Rect(listLeft, top, rowWidth, WindowStyle.IconButtonHeight), string.Empty, style);
		PaintButtonIcon(listLeft, top, rowWidth, skinBrownIcon, "Brown", 0);
		if (skinBrownToggle )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Player.Character.SetAppearance(Player.Character.gender, SkinColorType.Brown, 
					HairColorType.Brown, "short");
		}

		top += WindowStyle.IconButtonHeight + WindowStyle.Padding;
		style = leftStyle;
		if (Player.Character.SkinColor == SkinColorType.Black) 
			style = hiliteStyle;
		bool skinBlackToggle = GUI.Button(new Rect(listLeft, top, rowWidth, WindowStyle.IconButtonHeight), string.Empty, style);
		PaintButtonIcon(listLeft, top, rowWidth, skinBlackIcon, "Black", 0);
		if (skinBlackToggle)
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Player.Character.SetAppearance(Player.Character.gender, SkinColorType.Black, 
					HairColorType.Black, "corn");
		}
		
		if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "< Previous", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 1;	
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Next >", centerStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 3;
			// Black skin has no hair color choices, so Next skips screen 3 and zooms to the head
			// for the hairstyle screen.
			if (Player.Character.SkinColor == SkinColorType.Black)
			{
				screenNumber = 4;
				ZoomCameraIn();
			}
		}
	}

	/// <summary>
	/// Screen 3: the offered colors depend on skin. White skin shows Blonde, Brown and Red, and
	/// brown skin shows Black and Brown. top advances only after a row that was drawn, so the rows
	/// stay packed, and every choice resets the style to "short".
	/// </summary>
	private void ShowHairScreen()
	{
		base.OnGUI();
		
		GUIStyle hiliteStyle = GUI.skin.GetStyle("Dflt_ButtonHilite");
		GUIStyle leftStyle = GUI.skin.GetStyle("Dflt_ButtonLeft");
		GUIStyle nameStyle = GUI.skin.GetStyle("Char_NameText");
		GUIStyle centerStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		DrawHeader();

		PaintTitleCenter(WindowStyle.LeftText(listLeft, 0), "Character Hair Color");
		GUI.Label(WindowStyle.LeftText(listLeft, WindowStyle.TitleHeight), "Select your hair color.", nameStyle);

		int top = listTop;
		if (Player.Character.SkinColor == SkinColorType.White)
		{
			GUIStyle style = leftStyle;
			if (Player.Character.HairColor == HairColorType.Blonde) 
				style = hiliteStyle;
			bool hairBlondeToggle = GUI.Button(new Rect(listLeft, top, rowWidth, WindowStyle.IconButtonHeight), string.Empty, style);
			PaintButtonIcon(listLeft, top, rowWidth, hairBlondeIcon, "Blonde", 0);
			if (hairBlondeToggle)
			{
				PlaySound(Player.GUI.guiSoundClickButton);
				Player.Character.SetAppearance(Player.Character.gender, Player.Character.SkinColor, 
						HairColorType.Blonde, "short");
			}
			top += WindowStyle.IconButtonHeight + WindowStyle.Padding;
		}
		if (Player.Character.SkinColor == SkinColorType.Brown) 
		{
			GUIStyle style = leftStyle;
			if (Player.Character.HairColor == HairColorType.Black) 
				style = hiliteStyle;
			bool hairBlackToggle = GUI.Button(new Rect(listLeft, top, rowWidth, WindowStyle.IconButtonHeight), string.Empty, style);
			PaintButtonIcon(listLeft, top, rowWidth, hairBlackIcon, "Black", 0);
			if (hairBlackToggle)
			{
				PlaySound(Player.GUI.guiSoundClickButton);
				Player.Character.SetAppearance(Player.Character.gender, Player.Character.SkinColor, 
						HairColorType.Black, "short");
			}
			top += WindowStyle.IconButtonHeight + WindowStyle.Padding;
		}
		if (Player.Character.SkinColor == SkinColorType.Brown || Player.Character.SkinColor == SkinColorType.White)
		{
			GUIStyle style = leftStyle;
			if (Player.Character.HairColor == HairColorType.Brown) 
				style = hiliteStyle;
			bool hairBrownToggle = GUI.Button(new Rect(listLeft, top, rowWidth, WindowStyle.IconButtonHeight), string.Empty, style);
			PaintButtonIcon(listLeft, top, rowWidth, hairBrownIcon, "Brown", 0);
			if (hairBrownToggle)
			{
				PlaySound(Player.GUI.guiSoundClickButton);
				Player.Character.SetAppearance(Player.Character.gender, Player.Character.SkinColor, 
						HairColorType.Brown, "short");
			}
			top += WindowStyle.IconButtonHeight + WindowStyle.Padding;
		}
		if (Player.Character.SkinColor == SkinColorType.White)
		{
			GUIStyle style = leftStyle;
			if (Player.Character.HairColor == HairColorType.Red) 
				style = hiliteStyle;
			bool hairRedToggle = GUI.Button(new Rect(listLeft, top, rowWidth, WindowStyle.IconButtonHeight), string.Empty, style);
			PaintButtonIcon(listLeft, top, rowWidth, hairRedIcon, "Red", 0);
			if (hairRedToggle)
			{
				PlaySound(Player.GUI.guiSoundClickButton);
				Player.Character.SetAppearance(Player.Character.gender, Player.Character.SkinColor, 
						HairColorType.Red, "short");
			}
		}
		
		if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "< Previous", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 2;	
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Next >", centerStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 4;
			// Entering the hairstyle screen zooms mainCamera toward headCamera.
			ZoomCameraIn();
		}
	}
	
	/// <summary>
	/// Screen 4: a grid of hairstyle portraits, filtered to names that start with the value
	/// PlayerHairModel.GetHairStyleName(null) returns. j walks every portrait while k counts only
	/// the matches, so matching portraits fill slots 0, 1, 2 and on with no gaps.
	/// </summary>
	private void ShowAppearanceScreen()
	{
		base.OnGUI();
		
		GUIStyle nameStyle = GUI.skin.GetStyle("Char_NameText");
		GUIStyle centerStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		DrawHeader();

		PaintTitleCenter(WindowStyle.LeftText(listLeft, 0), "Character Hair");
		GUI.Label(WindowStyle.LeftText(listLeft, WindowStyle.TitleHeight), "Select your hairstyle.", nameStyle);
					
		string hairBaseName = PlayerHairModel.GetHairStyleName(null);
		int k = 0;
		for (int j = 0; j < portraits.Length; j++)
		{
			if (hairStyleNames[j].StartsWith(hairBaseName))
				ShowPortrait(k++, j);
		}
		
		if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "< Previous", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			// Mirrors the skin screen's skip: black skin goes back to screen 2 and other skins to
			// screen 3, and both leave the head zoom.
			screenNumber = 3;
			if (Player.Character.SkinColor == SkinColorType.Black)
			{
				screenNumber = 2;
			}
			ZoomCameraOut();
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Next >", centerStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 5;
			ZoomCameraOut();
		}
	}
	
	/// <summary>
	/// Places a portrait in a grid of square cells, each 1.5 button heights wide plus padding;
	/// columns is the panel width divided by that pitch with integer division. A 600-pixel panel
	/// with a 65-pixel pitch gives 9 columns, and slot 10 lands at column 1, row 1. The panel must
	/// be at least one cell wide, because 0 columns would make slot % columns throw.
	/// </summary>
	private void ShowPortrait(int slot, int portraitNumber) 
	{
		GUIStyle clearStyle = GUI.skin.GetStyle("Dflt_ButtonClear");
		int height = (int)(1.5f * WindowStyle.ButtonHeight);
		int columns = Mathf.FloorToInt((Screen.width - listLeft) / (height + WindowStyle.Padding));
		int column = slot % columns;
		int row = slot / columns;
		// The stored style is the name with its first six characters removed; a name shorter than
		// six characters makes Substring throw.
		string hairStyle = hairStyleNames[portraitNumber].Substring(6);
		int top = titleTop + 2 * WindowStyle.Padding + (height + WindowStyle.Padding) * row;
		int left = listLeft + column * (height + WindowStyle.Padding);
		Rect portraitArea = new Rect(left, top, height, height);

		// The portrait is highlighted when the character's current HairStyle equals this stripped
		// name.
		if (Player.Character.HairStyle == hairStyle)
		{
			int tinyPadding = WindowStyle.Padding; 
			Rect hiliteRect = new Rect(portraitArea.x - tinyPadding, portraitArea.y - tinyPadding, 
				portraitArea.width + 2 * tinyPadding, portraitArea.height + 2 * tinyPadding);
			GUI.DrawTexture(hiliteRect, headHiliteFrame);
		}

		GUI.DrawTexture(portraitArea, portraits[portraitNumber], ScaleMode.ScaleToFit);
		// A clear button over the portrait makes the image clickable. A click sets only HairStyle
		// and leaves gender, skin and hair color as they are.
		if ( GUI.Button(portraitArea, string.Empty, clearStyle) )
		{			
			PlaySound(Player.GUI.guiSoundClickButton);
			Player.Character.HairStyle = hairStyle;
		}
	}

	/// <summary>
	/// Screen 5: the character's own CharacterWindow paints the ability controls, and this method
	/// adds only the navigation buttons.
	/// </summary>
	private void ShowAbilityScreen()
	{
		base.OnGUI();
		
		GUIStyle centerStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		
		CharacterWindow characterWindow = (CharacterWindow) Player.Character.gameObject.GetComponent(typeof(CharacterWindow));
		if (characterWindow != null)
			characterWindow.Paint();
			
		PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);
		
		if ( GUI.Button(WindowStyle.LeftButtonGrid(0, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "< Previous", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 4;	
			// Going back returns to the hairstyle screen, so the camera zooms to the head again.
			ZoomCameraIn();
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(1, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Reset", centerStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Player.Character.ResetAbilitiesToDefaultValues();
		}
		// Next appears only once all ability points are spent (zero or fewer remain), so the
		// player cannot move on with points left over.
		if (Player.Character.GetAbilityPoints() <= 0)
		{
			if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Next >", centerStyle))
			{
				PlaySound(Player.GUI.guiSoundClickButton);
				screenNumber = 6;
			}
		}
	}	

	/// <summary>
	/// Screen 6: the character's SkillWindow paints the skill controls, and this method adds the
	/// navigation buttons.
	/// </summary>
	private void ShowSkillScreen()
	{
		base.OnGUI();
		
		GUIStyle centerStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		
		SkillWindow skillWindow = (SkillWindow) Player.Character.gameObject.GetComponent(typeof(SkillWindow));
		if (skillWindow != null)
			skillWindow.Paint();
		
		PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);
		
		if ( GUI.Button(WindowStyle.LeftButtonGrid(0, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "< Previous", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 5;
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(1, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Reset", centerStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			// Reset clears the action bar as well as the skill values.
			Player.Character.ResetSkillsToDefaultValues();
			Player.HUD.ActionBar.Clear();
		}
		// Next needs every skill point spent, the same rule as the ability screen.
		if (Player.Character.GetSkillPoints() <= 0)
		{
			if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Next >", centerStyle))
 			{
				PlaySound(Player.GUI.guiSoundClickButton);
				screenNumber = 7;
			}
		}
	}
	
	/// <summary>
	/// Screen 7: two buttons show the current names. Tapping one opens the platform touch keyboard
	/// seeded with that name and records which field it edits in keyboardState.
	/// </summary>
	private void ShowNameScreen()
	{
		base.OnGUI();
		
		GUIStyle nameStyle = GUI.skin.GetStyle("Char_NameText");
		GUIStyle centerStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		DrawHeader();

		PaintTitleCenter(WindowStyle.LeftText(listLeft, 0), "Character Name");
		
		textTop = WindowStyle.TitleHeight;
		GUI.Label(WindowStyle.LeftText(listLeft, textTop), "Enter your name.", nameStyle);
		textTop += WindowStyle.TextHeight;
		if (GUI.Button(WindowStyle.LeftButtonGrid(0, 2, listLeft, textTop), Player.Character.firstName, centerStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			keyboardState = 1;
			keyboard = TouchScreenKeyboard.Open(Player.Character.firstName, TouchScreenKeyboardType.Default, false, false, false);
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, listLeft, textTop), Player.Character.lastName, centerStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			keyboardState = 2;
			keyboard = TouchScreenKeyboard.Open(Player.Character.lastName, TouchScreenKeyboardType.Default, false, false, false);
		}
		textTop += WindowStyle.ButtonHeight;
		Vector2 size = nameStyle.CalcSize(new GUIContent("First name"));
		Rect r = WindowStyle.LeftButtonGrid(0, 2, listLeft, textTop);
		// Centers the "First name" caption under the first button. With r.width 300 and a text
		// width of 80, it starts at listLeft + 150 − 40 = listLeft + 110; the "Last name" caption
		// does the same from the second button's r.x.
		int left = listLeft + (int)(r.width / 2f) - (int)(size.x / 2f);
		GUI.Label(WindowStyle.LeftText(left, textTop), "First name", nameStyle);
		size = nameStyle.CalcSize(new GUIContent("Last name"));
		r = WindowStyle.LeftButtonGrid(1, 2, listLeft, textTop);
		left = (int)r.x + (int)(r.width / 2f) - (int)(size.x / 2f);
		GUI.Label(WindowStyle.LeftText(left, textTop), "Last name", nameStyle);
		
		// keyboard state machine
		if (keyboard != null) 
		{
			// While a field is being edited, the keyboard text is cut to 16 characters and copied
			// into that name on every paint, so the name on screen follows the typing. Once the
			// keyboard reports done, the state returns to 0 and later text is no longer copied.
			if (keyboardState == 1 || keyboardState == 2) 
			{
				if (keyboard.text.Length > 16) keyboard.text = keyboard.text.Substring(0, 16);
			}
			if (keyboardState == 1) Player.Character.firstName = keyboard.text;
			if (keyboardState == 2) Player.Character.lastName = keyboard.text;
			if (keyboard.done) keyboardState = 0;
		}

		if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "< Previous", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			keyboardState = 0;
			screenNumber = 6;	
		}
		
		// Moving on requires both names to be non-empty.
		if (IsPlayerNameValid())
		{
			if (CanShowNagScreen())
			{
				if ( GUI.Button(WindowStyle.LeftButtonGrid(2, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Next >", centerStyle) )
				{
					PlaySound(Player.GUI.guiSoundClickButton);
					InitializeNagScreen();
					screenNumber = 9;	
				}
			}
			else
			{
				if ( GUI.Button(WindowStyle.LeftButtonGrid(2, 3, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Play", centerStyle) )
				{
					PlaySound(Player.GUI.guiSoundClickButton);
					PlayGameWithPack(null);
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the string.IsNullOrEmpty test to each name; only the name screen's forward button
	/// uses it.
	/// </summary>
	private bool IsPlayerNameValid()
	{
		if (Player.Character.firstName == null || Player.Character.firstName == string.Empty) return false;
		if (Player.Character.lastName == null || Player.Character.lastName == string.Empty) return false;
		return true;
	}
	
	/// <summary>
	/// Replaces both names with the gender defaults if either is null or empty, so play starts with
	/// both names filled.
	/// </summary>
	private void ValidatePlayerName()
	{
		if (Player.Character.firstName == null || Player.Character.firstName == string.Empty 
			|| Player.Character.lastName == null || Player.Character.lastName == string.Empty) SetDefaultName();
	}
	
	/// <summary>
	/// Screen 9: shows TalkTable entry 48 in a box sized by CalcHeight to the row width. Its
	/// buttons lead to the pack choice, back a screen, or straight into play without a pack.
	/// </summary>
	private void ShowNagScreen()
	{
		base.OnGUI();

		GUIStyle centerStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle boxStyle = GUI.skin.GetStyle("Dflt_Box");

		DrawHeader();
		
		PaintTitleCenter(WindowStyle.LeftText(listLeft, 0), "Starter Packs");
		textTop = WindowStyle.TitleHeight;
		GUIContent content = new GUIContent(TalkTable.Get(48));
		int height = (int) boxStyle.CalcHeight(content, rowWidth);
		GUI.Box(new Rect(listLeft, textTop, rowWidth, height), content, boxStyle);
		
		int top = Screen.height - 3 * (WindowStyle.ButtonHeight);
		if (GUI.Button(WindowStyle.LeftButton(listLeft, top), "Choose Starter Pack", centerStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 11;
		}
		
		if ( GUI.Button(WindowStyle.LeftButtonGrid(0, 2, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "< Previous", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			// Previous goes back to where the player came from: the name screen, or the
			// pre-generated list after the default character is rebuilt.
			if (isUsingPregenChar)
			{
				CreateDefaultCharacter();
				screenNumber = 8;
			}
			else
			{
				screenNumber = 7;
			}
		}
		if ( GUI.Button(WindowStyle.LeftButtonGrid(1, 2, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Play", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			PlayGameWithPack(null);
		}
	}

	/// <summary>
	/// Screen 11: three pack buttons, each showing the pack's price until it is licensed and a
	/// checkmark once it is. Choosing one records its product code, dresses the character in that
	/// pack's clothes as a preview and plays a reaction animation.
	/// </summary>
	private void ShowStarterPackScreen()
	{
		base.OnGUI();
		
		GUIStyle centerStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle hiliteStyle = GUI.skin.GetStyle("Dflt_ButtonCenterHilite");
		GUIStyle nameStyle = GUI.skin.GetStyle("Char_NameText");

		DrawHeader();
		
		PaintTitleCenter(WindowStyle.LeftText(listLeft, 0), "Starter Packs");
		GUI.Label(WindowStyle.LeftText(listLeft, WindowStyle.TitleHeight), "Choose a Starter Pack.", nameStyle);
		
		textTop = WindowStyle.TitleHeight;
		GUIStyle style;
		// With ButtonHeight 40 and Padding 5, the first row's top is Screen.height − 200 − 20, and
		// each later row sits 45 pixels lower.
		int top = Screen.height - 5 * (WindowStyle.ButtonHeight) - 4 * WindowStyle.Padding;

		style = (selectedStarterPacker == Constants.IAP_PRODUCT_CODE_WARRIOR)
			? hiliteStyle : centerStyle;
		if (GUI.Button(WindowStyle.LeftButton(listLeft, top), 
				GetNagButtonName("Warrior Pack", Constants.IAP_PRODUCT_CODE_WARRIOR), style))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			selectedStarterPacker = Constants.IAP_PRODUCT_CODE_WARRIOR;
			Player.Character.Armour = warriorPackClothes;
			StartCoroutine(PlayOneShotAnimation(ConversationAnimationType.Victory));
		}
		if (LicenseEngine.GetIsLicensed(Constants.IAP_PRODUCT_CODE_WARRIOR))
		{
			PaintCheckmarkIcon(listLeft, top, rowWidth, WindowStyle.ButtonHeight);
		}

		top += WindowStyle.ButtonHeight + WindowStyle.Padding;
		style = (selectedStarterPacker == Constants.IAP_PRODUCT_CODE_ROGUE)
			? hiliteStyle : centerStyle;
		if (GUI.Button(WindowStyle.LeftButton(listLeft, top), 
				GetNagButtonName("Rogue Pack", Constants.IAP_PRODUCT_CODE_ROGUE), style))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			selectedStarterPacker = Constants.IAP_PRODUCT_CODE_ROGUE;
			Player.Character.Armour = roguePackClothes;
			StartCoroutine(PlayOneShotAnimation(ConversationAnimationType.Nervous));
		}
		if (LicenseEngine.GetIsLicensed(Constants.IAP_PRODUCT_CODE_ROGUE))
		{
			PaintCheckmarkIcon(listLeft, top, rowWidth, WindowStyle.ButtonHeight);
		}

		top += WindowStyle.ButtonHeight + WindowStyle.Padding;
		style = (selectedStarterPacker == Constants.IAP_PRODUCT_CODE_ARCANE)
			? hiliteStyle : centerStyle;
		if (GUI.Button(WindowStyle.LeftButton(listLeft, top), 
				GetNagButtonName("Mage Pack", Constants.IAP_PRODUCT_CODE_ARCANE), style))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			selectedStarterPacker = Constants.IAP_PRODUCT_CODE_ARCANE;
			Player.Character.Armour = arcanePackClothes;
			StartCoroutine(PlayOneShotAnimation(ConversationAnimationType.DustOff));
		}
		if (LicenseEngine.GetIsLicensed(Constants.IAP_PRODUCT_CODE_ARCANE))
		{
			PaintCheckmarkIcon(listLeft, top, rowWidth, WindowStyle.ButtonHeight);
		}

		if ( GUI.Button(WindowStyle.LeftButtonGrid(0, 2, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "< Previous", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			// Going back clears the choice and restores startingClothes, so the preview outfit
			// does not carry over.
			if (selectedStarterPacker != null)
			{
				selectedStarterPacker = null;
				Player.Character.Armour = startingClothes;
			}
			screenNumber = 9;
		}
		if ( GUI.Button(WindowStyle.LeftButtonGrid(1, 2, listLeft, Screen.width, naviButtonTop, naviButtonHeight), "Play", centerStyle) )
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			// selectedStarterPacker may be null here, and then no purchase is attempted.
			PlayGameWithPack(selectedStarterPacker);
		}
	}

	/// <summary>
	/// Right-aligns a square icon of size GetIconSize(32) inside the given row and centers it
	/// vertically; with a row height of 40 and a size of 32, its top is top + 4.
	/// </summary>
	private void PaintCheckmarkIcon(int left, int top, int width, int height)
	{
		int size = WindowStyle.GetIconSize(32);
		Rect r = new Rect(left + width - size, top +(height - size) / 2, size, size);
		GUI.DrawTexture(r, checkmarkIcon);
	}

	private bool CanShowNagScreen()
	{
		return true; // use to test if you want to show start pack
	}
	
	/// <summary>
	/// Appends ": " and the product's price only while the code is unlicensed and LicenseEngine
	/// returns a product for it; otherwise it returns the plain prefix.
	/// </summary>
	private string GetNagButtonName(string prefix, string code)
	{
		string str = prefix;

		if (!LicenseEngine.GetIsLicensed(code))
		{
			LicenseProduct product = LicenseEngine.GetProduct(code);
			if (product != null) str += ": " + product.Price;
		}
		
		return str;
	}
	
	/// <summary>
	/// Starts a purchase when an unlicensed pack was chosen, then starts Play at once without
	/// waiting; Play itself polls the license.
	/// </summary>
	private void PlayGameWithPack(string productIdentifier)
	{
		if (productIdentifier != null && !LicenseEngine.GetIsLicensed(productIdentifier))
		{
			// attempt to purchase license
			LicenseEngine.BuyLicense(productIdentifier, null);
		}
		StartCoroutine(Play(productIdentifier));
		return;
	}
	
	/// <summary>
	/// Screen 10, which Play sets just before loading: the window paints only a black screen.
	/// </summary>
	private void ShowLoadScreen()
	{
		base.OnGUI();
		PaintBlackScreen();
	}
	
	/// <summary>
	/// Runs before each switch to screen 9: it changes the music and has the character bow.
	/// </summary>
	private void InitializeNagScreen()
	{
		StartMenu startMenu = GetStartMenu();
		startMenu.MusicPlay(3);
		StartCoroutine(PlayOneShotAnimation(ConversationAnimationType.Bow));
	}

	/// <summary>
	/// Waits 0.1 seconds, then asks the character to play the conversation animation; callers start
	/// it with StartCoroutine so painting goes on meanwhile.
	/// </summary>
	private IEnumerator PlayOneShotAnimation(ConversationAnimationType animationType)
	{
		yield return new WaitForSeconds(0.1f);
		Player.Character.Animations.PlayConversationAnimation(animationType);
	}

	/// <summary>
	/// Fades to black, stops any level music and waits 0.3 seconds. For an unlicensed pack it then
	/// polls the license up to four times, waiting 0.5 seconds after each failed check as i runs 3,
	/// 2, 1, 0. At most 2 seconds pass before loading goes ahead, whether or not the purchase
	/// finished.
	/// </summary>
	private IEnumerator Play(string productIdentifier)
	{
		FadeScreenToBlack();
		if (Level.CurrentLevel != null) 
			Level.CurrentLevel.MusicStop(0.3f);
		
		yield return new WaitForSeconds(0.3f);
		
		// if productIdentifier was specified, wait at most 2 seconds
		// for the license to change from unlicensed to licensed
		if (productIdentifier != null && !LicenseEngine.GetIsLicensed(productIdentifier))
		{
			for (int i = 3; i >= 0; i--)
			{
				if (LicenseEngine.GetIsLicensed(productIdentifier))
					break;
				yield return new WaitForSeconds(0.5f);
			}
		}

		// Screen 10 is set before the character is stocked and the level requested, so the window
		// paints black while loading runs.
		screenNumber = 10;
		InitializeCharacter(productIdentifier);
		LoadScreen.QueueCinematic("cinematic0");
		Game.Play("AR1000", "WP_1000_FROM_START");
		Close();
		Player.HUD.Visible = false;
		
		// Re-enable this component.
		enabled = true;
	}

	/// <summary>
	/// Turns the created character into a starting player. Empty names are filled, the character is
	/// initialized and given starting coins, and the preview armour and inventory are cleared.
	/// Fixed items are then added, with extra gear chosen by skill ranks and by the selected pack.
	/// </summary>
	private void InitializeCharacter(string productIdentifier)
	{
		ValidatePlayerName();
		Player.Character.Initialize();
		Player.Character.ApplyCoins(Rules.GetStartingCoins());
		Player.Character.Armour = null;
		Player.Inventory.Clear();

		// Select the Starter Pack only if it was purchased.
		if (productIdentifier != null && LicenseEngine.GetIsLicensed(productIdentifier))
		{
			// SelectedStarterPack is written only when the pack's license is confirmed at this
			// point; otherwise it keeps whatever value it already holds.
			SelectedStarterPack = productIdentifier;
		}
		// Every start gets three it_po_healing, one it_po_antidote and an equipped it_rg_crown,
		// whatever the skills or pack.
		Player.Inventory.AddInventoryItem("it_po_healing");
		Player.Inventory.AddInventoryItem("it_po_healing");
		Player.Inventory.AddInventoryItem("it_po_healing");
		Player.Inventory.AddInventoryItem("it_po_antidote");
		Player.Inventory.AddInventoryItem("it_rg_crown");
		InventoryItem crown = Player.Inventory.GetInventoryItem("it_rg_crown");
		if (crown != null) crown.Equip();
		
		if (Player.Character.GetSkillRank(SkillType.Trap) > 0) 
		{
			Player.Inventory.AddInventoryItem("it_kt_trap");
			Player.Inventory.AddInventoryItem("it_kt_trap");
			Player.Inventory.AddInventoryItem("it_kt_trap");
		}
		// The buckler is added and equipped only with a Shield rank above 0, and never for the
		// warrior pack.
		if (Player.Character.GetSkillRank(SkillType.Shield) > 0 && SelectedStarterPack != Constants.IAP_PRODUCT_CODE_WARRIOR) 
		{
			Player.Inventory.AddInventoryItem("it_sh_buckler1");
			InventoryItem buckler = Player.Inventory.GetInventoryItem("it_sh_buckler1");
			if (buckler != null) buckler.Equip();
		}
		// The leather armour is added and equipped only when no pack is selected.
		if (SelectedStarterPack == null) 
		{
			Player.Inventory.AddInventoryItem("it_ar_leather_northern");
			InventoryItem northern = Player.Inventory.GetInventoryItem("it_ar_leather_northern");
			if (northern != null) northern.Equip();
		}
		// One weapon is added per trained weapon skill, and with none trained a longsword is
		// added, so at least one weapon is always placed in the inventory.
		if (Player.Character.GetSkillRank(SkillType.Axe) > 0) Player.Inventory.AddInventoryItem("it_wp_handaxe");
		if (Player.Character.GetSkillRank(SkillType.Bow) > 0) Player.Inventory.AddInventoryItem("it_wp_longbow");
		if (Player.Character.GetSkillRank(SkillType.Club) > 0) Player.Inventory.AddInventoryItem("it_wp_club");
		if (Player.Character.GetSkillRank(SkillType.Knife) > 0) Player.Inventory.AddInventoryItem("it_wp_dagger");
		if (Player.Character.GetSkillRank(SkillType.Sword) > 0) Player.Inventory.AddInventoryItem("it_wp_longsword");
		if (Player.Character.GetSkillRank(SkillType.Axe) == 0 
			&& Player.Character.GetSkillRank(SkillType.Bow) == 0
			&& Player.Character.GetSkillRank(SkillType.Club) == 0
			&& Player.Character.GetSkillRank(SkillType.Knife) == 0
			&& Player.Character.GetSkillRank(SkillType.Sword) == 0) 
		{
			Player.Inventory.AddInventoryItem("it_wp_longsword");
		}
		// Except with the arcane or rogue pack, the first weapon found in the order longsword,
		// longbow, handaxe, club, dagger is equipped and DrawWeapons(false, false) is called. A
		// character trained in Bow and Knife gets the longbow equipped, and the dagger stays in
		// the inventory.
		if (SelectedStarterPack != Constants.IAP_PRODUCT_CODE_ARCANE &&
			  SelectedStarterPack != Constants.IAP_PRODUCT_CODE_ROGUE)
        {
            InventoryItem weapon = null;
			if (weapon == null)
				weapon = Player.Inventory.GetInventoryItem("it_wp_longsword");
			if (weapon == null) 
				weapon = Player.Inventory.GetInventoryItem("it_wp_longbow");
			if (weapon == null) 
				weapon = Player.Inventory.GetInventoryItem("it_wp_handaxe");
			if (weapon == null) 
				weapon = Player.Inventory.GetInventoryItem("it_wp_club");
			if (weapon == null) 
				weapon = Player.Inventory.GetInventoryItem("it_wp_dagger");
			if (weapon != null) 
			{
				weapon.Equip();
				Player.Character.DrawWeapons(false, false);
			}
		}
	}
	
	/// <summary>
	/// Flips y to turn the touch position into GUI coordinates, since touch positions start at the
	/// bottom-left and GUI rectangles at the top-left. A finger that touches the left strip is
	/// marked and keeps feeding movementData until it ends, even after it leaves the strip, and on
	/// release its flick flag goes to EndSwipe. Screens 5 and 6 ignore swipes entirely.
	/// </summary>
	public void HandleSwipe(WindowFinger f)
	{
		// do not rotate in abilities or skills screen
		if (screenNumber == 5 || screenNumber == 6) return;
		
		float x = f.touch.position.x;
		float y = Screen.height - f.touch.position.y;
		Vector2 p = new Vector2(x, y);
		bool inArea = IsTouchInWindow(p, 0, 0, bgLeft, Screen.height);
		if (inArea)	f.touchedInWindow = true;
		if (f.touchedInWindow) movementData.ProcessSwipe(f.touch);		
		if (f.ended && f.touchedInWindow) movementData.EndSwipe(f.flick);
		
	}
	
	/// <summary>
	/// Ends any swipe in movementData without a flick.
	/// </summary>
	public void RemoveSwipe()
	{
		movementData.EndSwipe(false);
	}

	/// <summary>
	/// Runs cameraCreation.CameraMove from mainCamera toward headCamera as a coroutine on this
	/// window; it is used on the way into the hairstyle screen.
	/// </summary>
	private void ZoomCameraIn()
	{
		StartCoroutine(cameraCreation.CameraMove(mainCamera, headCamera, 1.25f));
	}
	
	/// <summary>
	/// Counterpart toward bodyCamera, used when leaving screen 4 in either direction.
	/// </summary>
	private void ZoomCameraOut()
	{
		StartCoroutine(cameraCreation.CameraMove(mainCamera, bodyCamera, 1.25f));
	}
}
