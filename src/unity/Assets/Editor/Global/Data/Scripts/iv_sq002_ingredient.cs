using UnityEngine;

public class iv_sq002_ingredient : MonoBehaviour
{
	
	public void EventPickup()
	{
		// Idiot proofing for players who don't read the journal before they start plundering...
		if(PlotTable.GetPlotFlag("SQ002_GEEZOU", "Accepted") != 0)
		{
			// Update journal when all three items are collected...
			if (HasAllQuestItems())
			{
				JournalEngine.AddJournalEntry("SQ002", "ReturntoGeezou");
				Script.ShowBeacon("Geezou", true);
				
				// This lets you know you've got the set of ingredients
				// since none of the NPCs send you to the others...
				Script.ShowBeacon("Sabibas", false);
				Script.ShowBeacon("Tamitas", false);
				Script.ShowBeacon("Turmesh", false);
			}
			else
			{
				// These journal entries are for gathering. getting all three will set the "Return" journal entry...
				if (name == "it_qu_sq002_roses")
				{
					JournalEngine.AddJournalEntry("SQ002", "KassiteRoses");
				}
				if (name == "it_qu_sq002_cloves")
				{
					JournalEngine.AddJournalEntry("SQ002", "WarkretianClove");
				}
				if (name == "it_qu_sq002_waxynettle")
				{
					JournalEngine.AddJournalEntry("SQ002", "WaxyNettle");
				}
			}
		}
	}
	
	private bool HasAllQuestItems()
	{
		return Player.Inventory.ContainsItem("it_qu_sq002_roses")
			&& Player.Inventory.ContainsItem("it_qu_sq002_cloves")
			&& Player.Inventory.ContainsItem("it_qu_sq002_waxynettle");
	}
}
