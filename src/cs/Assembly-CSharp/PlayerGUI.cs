using UnityEngine;

/// <summary>
/// The player's windows (Player.GUI, on "/Player"): the skin, fonts, textures and sounds they share, and the openers
/// that show each window, which lives as a component on the same object.
/// </summary>
public class PlayerGUI : MonoBehaviour
{
	public GUISkin guiSkin;
	public GUISkin guiSkinHD;
	public Font normalFont;
	public Font normalFontHD;
	public Font numbersFont;
	public Font numbersFontHD;

	public Texture guiBackgroundBlack;
	public Texture guiBackgroundDark;
	public Texture guiEdgeDark;
	public Texture guiEdgeLight;
	public Texture guiOverlayRed;

	public AudioClip guiSoundClickButton;
	public AudioClip guiSoundClickTab;
	public AudioClip guiSoundCodexAdded;
	public AudioClip guiSoundFail;
	public AudioClip guiSoundLevelup;
	public AudioClip guiSoundOpenWindow;
	public AudioClip guiSoundSetTrap;
	public AudioClip guiSoundStealthEnter;
	public AudioClip guiSoundStealthExit;
	public AudioClip guiSoundTutorial;

	/// <summary>
	/// Paints with the skin made for the screen's resolution.
	/// </summary>
	public void SetGuiSkin()
	{
		GUISkin skin = IsHighResolution() ? guiSkinHD : guiSkin;
		if (skin != null)
		{
			GUI.skin = skin;
		}
	}

	/// <summary>
	/// The font of HUD messages for the screen's resolution.
	/// </summary>
	public Font GetNormalFont()
	{
		return IsHighResolution() ? normalFontHD : normalFont;
	}

	/// <summary>
	/// The font of HUD numbers for the screen's resolution.
	/// </summary>
	public Font GetNumbersFont()
	{
		return IsHighResolution() ? numbersFontHD : numbersFont;
	}

	private bool IsHighResolution()
	{
		return WindowStyle.Multiplier >= 2;
	}

	/// <summary>
	/// The window that a navigation bar tab opens.
	/// </summary>
	public Window GetWindow(WindowType type)
	{
		switch (type)
		{
			case WindowType.Inventory: return (Window)GetComponent(typeof(InventoryWindow));
			case WindowType.Character: return (Window)GetComponent(typeof(CharacterWindow));
			case WindowType.Skill: return (Window)GetComponent(typeof(SkillWindow));
			case WindowType.Journal: return (Window)GetComponent(typeof(JournalWindow));
			case WindowType.Codex: return (Window)GetComponent(typeof(CodexWindow));
			case WindowType.AreaMap: return (Window)GetComponent(typeof(AreaMapWindow));
			default: return (Window)GetComponent(typeof(OptionsWindow));
		}
	}

	/// <summary>
	/// Opens the window of a navigation bar tab.
	/// </summary>
	public void ShowWindow(WindowType type)
	{
		switch (type)
		{
			case WindowType.Inventory: ShowInventoryWindow(); break;
			case WindowType.Character: ShowCharacterSheetWindow(); break;
			case WindowType.Skill: ((SkillWindow)GetWindow(type)).Show(); break;
			case WindowType.Journal: ((JournalWindow)GetWindow(type)).Show(); break;
			case WindowType.Codex: ((CodexWindow)GetWindow(type)).Show(); break;
			case WindowType.AreaMap: ((AreaMapWindow)GetWindow(type)).Show(); break;
			default: ShowOptionsWindow(); break;
		}
	}

	/// <summary>
	/// Shows an alert (talk table title and text) after a delay.
	/// </summary>
	public void ShowAlertWindow(int tlkTitle, int tlkText, float delay)
	{
		AlertWindow window = (AlertWindow)GetComponent(typeof(AlertWindow));
		window.Show(tlkTitle, tlkText, delay);
	}

	/// <summary>
	/// Shows the character sheet.
	/// </summary>
	public void ShowCharacterSheetWindow()
	{
		CharacterWindow window = (CharacterWindow)GetComponent(typeof(CharacterWindow));
		window.Show();
	}

	/// <summary>
	/// Shows a companion's statistics.
	/// </summary>
	public void ShowCompanionStatsWindow(Companion companion)
	{
		CompanionStatsWindow window = (CompanionStatsWindow)GetComponent(typeof(CompanionStatsWindow));
		window.Show(companion);
	}

	/// <summary>
	/// Shows the companion chooser before travelling on a map sheet.
	/// </summary>
	public void ShowCompanionWindow(int mapNumber, int selectedCompanion)
	{
		CompanionWindow window = (CompanionWindow)GetComponent(typeof(CompanionWindow));
		window.Show(mapNumber, selectedCompanion);
	}

