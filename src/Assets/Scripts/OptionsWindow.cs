/*
 * Switches between two screens with screenNum: 0 paints the options list, any other value paints
 * the save slots. Show always starts on the list with no message. "Save Game" moves to the slots;
 * picking a slot calls Game.Save, sets a confirmation message and returns to the list, where the
 * message is painted. Each other option closes this window before opening its own, and the
 * navigation bar is painted on top of both screens.
 */
using UnityEngine;

/// <summary>
/// The options (navigation bar tab Options): saving the game to a slot, and the windows that close back here:
/// settings, hint guide, help, debug codes and the store.
/// </summary>
public class OptionsWindow : Window
{
	/// <summary>
	/// Only 0 and 1 are ever set; any non-zero value paints the save slots.
	/// </summary>
	private int screenNum;
	/// <summary>
	/// Null hides the label; it is set only by a finished save and cleared by Show and by "Save
	/// Game", so it stays visible until one of those runs.
	/// </summary>
	private string message;

	/// <summary>
	/// Shows the list of options.
	/// </summary>
	public void Show()
	{
		screenNum = 0;
		message = null;
		Open();
	}

	protected override void OnGUI()
	{
		base.OnGUI();

		PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
		PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), WindowBackground);

		if (screenNum == 0)
		{
			PaintOptions();
		}
		else
		{
			PaintSaveSlots();
		}

		PaintNavigationBar(WindowType.Options);
	}

	private void PaintOptions()
	{
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

		PaintTitleCenter(WindowStyle.CenterText(0), "Options");

		if (GUI.Button(WindowStyle.CenterButtonGrid(0, 0.15f, 0.4f), "Save Game", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			message = null;
			screenNum = 1;
		}
		if (GUI.Button(WindowStyle.CenterButtonGrid(1, 0.15f, 0.4f), "Settings", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Close();
			Player.GUI.ShowSettingsWindow();
		}
		// The && short-circuits, so the button is not drawn at all without the guide license, and
		// grid row 2 stays empty.
		if (LicenseEngine.GetIsLicensed(Constants.IAP_PRODUCT_CODE_GUIDE) && GUI.Button(WindowStyle.CenterButtonGrid(2, 0.15f, 0.4f), "Hint Guide", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Close();
			Player.GUI.ShowGuideWindow();
		}
		if (GUI.Button(WindowStyle.CenterButtonGrid(3, 0.15f, 0.4f), "Help", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Close();
			Player.GUI.ShowHelpWindow();
		}
		if (GUI.Button(WindowStyle.CenterButtonGrid(4, 0.15f, 0.4f), "Debug Codes", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Close();
			Player.GUI.ShowCodesWindow();
		}
		if (GUI.Button(WindowStyle.CenterButtonGrid(5, 0.15f, 0.4f), "Ossian Store", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Close();
			Player.GUI.ShowLicenseWindow();
		}

		if (message != null)
		{
			GUI.Label(WindowStyle.CenterText(0.8f), message, GUI.skin.GetStyle("Dflt_LabelCenter"));
		}
	}

	// slot 0 is the auto save: the player saves to slots 1 and up
	private void PaintSaveSlots()
	{
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		int columns = 3;

		PaintTitleCenter(WindowStyle.CenterText(0), "Save Game");

		for (int slot = 1; slot < Constants.NUM_SAVE_SLOTS; slot++)
		{
			// Three slots per row from the title down: slot 4, for example, is row 1, column 0.
			int row = (slot - 1) / columns;
			int top = WindowStyle.TitleHeight + WindowStyle.Padding + row * (WindowStyle.ButtonHeight + WindowStyle.Padding);
			Rect rect = WindowStyle.LeftButtonGrid((slot - 1) % columns, columns, WindowStyle.Padding, Screen.width, top, WindowStyle.ButtonHeight);
			if (GUI.Button(rect, "Slot " + slot + ": " + GameDirectory.GetSlotName(slot), buttonStyle))
			{
				PlaySound(Player.GUI.guiSoundClickButton);
				Game.Save(slot);
				// screenNum 0 makes the next frame paint the list, where this message appears
				// below the buttons.
				message = "Game Saved: Slot " + slot;
				screenNum = 0;
			}
		}

		int backTop = WindowStyle.PixelsFromBottom(2 * WindowStyle.ButtonHeight + WindowStyle.Padding);
		if (GUI.Button(WindowStyle.CenterButton(backTop, 0.3f), "< Back", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			screenNum = 0;
		}
	}
}
