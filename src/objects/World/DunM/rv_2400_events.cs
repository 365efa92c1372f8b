/*
 * On entry, removes Illythia until the book quest is accepted, and hides the Three Brothers sign
 * beacon once the Yesheth quest is accepted or entered. EventRead accepts that quest, adds its
 * journal entry and hides the beacon through the same helper.
 */
using UnityEngine;
using System.Xml.Serialization;

public class rv_2400_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
	public override bool EventEnter()
	{
		// Book not started, Illythia not spawned.
		if (PlotTable.GetPlotFlag("SQ020_BOOK", "Accepted") == 0)
		{
			// Delete Illythia
			GameObject ygris = Script.GetObject("Illythia");
			Destroy(ygris);		
		}
		
		// Hide rock beacon if found/entered
		if (PlotTable.GetPlotFlag("SQ013_YESHETH", "Accepted") != 0 || PlotTable.GetPlotFlag("SQ013_YESHETH", "Entered") != 0)
		{
			HideRockBeacon();
		}
	
		// No active cutscenes, allow object enter
		return true;
	}
	
	public override void EventRead()
	{
		// Because both flags must be zero, the journal entry is never added twice, even after
		// rv_2401 has set Entered.
		if (PlotTable.GetPlotFlag("SQ013_YESHETH", "Accepted") == 0 && 
			PlotTable.GetPlotFlag("SQ013_YESHETH", "Entered") == 0)
		{
			PlotTable.SetPlotFlag("SQ013_YESHETH", "Accepted", 1);
			JournalEngine.AddJournalEntry("SQ013", "TheThreeBrothers");
			HideRockBeacon();
		}
	}
	
	private void HideRockBeacon()
	{
		GameObject rock = Script.GetObject("Sign - Three Brothers");
		if (rock != null)
		{
			Beacon beacon = rock.GetComponent(typeof(Beacon)) as Beacon;
			if (beacon != null) beacon.Show(false);
		}
	}
}
