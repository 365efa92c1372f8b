/*
 * Disables the wardrobe placeable, clears the HUD when the player is not in combat, then spawns
 * the blueprint character at its waypoint.
 */
using UnityEngine;

public class pv_2102_wardrobe : MonoBehaviour
{
	public GameObject flickBlueprint;

	public void CNX_SpawnFlick()
	{
		// Disable wardrobe
		Script.SetActive("Placeable - Flick", false);
		
		if (!Player.Character.Combat)
		{
			Player.HUD.Clear();
		}
		
		// Create character...
		Script.CreateObject(flickBlueprint, "WP_2102_FLICK_SPAWN");
	}
}
