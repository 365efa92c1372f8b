/*
 * Handles the six SQ004 jewels. CountJewels checks which of the six jewel items the player holds;
 * CNX_CountJewels turns that count into three dialog flags, and CNX_UpdateJournal stores it and
 * adds the matching progress entry. CNX_TakeJewels swaps each held jewel for its reward, so a
 * count taken after it no longer sees the exchanged jewels.
 */
using UnityEngine;

public class cv_1600_shafa : MonoBehaviour
{
	public void CNX_TakeJewels()
	{
		// Each jewel is checked on its own, so any subset is exchanged. The monkey gives two
		// healing potions and the tiger three fire coatings.
		if(Script.PlayerHasItem("it_qu_sq004_bronur"))
		{
			Script.PlayerTakeItem("it_qu_sq004_bronur");
			Script.PlayerGiveItem("it_po_coating_poison3");
		}

		if(Script.PlayerHasItem("it_qu_sq004_dolphin"))
		{
			Script.PlayerTakeItem("it_qu_sq004_dolphin");
			Script.PlayerGiveItem("it_xx_meteorium");
		}
		
		if(Script.PlayerHasItem("it_qu_sq004_lion"))
		{
			Script.PlayerTakeItem("it_qu_sq004_lion");
			Script.PlayerGiveItem("it_wp_crossbow_fine");
		}
		
		if(Script.PlayerHasItem("it_qu_sq004_monkey"))
		{
			Script.PlayerTakeItem("it_qu_sq004_monkey");
			Script.PlayerGiveItem("it_po_healing");
			Script.PlayerGiveItem("it_po_healing");
		}
		
		if(Script.PlayerHasItem("it_qu_sq004_snake"))
		{
			Script.PlayerTakeItem("it_qu_sq004_snake");
			Script.PlayerGiveItem("it_wp_shortsword_acrobat");
		}
		
		if(Script.PlayerHasItem("it_qu_sq004_tiger"))
		{
			Script.PlayerTakeItem("it_qu_sq004_tiger");
			Script.PlayerGiveItem("it_po_coating_fire");
			Script.PlayerGiveItem("it_po_coating_fire");
			Script.PlayerGiveItem("it_po_coating_fire");
		}
	}

	public void CNX_CountJewels()
	{
		int count = CountJewels();

		// Every call sets each of the three flags to 1 or 0, so values left from an earlier count
		// are overwritten. Example: one jewel sets PlayerHasJewels and PlayerHasOneJewel to 1 and
		// PlayerHasAllJewels to 0.
		if(count > 0)
		{
			PlotTable.SetPlotFlag("SQ004_SHAFA","PlayerHasJewels",1);
		}
		else
		{
			PlotTable.SetPlotFlag("SQ004_SHAFA","PlayerHasJewels",0);
		}

		if(count == 1)
		{
			PlotTable.SetPlotFlag("SQ004_SHAFA","PlayerHasOneJewel",1);
		}
		else
		{
			PlotTable.SetPlotFlag("SQ004_SHAFA","PlayerHasOneJewel",0);
		}

		// The count can't exceed six, so this branch means all six jewel items are held.
		if(count >= 6)
		{
			PlotTable.SetPlotFlag("SQ004_SHAFA","PlayerHasAllJewels",1);
		}
		else
		{
			PlotTable.SetPlotFlag("SQ004_SHAFA","PlayerHasAllJewels",0);
		}
	}

	public void CNX_UpdateJournal()
	{
		int count = CountJewels();
		PlotTable.SetPlotFlag("SQ004_SHAFA","NumJewels",count);

		// Entries name how many of the six are still missing; holding 2 adds FourLeft. A count of
		// 0 stores NumJewels 0 and adds no entry.
		if(count == 1)
		{
			JournalEngine.AddJournalEntry("SQ004","FiveLeft");
		}

		if(count == 2)
		{
			JournalEngine.AddJournalEntry("SQ004","FourLeft");
		}

		if(count == 3)
		{
			JournalEngine.AddJournalEntry("SQ004","ThreeLeft");
		}

		if(count == 4)
		{
			JournalEngine.AddJournalEntry("SQ004","TwoLeft");
		}

		if(count == 5)
		{
			JournalEngine.AddJournalEntry("SQ004","OneLeft");
		}

		if(count == 6)
		{
			JournalEngine.AddJournalEntry("SQ004","AllJewelsRecovered");
			PlotTable.SetPlotFlag("SQ004_SHAFA","AllJewelsRecovered",1);
		}
	}

	/// <summary>
	/// PlayerHasItem is a yes/no check, so several copies of one jewel still add only 1.
	/// </summary>
	private int CountJewels()
	{
		int count = 0;

		if(Script.PlayerHasItem("it_qu_sq004_bronur"))
		{
			count++;
		}
		if(Script.PlayerHasItem("it_qu_sq004_dolphin"))
		{
			count++;
		}
		if(Script.PlayerHasItem("it_qu_sq004_lion"))
		{
			count++;
		}
		if(Script.PlayerHasItem("it_qu_sq004_monkey"))
		{
			count++;
		}
		if(Script.PlayerHasItem("it_qu_sq004_snake"))
		{
			count++;
		}
		if(Script.PlayerHasItem("it_qu_sq004_tiger"))
		{
			count++;
		}
		
		return count;
	}
}
