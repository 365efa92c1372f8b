/*
 * Draws a tabbed settings screen with five pages (graphics, characters, sound, game, controls),
 * chosen by screenNumber. Each page shows labelled buttons or sliders that write straight into
 * Settings. OnGUI picks what to paint: the help page takes priority, then the performance warning,
 * then the tab itself. Show opens the screen as its own window with a Close button that saves
 * Settings and returns to the options window; Paint instead sets Modal and draws it in place,
 * hiding Close. Raising some detail levels runs CanDeviceHandleSettings, and a false result
 * switches to the warning page, whose Reset restores the whole current tab.
 */
using System;
using UnityEngine;

public class SettingsWindow : Window {
	/// <summary>
	/// Index of the visible tab, 0 to 4 in the order of the menu buttons; it also selects the help
	/// text, the device check and the group that ResetSettings restores.
	/// </summary>
	private int screenNumber;
	private bool showHelp, showWarning;
	/// <summary>
	/// Rebuilt on every paint of the graphics tab; Done clears it.
	/// </summary>
	private string screenSizeText;
	
	public void Show() {
		screenNumber = 0;
		showHelp = false;
		showWarning = false;
		// Show always starts on the graphics tab with help and warning closed; not being modal,
		// the menu offers the Close button that saves and leaves.
		Modal = false;
		base.Open();
	}
	
	public void Paint () {
		// Paint draws the window by calling OnGUI directly rather than through Open; setting Modal
		// first hides the Close button in PaintMenuButtons.
		Modal = true;
		OnGUI();
	}
	
	/// <summary>
	/// Returns to the first tab and drops any help or warning page, so the next Paint starts fresh;
	/// unlike Show, it neither opens the window nor changes Modal.
	/// </summary>
	public void Done() {
		screenNumber = 0;
		showHelp = false;
		showWarning = false;
		screenSizeText = null;
	}
	
	protected override void OnGUI () {
		base.OnGUI();
		
		// Help replaces the tab content but keeps the menu buttons, so its Previous button can
		// return; the warning page is drawn without them, leaving only its own Reset and Continue.
		// A screenNumber outside 0 to 4 paints nothing at all, not even the background.
		if( showHelp ) {
			PaintBackground();
			PaintMenuButtons();
			PaintHelpScreen();
		}
		else if( showWarning ) {
			PaintBackground();
			PaintWarningScreen();			
		}
		else {
			// Graphics Window
			if( screenNumber == 0 ) {
				PaintBackground();
				PaintMenuButtons();
				PaintGraphicsScreen();
			}
			// Character Window
			if( screenNumber == 1 ) {
				PaintBackground();
				PaintMenuButtons();
				PaintCharScreen();
			}
			// Audio Window
			if( screenNumber == 2 ) {
				PaintBackground();
				PaintMenuButtons();
				PaintAudioScreen();
			}
			// Game Window
			if( screenNumber == 3 ) {
				PaintBackground();
				PaintMenuButtons();
				PaintGameScreen();
			}
			// Controls Window
			if( screenNumber == 4 ) {
				PaintBackground();
				PaintMenuButtons();
				PaintControlsScreen();
			}
		}
	}
	
	private void PaintBackground() {
		int topOffset = WindowStyle.TitleHeight;

		PaintTopBevelBox(0,0, Screen.width, topOffset);
		// Title bar, dark body and bottom bar are drawn first on every page, so the other widgets
		// paint over them.
		PaintBackground( new Rect( 0, topOffset, Screen.width, Screen.height - topOffset ), Player.GUI.guiBackgroundDark );
		PaintBottomBevelBox( 0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight );
	}
	
