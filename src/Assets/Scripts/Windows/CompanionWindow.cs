/*
 * Lets the player pick one of the companions present in the scene, listing a portrait button for
 * each, framing the selected one in the second camera and showing its description above Stay,
 * Examine and Go buttons. Show fills the companions array through FindCompanions, which also
 * raises each found companion to the player's level, then selects either the given slot or the
 * first occupied one; the window stays closed when none is found. Close empties the array, so
 * every Show searches again. The closing flag decides whether Close drops the camera closeup: Stay
 * and Go clear it, while Examine leaves it for the stats sheet.
 */
using UnityEngine;
public class CompanionWindow : Window
{
	/// <summary>
	/// Slots are fixed per companion by FindCompanions, which writes slots 0 to 3, so the array
	/// needs at least four entries; absent companions stay null.
	/// </summary>
	private Companion[] companions = new Companion[Constants.NUM_COMPANIONS];
	private int selectedCompanion;
	private string selectedCompanionName;
	private int mapNumber;
	private bool closing;
	public string CompanionName
	{
		get
		{
			return selectedCompanionName;
		}
		set
		{
			selectedCompanionName = value;
		}
	}
	public void Show(int n, int index)
	{
		mapNumber = n;
		closing = false;
		// A positive index selects that slot directly without searching; index 0 falls through to
		// picking the first occupied slot.
		if (index > 0)
		{
			FindCompanions();
			selectedCompanion = index;
			SelectCompanion(selectedCompanion);
			PlaySound(Player.GUI.guiSoundOpenWindow);
			Open();
		}
		else if (FindCompanions() > 0)
		{
			selectedCompanion = 0;
			// Cannot run past the array because FindCompanions returned a count above zero, so at
			// least one slot is non-null.
			while (companions[selectedCompanion] == null)
			{
				selectedCompanion++;
			}
			SelectCompanion(selectedCompanion);
			PlaySound(Player.GUI.guiSoundOpenWindow);
			Open();
		}
	}
	protected override void SetupCameras()
	{
		Player.Camera1.Use(false);
		Player.Camera2.Use(true);
	}
	protected override void OnGUI()
	{
		base.OnGUI();
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle hiliteStyle = GUI.skin.GetStyle("Dflt_ButtonHilite");
		GUIStyle descriptionStyle = GUI.skin.GetStyle("Conv_box_italic");
		float width = Player.Camera2.camera.rect.width;
		int viewportLeft = WindowStyle.PixelsWide(width);
		PaintTopBevelBox(viewportLeft, 0, Screen.width - viewportLeft, WindowStyle.TitleHeight);
		PaintBackground(new Rect(viewportLeft, WindowStyle.TitleHeight, Screen.width - viewportLeft, Screen.height - WindowStyle.TitleHeight), WindowBackground);
		PaintEdge(viewportLeft, WindowStyle.TitleHeight, Screen.height - WindowStyle.TitleHeight);
		PaintTitleCenter(WindowStyle.LeftText(viewportLeft, 0), "Choose a Companion");
		int entryHeight = WindowStyle.ButtonHeight;
		int left = viewportLeft + WindowStyle.Padding;
		int shown = 0;
		for (int i = 0; i < companions.Length; i++)
		{
			if (companions[i] != null)
			{
				GUIStyle entryStyle = GUI.skin.GetStyle("Dflt_button");
				if (selectedCompanion == i)
				{
					entryStyle = hiliteStyle;
				}
				GUIContent content = new GUIContent("   " + companions[i].DisplayName, companions[i].Portrait);
				// Positions come from the count of buttons already drawn, not the slot index, so
				// absent companions leave no gaps.
				int top = WindowStyle.TitleHeight + 2 * WindowStyle.Padding + shown * entryHeight;
				if (GUI.Button(WindowStyle.LeftButton(left, top, entryHeight), content, entryStyle))
				{
					PlaySound(Player.GUI.guiSoundClickButton);
					selectedCompanion = SelectCompanion(i);
				}
				shown++;
			}
		}
		// The description box is anchored to the bottom of the screen, four button heights up plus
		// six paddings down.
		int descriptionTop = WindowStyle.PixelsFromBottom(4 * WindowStyle.ButtonHeight) + 6 * WindowStyle.Padding;
		int descriptionLeft = viewportLeft + 2 * WindowStyle.Padding;
		int descriptionWidth = Screen.width - descriptionLeft;
		float height = descriptionStyle.CalcHeight(new GUIContent(companions[selectedCompanion].Description), descriptionWidth);
		GUI.Box(new Rect(descriptionLeft, descriptionTop, descriptionWidth, height), companions[selectedCompanion].Description, descriptionStyle);
		int buttonTop = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
		int buttonLeft = viewportLeft + WindowStyle.Padding;
		if (GUI.Button(WindowStyle.LeftButtonGrid(0, 3, buttonLeft, buttonTop), "Stay", buttonStyle))
		{
			closing = true;
			PlaySound(Player.GUI.guiSoundClickButton);
			Close();
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(1, 3, buttonLeft, buttonTop), "Examine", buttonStyle))
		{
			PlaySound(Player.GUI.guiSoundClickButton);
			// The reference is taken before Close, because Close nulls every slot of the array.
			Companion companion = companions[selectedCompanion];
			Close();
			CompanionWindowController.OpenCompanionStatsWindow(companion, selectedCompanion, mapNumber);
		}
		if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, buttonLeft, buttonTop), "Go", buttonStyle))
		{
			closing = true;
			PlaySound(Player.GUI.guiSoundClickButton);
			// Read before Close for the same reason; CompanionName later reports this choice.
			selectedCompanionName = companions[selectedCompanion].name;
			Close();
			Player.GUI.ShowMapWindow(mapNumber, false);
		}
	}
	/// <summary>
	/// Returns its argument so the caller can select and assign in one expression.
	/// </summary>
	private int SelectCompanion(int i)
	{
		Player.Camera2.ShowCloseup(companions[i].gameObject, true);
		return i;
	}
	/// <summary>
	/// Looks each companion up by root-level object name and levels up every one found to the
	/// player character's level. Slots already filled stay filled if a lookup fails.
	/// </summary>
	private int FindCompanions()
	{
		GameObject found = GameObject.Find("/Abbadas");
		if (found)
		{
			companions[0] = (Companion)found.GetComponent(typeof(Companion));
		}
		found = GameObject.Find("/Ashe");
		if (found)
		{
			companions[1] = (Companion)found.GetComponent(typeof(Companion));
		}
		found = GameObject.Find("/Davorn");
		if (found)
		{
			companions[2] = (Companion)found.GetComponent(typeof(Companion));
		}
		found = GameObject.Find("/Zehira");
		if (found)
		{
			companions[3] = (Companion)found.GetComponent(typeof(Companion));
		}
		int count = 0;
		for (int i = 0; i < companions.Length; i++)
		{
			if (companions[i] != null)
			{
				count++;
				companions[i].Levelup(Player.Character.level);
			}
		}
		return count;
	}
	protected override void Close()
	{
		// Only Stay and Go set closing; after Examine the closeup is kept so the stats sheet still
		// shows the companion.
		if (closing)
		{
			Player.Camera2.ShowCloseup(null, false);
		}
		for (int i = 0; i < companions.Length; i++)
		{
			companions[i] = null;
		}
		base.Close();
	}
	public CompanionWindow()
		: base()
	{
	}
}
