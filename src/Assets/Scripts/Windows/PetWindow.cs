/*
 * Renames a pet: Show copies the pet's current name into petName, and the name button opens the
 * touch keyboard. While the keyboard is open, each OnGUI caps its text at 16 characters and copies
 * it into petName. "Done" trims the name, hands a non-empty one to the pet and closes. The panel
 * is drawn to the right of Camera2's viewport.
 */
using UnityEngine;

/// <summary>
/// Names the player's pet (Player.GUI.ShowPetWindow, from the dog's conversation) with the on-screen keyboard.
/// </summary>
public class PetWindow : Window
{
	private Pet myPet;
	private string petName;
	private TouchScreenKeyboard keyboard;

	/// <summary>
	/// Shows the pet's current name, ready to change.
	/// </summary>
	public void Show(Pet pet)
	{
		myPet = pet;
		petName = pet.DisplayName;
		keyboard = null;
		PlaySound(Player.GUI.guiSoundOpenWindow);
		Open();
	}

	protected override void SetupCameras()
	{
		Player.Camera1.Use(false);
		Player.Camera2.Use(true);
	}

	protected override void OnGUI()
	{
		base.OnGUI();

		GUIStyle labelStyle = GUI.skin.GetStyle("Dflt_LabelCenter");
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		// Camera2's viewport width in pixels; everything in this window starts at this x, so the
		// left part of the screen is left to Camera2.
		int paneLeft = WindowStyle.PixelsWide(Player.Camera2.camera.rect.width);

		PaintTopBevelBox(paneLeft, 0, Screen.width - paneLeft, WindowStyle.TitleHeight);
		PaintBackground(new Rect(paneLeft, WindowStyle.TitleHeight, Screen.width - paneLeft, Screen.height - WindowStyle.TitleHeight), WindowBackground);
		PaintEdge(paneLeft, WindowStyle.TitleHeight, Screen.height - WindowStyle.TitleHeight);
		PaintTitleCenter(WindowStyle.LeftText(paneLeft, 0), "Name Your Pet");

		GUI.Label(WindowStyle.CenterText(WindowStyle.PixelsHigh(0.3f), paneLeft, Screen.width - paneLeft), "Enter a name:", labelStyle);
		Rect nameRect = new Rect(paneLeft + WindowStyle.PixelsWide(0.05f), WindowStyle.PixelsHigh(0.4f),
			Screen.width - paneLeft - WindowStyle.PixelsWide(0.1f), WindowStyle.ButtonHeight);
		if (GUI.Button(nameRect, petName, buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			keyboard = TouchScreenKeyboard.Open(petName, TouchScreenKeyboardType.Default, false, false, false);
		}

		// names are at most 16 characters, like the player's
		if (keyboard != null)
		{
			if (keyboard.text.Length > 16)
			{
				// The cut is written back to the keyboard so its own text stays capped too.
				keyboard.text = keyboard.text.Substring(0, 16);
			}
			petName = keyboard.text;
			if (keyboard.done)
			{
				// Dropping the keyboard stops petName from following it; tapping the name opens a
				// new one.
				keyboard = null;
			}
		}

		int top = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
		if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, paneLeft + WindowStyle.Padding, top), "Done", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			// A blank or all-space name leaves the pet's name as it was, yet the window still
			// closes.
			petName = petName.Trim();
			if (petName.Length > 0)
			{
				myPet.SetName(petName);
			}
			Close();
		}
	}
}
