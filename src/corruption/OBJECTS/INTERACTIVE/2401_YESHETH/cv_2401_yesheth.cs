/*
 * Yesheth's defeat becomes a conversation: combat and the HUD are switched off, he is woken if
 * lying down, and talk begins. Dialog outcomes either move him to an ambush waypoint in stealth
 * mode, or log his bargain, empty his chests and remove him.
 */
using UnityEngine;

public class cv_2401_yesheth : MonoBehaviour
{
	public void EventDeath()
	{
		// Allow for dialog
		Player.Character.Combat=false;
		Player.HUD.Visible=false;

		// Wake up!
		Character target = Script.GetCharacter("Yesheth");
		if(target!=null && target.Animations.IsLyingDown())
		{
			target.Animations.PlayAwaken();
		}
		
		Script.StartConversation("Yesheth");
	}

	public void CNX_YeshethAmbush()
	{
		// Relocate Target
		Script.JumpToWaypoint("Yesheth","WP_2401_YESHETH_AMBUSH");
		
		// Use Stealth
		Character target = Script.GetCharacter("Yesheth");
		target.CombatMode = CombatModeType.Stealth;
	}
	
	public void CNX_YeshethLoots()
	{
		JournalEngine.AddJournalEntry("SQ013","TheVipersBargain");
	
		// Empty his chests
		LootChest("Chest 1");
		LootChest("Chest 2");
		
		// Chest 3 is emptied only while TakeTwo is 0; with that flag set, its contents stay.
		if(PlotTable.GetPlotFlag("SQ013_YESHETH","TakeTwo") == 0)
		{
			LootChest("Chest 3");
		}
		
		Script.DestroyObject("Yesheth",0.25f);
	}

	/// <summary>
	/// A missing chest object or Chest component is skipped without error.
	/// </summary>
	private void LootChest(string name)
	{
		GameObject go = Script.GetObject(name);
		
		if(go != null)
		{
			Chest chest = go.GetComponent(typeof(Chest)) as Chest;
			
			if(chest != null)
			{
				chest.Inventory.Clear();
			}
		}
	}
}