	private void PaintMenuButtons() {
		GUIStyle iconStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle iconHiliteStyle = GUI.skin.GetStyle("Dflt_ButtonCenterHilite");
		GUIStyle currentStyle;
		
		int topOffset = WindowStyle.TitleHeight + WindowStyle.Padding;
		
		// Each tab button uses the highlight style when it is the current tab; all five share one
		// row of a five-column grid under the title.
		currentStyle = ( screenNumber == 0 ) ? iconHiliteStyle : iconStyle;
		if( GUI.Button( WindowStyle.LeftButtonGrid(0, 5, 0, topOffset), "Graphics", currentStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 0;
		}
		currentStyle = ( screenNumber == 1 ) ? iconHiliteStyle : iconStyle;
		if( GUI.Button( WindowStyle.LeftButtonGrid(1, 5, 0, topOffset), "Characters", currentStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 1;
		}
		currentStyle = ( screenNumber == 2 ) ? iconHiliteStyle : iconStyle;
		if( GUI.Button( WindowStyle.LeftButtonGrid(2, 5, 0, topOffset), "Sound", currentStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 2;
		}
		currentStyle = ( screenNumber == 3 ) ? iconHiliteStyle : iconStyle;
		if( GUI.Button( WindowStyle.LeftButtonGrid(3, 5, 0, topOffset), "Game", currentStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 3;
		}
		currentStyle = ( screenNumber == 4 ) ? iconHiliteStyle : iconStyle;
		if( GUI.Button( WindowStyle.LeftButtonGrid(4, 5, 0, topOffset), "Controls", currentStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNumber = 4;
		}
		
		// Slot 0 of the three-column bottom row toggles help: Help opens it, and while help is
		// open the same place shows a wider Previous button that returns to the tab.
		if( !showHelp ) {
			int buttonTop = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
			if( GUI.Button( WindowStyle.LeftButtonGrid(0, 3, WindowStyle.Padding, buttonTop), "Help", iconStyle ) ) {
				PlaySound(Player.GUI.guiSoundClickButton);
				showHelp = true;
			}
		}
		else {
			int buttonTop = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
			int buttonWidth = WindowStyle.PixelsWide(0.3f);
			int leftMargin = WindowStyle.Padding;

			if( GUI.Button( new Rect(leftMargin, buttonTop, buttonWidth, WindowStyle.ButtonHeight), "< Previous", iconStyle ) ) {
				PlaySound(Player.GUI.guiSoundClickButton);
				showHelp = false;
			}
		}
		
		int buttonTop1 = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
		// Reset restores only the settings of the current tab; see ResetSettings.
		if( GUI.Button( WindowStyle.LeftButtonGrid(1, 3, WindowStyle.Padding, buttonTop1), "Reset", iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			ResetSettings();
		}
		
		// Close runs Settings.Save before closing and reopening the options window.
		if( !Modal ) {
			int buttonTop2 = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
			if( GUI.Button( WindowStyle.LeftButtonGrid(2, 3, WindowStyle.Padding, buttonTop2), "Close", iconStyle ) ) {
				PlaySound(Player.GUI.guiSoundClickButton);
				Settings.Save();
				Close();
				Player.GUI.ShowOptionsWindow();
			}
		}
	}
	
	private void PaintGraphicsScreen() {
		GUIStyle rightLabelStyle = GUI.skin.GetStyle("Dflt_LabelRight");
		GUIStyle iconStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		
		PaintTitleCenter( WindowStyle.CenterText(0), "Graphics Settings" );
		
		// Row indexes pair each right-aligned label with the control drawn at the same index in
		// the 0.55 column below.
		GUI.Label( WindowStyle.ButtonColumn(0, 0.15f, 0.3f, 0.3f), "Textures Detail:", rightLabelStyle );
		GUI.Label( WindowStyle.ButtonColumn(1, 0.15f, 0.3f, 0.3f), "Graphics Detail:", rightLabelStyle );
		GUI.Label( WindowStyle.ButtonColumn(2, 0.15f, 0.3f, 0.3f), "Lighting Detail:", rightLabelStyle );
		
		if( GUI.Button( WindowStyle.ButtonColumn(0, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.TextureDetail), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			// Each click replaces the value with the result of Settings.IncrementSetting; texture
			// detail is the one graphics setting not checked against the device.
			Settings.TextureDetail = Settings.IncrementSetting(Settings.TextureDetail);
		}
		
		if( GUI.Button( WindowStyle.ButtonColumn(1, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.GraphicDetail), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.GraphicDetail = Settings.IncrementSetting(Settings.GraphicDetail);
			// Checked after the change, so the warning appears as soon as the new combination is
			// too demanding; the setting stays changed unless Reset is chosen.
			if( !CanDeviceHandleSettings() ) {
				showWarning = true;
			}
		}
		
		if( GUI.Button( WindowStyle.ButtonColumn(2, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.LightingDetail), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.LightingDetail = Settings.IncrementSetting(Settings.LightingDetail);
			if( !CanDeviceHandleSettings() ) {
				showWarning = true;
			}
		}
		
		GUIStyle leftLabelStyle = GUI.skin.GetStyle("Dflt_Label");
		// Shows screen resolution and icon size multiplier, e.g. 1024x768-1.5, just above the
		// bottom buttons.
		screenSizeText = Screen.width + "x" + Screen.height + "-" + WindowStyle.GetIconSizeMultiplier();
		int yPos = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight + WindowStyle.TextHeight);
		GUI.Label( WindowStyle.LeftText(0, yPos), screenSizeText, leftLabelStyle );
	}
	
	private void PaintAudioScreen() {
		GUIStyle rightLabelStyle = GUI.skin.GetStyle("Dflt_LabelRight");
		GUIStyle iconStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		PaintTitleCenter( WindowStyle.CenterText(0), "Sound Settings" );
		
		GUI.Label( WindowStyle.ButtonColumn(0, 0.15f, 0.3f, 0.3f), "Music:", rightLabelStyle );
		GUI.Label( WindowStyle.ButtonColumn(1, 0.15f, 0.3f, 0.3f), "Music Volume:", rightLabelStyle );
		GUI.Label( WindowStyle.ButtonColumn(2, 0.15f, 0.3f, 0.3f), "Master Volume:", rightLabelStyle );
		
		if( GUI.Button( WindowStyle.ButtonColumn(0, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.Music), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.Music = Settings.IncrementSetting(Settings.Music);
		}
		
		Rect musicRect = GetHorizontalSliderRect(WindowStyle.ButtonColumn(1, 0.55f, 0.3f, 0.3f));
		// HorizontalSlider returns the dragged value each frame, so the volume is written straight
		// back to Settings, kept within 0 to 1.
		Settings.MusicVolume = GUI.HorizontalSlider( musicRect, Settings.MusicVolume, 0.0f, 1.0f );
		
		Rect masterRect = GetHorizontalSliderRect(WindowStyle.ButtonColumn(2, 0.55f, 0.3f, 0.3f));
		Settings.Volume = GUI.HorizontalSlider( masterRect, Settings.Volume, 0.0f, 1.0f );
	}
	
	private void PaintGameScreen() {
		GUIStyle rightLabelStyle = GUI.skin.GetStyle("Dflt_LabelRight");
		GUIStyle iconStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		
		PaintTitleCenter( WindowStyle.CenterText(0), "Game Settings" );
		
		GUI.Label( WindowStyle.ButtonColumn(0, 0.15f, 0.3f, 0.3f), "Difficulty:", rightLabelStyle );
		GUI.Label( WindowStyle.ButtonColumn(1, 0.15f, 0.3f, 0.3f), "Auto Focus Camera:", rightLabelStyle );
		GUI.Label( WindowStyle.ButtonColumn(2, 0.15f, 0.3f, 0.3f), "Combat Details:", rightLabelStyle );

		// Debug mode gets a fourth row, both label and button, only when Constants.DEBUG_ALLOWED
		// is set.
		if( Constants.DEBUG_ALLOWED ) {
			GUI.Label( WindowStyle.ButtonColumn(3, 0.15f, 0.3f, 0.3f), "Debug Mode:", rightLabelStyle );
		}
		
		if( GUI.Button( WindowStyle.ButtonColumn(0, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.Difficulty), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.Difficulty = Settings.IncrementSetting(Settings.Difficulty);
		}
		
		if( GUI.Button( WindowStyle.ButtonColumn(1, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.CameraAutoFocus), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.CameraAutoFocus = Settings.IncrementSetting(Settings.CameraAutoFocus);
		}
		
		if( GUI.Button( WindowStyle.ButtonColumn(2, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.Verbose), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.Verbose = Settings.IncrementSetting(Settings.Verbose);
		}

		if( Constants.DEBUG_ALLOWED ) {
			if( GUI.Button( WindowStyle.ButtonColumn(3, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.DebugMode), iconStyle ) ) {
				PlaySound(Player.GUI.guiSoundClickButton);
				Settings.DebugMode = Settings.IncrementSetting(Settings.DebugMode);
			}
		}
	}

	private void PaintControlsScreen() {
		GUIStyle rightLabelStyle = GUI.skin.GetStyle("Dflt_LabelRight");
		GUIStyle iconStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		
		PaintTitleCenter( WindowStyle.CenterText(0), "Controls Settings" );
		
		GUI.Label( WindowStyle.ButtonColumn(0, 0.15f, 0.3f, 0.3f), "Touch Movement:", rightLabelStyle );
		GUI.Label( WindowStyle.ButtonColumn(1, 0.15f, 0.3f, 0.3f), "Auto Quick Bar:", rightLabelStyle );
		GUI.Label( WindowStyle.ButtonColumn(2, 0.15f, 0.3f, 0.3f), "Companion Distance:", rightLabelStyle );

		if( GUI.Button( WindowStyle.ButtonColumn(0, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.TouchMovement), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.TouchMovement = Settings.IncrementSetting(Settings.TouchMovement);
		}
		
		if( GUI.Button( WindowStyle.ButtonColumn(1, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.RollQuickBar), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.RollQuickBar = Settings.IncrementSetting(Settings.RollQuickBar);
		}
		
		Rect companionRect = GetHorizontalSliderRect(WindowStyle.ButtonColumn(2, 0.55f, 0.3f, 0.3f));
		// Companion distance slides between 2 and 4; ResetSettings puts it back to 2.
		Settings.CompanionDistance = GUI.HorizontalSlider( companionRect, Settings.CompanionDistance, 2.0f, 4.0f );
	}
	
	private void PaintCharScreen() {
		GUIStyle rightLabelStyle = GUI.skin.GetStyle("Dflt_LabelRight");
		GUIStyle iconStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		
		PaintTitleCenter( WindowStyle.CenterText(0), "Character Settings" );
		
		GUI.Label( WindowStyle.ButtonColumn(0, 0.15f, 0.3f, 0.3f), "Character Detail:", rightLabelStyle );
		GUI.Label( WindowStyle.ButtonColumn(1, 0.15f, 0.3f, 0.3f), "Shadows Detail:", rightLabelStyle );
		GUI.Label( WindowStyle.ButtonColumn(2, 0.15f, 0.3f, 0.3f), "Animation Detail:", rightLabelStyle );
		
		if( GUI.Button( WindowStyle.ButtonColumn(0, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.CharacterDetail), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.CharacterDetail = Settings.IncrementSetting(Settings.CharacterDetail);
			// Character and shadow detail can trigger the warning; animation detail cannot.
			if( !CanDeviceHandleSettings() ) {
				showWarning = true;
			}
		}
		
		if( GUI.Button( WindowStyle.ButtonColumn(1, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.ShadowDetail), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.ShadowDetail = Settings.IncrementSetting(Settings.ShadowDetail);
			if( !CanDeviceHandleSettings() ) {
				showWarning = true;
			}
		}
		
		if( GUI.Button( WindowStyle.ButtonColumn(2, 0.55f, 0.3f, 0.3f), Settings.GetSettingName(Settings.AnimationDetail), iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			Settings.AnimationDetail = Settings.IncrementSetting(Settings.AnimationDetail);
		}
	}
	
	private void PaintWarningScreen() {
		GUIStyle boxStyle = GUI.skin.GetStyle("Menu_box");
		GUIStyle iconStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		
		PaintTitleCenter( WindowStyle.CenterText(0), "Warning" );
		
		int boxTop = WindowStyle.TitleHeight + WindowStyle.Padding;
		// The box is four text lines tall, and the Reset and Continue buttons sit directly under
		// it in the middle two slots of a four-column row.
		int boxHeight = 4 * WindowStyle.TextHeight;
		Rect boxRect = new Rect( WindowStyle.Padding, boxTop, Screen.width - 2 * WindowStyle.Padding, boxHeight );
		GUI.Box( boxRect, GetWarningText(), boxStyle );

		int buttonTop = boxTop + boxHeight;
		if( GUI.Button( WindowStyle.LeftButtonGrid(1, 4, 0, buttonTop), "Reset", iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			// Reset restores every setting on the current tab, not only the one just raised, since
			// screenNumber still names that tab.
			ResetSettings();
			showWarning = false;
		}
		
		if( GUI.Button( WindowStyle.LeftButtonGrid(2, 4, 0, buttonTop), "Continue", iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			showWarning = false;
		}
	}
	
	private string GetWarningText() {
		return "You have changed this to a higher setting and the game may run slower on your device as a result. Continue or reset to the original setting?";
	}
	
	private void PaintHelpScreen() {
		GUIStyle boxStyle = GUI.skin.GetStyle("Dflt_Box");

		PaintTitleCenter( WindowStyle.CenterText(0), "Help" );
		
		// The box starts 15% of the screen height plus one button height and padding from the top,
		// and ends a button height and padding above the bottom.
		int boxTop = WindowStyle.PixelsHigh(0.15f) + WindowStyle.ButtonHeight + WindowStyle.Padding;
		int boxHeight = Screen.height - boxTop - WindowStyle.ButtonHeight - WindowStyle.Padding;
		Rect boxRect = new Rect( WindowStyle.Padding, boxTop, Screen.width - 2 * WindowStyle.Padding, boxHeight );
		GUI.Box( boxRect, GetHelpText(), boxStyle );
	}
	
	private string GetHelpText() {
		if( screenNumber == 0 ) {
			// Help strings use rich-text color tags for the setting names and blank lines between
			// entries. The text follows screenNumber, and the tab buttons stay active on the help
			// page, so switching tabs switches the help text.
			return "<color=#c7b571ff>Textures:</color> Increases or decreases the resolution of all textures. "
				+ "Decreasing texture resolution makes the game use less memory." 
					+ Environment.NewLine + Environment.NewLine  
				+ "<color=#c7b571ff>Graphics:</color> MEDIUM smooths textures. HIGH smooths edges through anti-aliasing."
					+ Environment.NewLine + Environment.NewLine 
				+ "<color=#c7b571ff>Lighting:</color> HIGH adds bloom which gives scene lighting a more realistic look.";
		}
		else if( screenNumber == 1 ) {
			return "<color=#c7b571ff>Character:</color> HIGH adds advanced Bumped Specular shaders. LOW and MEDIUM use standard Diffuse shaders."
					+ Environment.NewLine + Environment.NewLine 
				+ "<color=#c7b571ff>Shadows:</color> LOW disables character shadows. MEDIUM uses blob shadows. HIGH uses projected shadows for important characters."
					+ Environment.NewLine + Environment.NewLine 
				+ "<color=#c7b571ff>Animation:</color> MEDIUM smooths animations. HIGH adds extra combat animations.";
		}
		else if( screenNumber == 2 ) {
			return "<color=#c7b571ff>Music:</color> Switch this off if you do not want to hear background music while playing the game."
					+ Environment.NewLine + Environment.NewLine 
				+ "<color=#c7b571ff>Music Volume:</color> Increases or decreases the background and combat music volume."
					+ Environment.NewLine + Environment.NewLine 
				+ "<color=#c7b571ff>Master Volume:</color> Increases or decreases the volume of all music and sounds in the game.";
		}
		else if( screenNumber == 3 ) {
			return "<color=#c7b571ff>Difficulty:</color> Increases or decreases how much damage enemies cause during combat. "
				+ "If you find the game too easy, try using HIGH. If you find the game too difficult, try using LOW."
					+ Environment.NewLine + Environment.NewLine 
				+ "<color=#c7b571ff>Auto Focus Camera:</color> Allows the game to automatically control the camera. " 
				+ "Disable this if you want to manually control the camera."
					+ Environment.NewLine + Environment.NewLine 
				+ "<color=#c7b571ff>Combat Details:</color> Displays detailed damage information over all characters.";
		}
		else if( screenNumber == 4 ) {
			return "<color=#c7b571ff>Touch Movement:</color> Your character will automatically move to the spot touched on the screen."
					+ Environment.NewLine + Environment.NewLine 
				+ "<color=#c7b571ff>Auto Quick Bar:</color> Automatically display the Quick Bar during combat. "
				+ "Disable this if you want to manually control the Quick Bar."
					+ Environment.NewLine + Environment.NewLine 
				+ "<color=#c7b571ff>Companion Distance:</color> Distance between your character and their companion.";
		}
		// Any other screenNumber yields an empty box.
		return string.Empty;
	}
	
	private bool CanDeviceHandleSettings() {
		// Graphics tab: the check fails only when graphics and lighting detail are both High;
		// either one alone at High passes.
		if( screenNumber == 0 ) {
			if( Settings.GraphicDetail == SettingsType.High && Settings.LightingDetail == SettingsType.High ) {
				return false;
			}
		}
		
		// Characters tab: only when the device default is Medium does character or shadow detail
		// at High fail; with any other default these pass. Other tabs always return true.
		if( screenNumber == 1 ) {
			if( Settings.GetDefaultSettingValue() == SettingsType.Medium ) {
				if( Settings.CharacterDetail == SettingsType.High ) {
					return false;
				}
				if( Settings.ShadowDetail == SettingsType.High ) {
					return false;
				}
			}
		}
		return true;
	}
	
	private void ResetSettings() {
		// Graphics
		if( screenNumber == 0 ) {
			// Each block restores only the tab in screenNumber; device-dependent values come from
			// Settings.GetDefaultSettingValue, and the others are fixed.
			Settings.TextureDetail = SettingsType.High;
			Settings.GraphicDetail = Settings.GetDefaultSettingValue();
			Settings.LightingDetail = SettingsType.Medium;
		}
		
		// Characters
		if( screenNumber == 1 ) {
			Settings.CharacterDetail = Settings.GetDefaultSettingValue();
			Settings.ShadowDetail = Settings.GetDefaultSettingValue();
			Settings.AnimationDetail = Settings.GetDefaultSettingValue();
		}
		
		// Sound
		if( screenNumber == 2 ) {
			Settings.Music = true;
			Settings.Volume = 1.0f;
			Settings.MusicVolume = 0.5f;
		}
		
		// Game
		if( screenNumber == 3 ) {
			Settings.Difficulty = SettingsType.Medium;
			Settings.CameraAutoFocus = true;
			Settings.Verbose = false;
		}
		
		// Controls
		if( screenNumber == 4 ) {
			Settings.TouchMovement = false;
			// Camera distance is reset with the controls tab, although no control on this tab
			// edits it.
			Settings.CameraDistance = 3.0f;
			Settings.RollQuickBar = true;
			Settings.CompanionDistance = 2.0f;
		}
	}
	
	private Rect GetHorizontalSliderRect( Rect labelRect ) {
		float iconSize = WindowStyle.GetIconSizeMultiplier();
		// Drops the slider from the row's top by half the button height, less 8 pixels scaled by
		// the icon multiplier; e.g. ButtonHeight 60 and multiplier 1 give yMin + 30 - 8 = yMin +
		// 22.
		float yPos = labelRect.yMin + (WindowStyle.ButtonHeight / 2) - (8 * iconSize);
		
		return new Rect( labelRect.xMin, yPos, labelRect.width, labelRect.height );
	}
			
}
