/*
 * Gives the player the assigned clove item; then, if quest SQ002 was accepted, adds a journal
 * entry that depends on whether the player already holds two other quest items.
 */
using UnityEngine;

public class cv_1400_sabibas : MonoBehaviour
{
	public void CNX_GiveCloves()
	{
		// -------------------------------------
		// Give the loose cloves of garlic
		// -------------------------------------
		Player.Inventory.AddInventoryItem(clovesBlueprint);

		// -------------------------------------
		// Journal Entries for bonus quest
		// -------------------------------------
		if(PlotTable.GetPlotFlag("SQ002_GEEZOU","Accepted") != 0)
		{
			// Both the roses and the nettle are needed for the return entry; holding only one of
			// them still gives the clove entry.
			if(Player.Inventory.ContainsItem("it_qu_sq002_roses") && Player.Inventory.ContainsItem("it_qu_sq002_waxynettle"))
			{
				JournalEngine.AddJournalEntry("SQ002","ReturntoGeezou");
			}
			else
			{
				JournalEngine.AddJournalEntry("SQ002","WarkretianClove");
			}
		}
	}

	public GameObject clovesBlueprint;
}
