using UnityEngine;

/// <summary>
/// The world map (Player.GUI.ShowMapWindow): a sheet of PlayerMap with its discovered destinations; tapping one
/// travels there. A journey that an encounter interrupted can be continued from here.
/// </summary>
public class MapWindow : Window
{
	private int sheet;
	private bool showAll;

	/// <summary>
	/// Shows a sheet of the map; showAll shows every destination, discovered or not (debug).
	/// </summary>
	public void Show(int mapNumber, bool showAllPoints)
	{
		sheet = mapNumber;
		showAll = showAllPoints;
		Player.Map.SetSheetUpdated(sheet, false);
		PlaySound(Player.GUI.guiSoundOpenWindow);
		Open();
	}

	protected override void OnGUI()
	{
		base.OnGUI();

		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		PlayerMap map = Player.Map;

		PaintBackground(WindowStyle.FullScreen, map.mapBackgroundTextures[sheet]);
		PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
		PaintTitleCenter(WindowStyle.CenterText(0), "World Map");

		// destinations: locations are fractions of the screen
		int iconSize = WindowStyle.GetIconSize(24);
		for (int i = 0; i < map.mapPointNames.Length; i++)
		{
			if (map.mapPointSheets[i] != sheet || !(showAll || map.GetIsMapPointVisible(i)))
			{
				continue;
			}
			float x = map.mapPointLocations[i].x * Screen.width;
			float y = map.mapPointLocations[i].y * Screen.height;
			PaintBackground(new Rect(x - iconSize / 2, y - iconSize / 2, iconSize, iconSize), map.mapPointIcons[i]);
			float width = WindowStyle.GetTextWidth(buttonStyle, map.mapPointNames[i]) + 2 * WindowStyle.Padding;
			if (GUI.Button(new Rect(x - width / 2, y + iconSize / 2, width, WindowStyle.ButtonHeight), map.mapPointNames[i], buttonStyle))
			{
				PlaySound(Player.GUI.guiSoundClickButton);
				Close();
				map.Travel(i);
				return;
			}
		}

		int top = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
		PaintBottomBevelBox(0, top, Screen.width, WindowStyle.ButtonHeight);

		int other = (sheet + 1) % map.mapBackgroundTextures.Length;
		bool isUpdated = map.GetSheetUpdated(other);
		if (isUpdated)
		{
			Blink(true);
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, WindowStyle.Padding, top), "Other Map", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickTab);
			sheet = other;
			map.SetSheetUpdated(sheet, false);
		}
		if (isUpdated)
		{
			Blink(false);
		}

		if (map.LastTripInterrupted)
		{
			if (GUI.Button(WindowStyle.LeftButtonGrid(1, 3, WindowStyle.Padding, top), "Continue Journey", buttonStyle))
			{
				PlaySound(Player.GUI.guiSoundClickButton);
				Close();
				map.ContinueLastTrip();
				return;
			}
		}

		if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, WindowStyle.Padding, top), "Close", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			Close();
		}
	}
}
