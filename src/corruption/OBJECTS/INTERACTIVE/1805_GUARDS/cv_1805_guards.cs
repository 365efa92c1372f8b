/*
 * Each guard death raises the SQ004 spawn counter. When it reaches two, or four if SpawnFour is
 * set, combat and the HUD are switched off and the wizard cutscene plays.
 */
using UnityEngine;

public class cv_1805_guards : MonoBehaviour
{
	private void EventDeath()
	{
		int spawnCounter = PlotTable.GetPlotFlag("SQ004_BALTHALUS","SpawnCounter");
		PlotTable.SetPlotFlag("SQ004_BALTHALUS","SpawnCounter",++spawnCounter);

		if(PlotTable.GetPlotFlag("SQ004_BALTHALUS","SpawnFour") != 0)
		{
			// The equality test fires only at the target value; deaths beyond it do nothing.
			if(spawnCounter == 4)
			{
				SpawnBalthalus();
			}
		}
		else
		{
			if(spawnCounter == 2)
			{
				SpawnBalthalus();
			}
		}
	}
	
	private void SpawnBalthalus()
	{
		Player.Character.Combat=false;
		Player.HUD.Visible=false;
		
		Script.CutscenePlay("Cutscene - Wizard");	
	}
}
