/*
 * Each Bronur death raises the SQ012 NDB count. From the second on, Bronur is flagged dead and, if
 * the quest was accepted, the journal entry is added.
 */
using UnityEngine;

public class cv_2100_bronur : MonoBehaviour
{
	public void EventDeath()
	{
		int count = PlotTable.GetPlotFlag("SQ012_FLICK","NDB");
		PlotTable.SetPlotFlag("SQ012_FLICK","NDB",++count);

		if(count >= 2)
		{
			PlotTable.SetPlotFlag("SQ012_FLICK","BronurDead",1);

			if(PlotTable.GetPlotFlag("SQ012_FLICK","Accepted")!=0)
			{
				JournalEngine.AddJournalEntry("SQ012","BronurSlain");
			}	
		}
	}
}
