/*
 * Each outlaw death raises the SQ015 count. From the second on, the outlaws are flagged killed
 * and, if the quest was accepted, the journal entry is added.
 */
using UnityEngine;

public class cv_1802_gnasher : MonoBehaviour
{
	public void EventDeath()
	{
		int count = PlotTable.GetPlotFlag("SQ015_KLAUM","OutlawCount");
		PlotTable.SetPlotFlag("SQ015_KLAUM","OutlawCount",++count);

		if(count >= 2)
		{
			PlotTable.SetPlotFlag("SQ015_KLAUM","KilledOutlaws",1);

			if(PlotTable.GetPlotFlag("SQ015_KLAUM","Accepted")!=0)
			{
				JournalEngine.AddJournalEntry("SQ015","TheBrothersDead");
			}
		}
	}
}
