/*
 * Stores the map and index given when a companion's stats window opens, so a later companion
 * window reopens with that selection.
 */
using UnityEngine;
public class CompanionWindowController : MonoBehaviour
{
	private static int mapNumber;
	private static int selectedCompanion;
	public static void OpenCompanionWindow()
	{
		// Before any stats window has opened, both values are still zero.
		Player.GUI.ShowCompanionWindow(mapNumber, selectedCompanion);
	}
	public static void OpenCompanionStatsWindow(Companion companion, int index, int map)
	{
		mapNumber = map;
		selectedCompanion = index;
		Player.GUI.ShowCompanionStatsWindow(companion);
	}
}