	/// <summary>
	/// Shows what a container holds.
	/// </summary>
	public void ShowContainerWindow(Container container)
	{
		ContainerWindow window = (ContainerWindow)GetComponent(typeof(ContainerWindow));
		window.Show(container);
	}

	/// <summary>
	/// Starts a conversation with a speaker.
	/// </summary>
	public void ShowConversationWindow(GameObject speaker, Camera cam, Conversation conversation, bool fade)
	{
		ConversationWindow window = (ConversationWindow)GetComponent(typeof(ConversationWindow));
		window.Show(speaker, cam, conversation, fade);
	}

	/// <summary>
	/// Shows the death screen.
	/// </summary>
	public void ShowDeathWindow()
	{
		DeathWindow window = (DeathWindow)GetComponent(typeof(DeathWindow));
		window.Show();
	}

	/// <summary>
	/// Shows the debug window, with all its commands or the restricted set.
	/// </summary>
	public void ShowDebugWindow(bool fullAccess)
	{
		DebugWindow window = (DebugWindow)GetComponent(typeof(DebugWindow));
		window.Show(fullAccess);
	}

	/// <summary>
	/// Starts a dice game against a gambler.
	/// </summary>
	public void ShowDiceWindow(Character gambler, Camera cam, string betItem, int betValue)
	{
		DiceWindow window = (DiceWindow)GetComponent(typeof(DiceWindow));
		window.Show(gambler, cam, betItem, betValue);
	}

	/// <summary>
	/// Shows the inventory.
	/// </summary>
	public void ShowInventoryWindow()
	{
		InventoryWindow window = (InventoryWindow)GetComponent(typeof(InventoryWindow));
		window.Show();
	}

	/// <summary>
	/// Shows a sheet of the world map to travel; showAll shows every destination (debug).
	/// </summary>
	public void ShowMapWindow(int mapNumber, bool showAll)
	{
		MapWindow window = (MapWindow)GetComponent(typeof(MapWindow));
		window.Show(mapNumber, showAll);
	}

	/// <summary>
	/// Shows the options.
	/// </summary>
	public void ShowOptionsWindow()
	{
		OptionsWindow window = (OptionsWindow)GetComponent(typeof(OptionsWindow));
		window.Show();
	}

	/// <summary>
	/// Lets the player name a pet.
	/// </summary>
	public void ShowPetWindow(Pet pet)
	{
		PetWindow window = (PetWindow)GetComponent(typeof(PetWindow));
		window.Show(pet);
	}

	/// <summary>
	/// Shows a book, note or sign.
	/// </summary>
	public void ShowReadableWindow(Readable readable)
	{
		ReadableWindow window = (ReadableWindow)GetComponent(typeof(ReadableWindow));
		window.Show(readable);
	}

	/// <summary>
	/// Shows the party's storage chest.
	/// </summary>
	public void ShowStorageWindow(PartyStorageChest chest)
	{
		StorageWindow window = (StorageWindow)GetComponent(typeof(StorageWindow));
		window.Show(chest);
	}

	/// <summary>
	/// Shows the traps the player can set.
	/// </summary>
	public void ShowTrapWindow()
	{
		TrapWindow window = (TrapWindow)GetComponent(typeof(TrapWindow));
		window.Show();
	}

	/// <summary>
	/// Shows a tutorial screen after a delay.
	/// </summary>
	public void ShowTutorialWindow(int screen, float delay)
	{
		TutorialWindow window = (TutorialWindow)GetComponent(typeof(TutorialWindow));
		window.Show(screen, delay);
	}

	/// <summary>
	/// Shows the game settings (from the options).
	/// </summary>
	public void ShowSettingsWindow()
	{
		SettingsWindow window = (SettingsWindow)GetComponent(typeof(SettingsWindow));
		window.Show();
	}

	/// <summary>
	/// Shows the hint guide (from the options).
	/// </summary>
	public void ShowGuideWindow()
	{
		GuideWindow window = (GuideWindow)GetComponent(typeof(GuideWindow));
		window.Show();
	}

	/// <summary>
	/// Shows the help pages (from the options).
	/// </summary>
	public void ShowHelpWindow()
	{
		HelpWindow window = (HelpWindow)GetComponent(typeof(HelpWindow));
		window.Show();
	}

	/// <summary>
	/// Shows the code entry (from the options).
	/// </summary>
	public void ShowCodesWindow()
	{
		CodesWindow window = (CodesWindow)GetComponent(typeof(CodesWindow));
		window.Show();
	}

	/// <summary>
	/// Shows the store of licences (from the options).
	/// </summary>
	public void ShowLicenseWindow()
	{
		LicenseWindow window = (LicenseWindow)GetComponent(typeof(LicenseWindow));
		window.Show();
	}
}
