/*
 * When the head dies, ends chapter two if Gorgoth is absent or already dead. Ending the chapter
 * unlocks the camera distance, adds two journal entries, sets the End flag, records analytics and
 * plays the portal cutscene.
 */
using UnityEngine;

public class cv_2500_head : MonoBehaviour
{
	public void EventDeath()
	{
		Enemy enemy = Script.GetEnemy("Gorgoth");
		if (enemy == null)
		{
			EndChapter2();
		}
		else if (!enemy.Alive)
		{
			EndChapter2();
		}
	}

	private void EndChapter2()
	{
		// The End flag makes this run once; any call after the first returns here.
		if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") != 0)
		{
			return;
		}
		Player.Camera1.UnlockCameraDistance();
		JournalEngine.AddJournalEntry("MQ205", "TheHeadOfMur");
		JournalEngine.AddJournalEntry("MQ202", "ThePlagueEnded");
		PlotTable.SetPlotFlag("MQ000_CHAPTER2", "End", 1);
		AnalyticsEngine.RecordEvent("campaign.chapter2done", "time", Clock.GetPlayTimeMinutes());
		Script.CutscenePlay("Cutscene - Portal Closes");
	}
}
