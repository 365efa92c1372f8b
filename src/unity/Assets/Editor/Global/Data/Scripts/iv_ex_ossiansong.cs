using UnityEngine;

public class iv_ex_ossiansong : MonoBehaviour
{
	// Ironically sets the plot flag for Tryston to sing the Ossian Song...
	public void EventPickup()
	{
		PlotTable.SetPlotFlag("NPC_TRYSTAN", "Song", 1);
	}
}
