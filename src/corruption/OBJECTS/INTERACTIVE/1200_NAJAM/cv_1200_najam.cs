/*
 * Starting combat sets the MQ101 ambush flag, adds its journal entry and turns two characters
 * hostile; a death shows a tutorial window only while the player lives.
 */
using UnityEngine;

public class cv_1200_najam : MonoBehaviour
{
	public void CNX_StartCombat()
	{
		PlotTable.SetPlotFlag("MQ101","Ambush",1);
		JournalEngine.AddJournalEntry("MQ101","MurderAndIntrigue");
		Script.SetHostile("Bellissary Lieutenant Najam",true);
		Script.SetCombatMode("Davorn",true);
	}

	public void EventDeath()
	{
		if(Player.Character.Alive)
		{
			Player.GUI.ShowTutorialWindow(15,1);
		}
	}
}
