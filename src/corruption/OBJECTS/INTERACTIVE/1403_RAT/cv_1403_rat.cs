/*
 * Each rat death raises the SQ016 rat counter. From the twentieth kill on, rats are flagged
 * killed, and the massacre journal entry is added once if the quest was accepted.
 */
using UnityEngine;

public class cv_1403_rat : MonoBehaviour
{
	public void EventDeath()
	{
		int count = PlotTable.GetPlotFlag("SQ016_GARZA","RatCount");
		PlotTable.SetPlotFlag("SQ016_GARZA","RatCount",++count);

		if(count >= 20)
		{
			PlotTable.SetPlotFlag("SQ016_GARZA","RatsKilled",1);

			if(PlotTable.GetPlotFlag("SQ016_GARZA","Accepted")!=0 && PlotTable.GetPlotFlag("SQ016_GARZA","MassacreDone")==0)
			{
				PlotTable.SetPlotFlag("SQ016_GARZA","MassacreDone",1);
				JournalEngine.AddJournalEntry("SQ016","Massacre");
			}
		}
	}
}
