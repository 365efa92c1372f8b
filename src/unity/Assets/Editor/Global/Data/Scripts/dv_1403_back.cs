using UnityEngine;

/// <summary>
/// Records in the plot table that the back door was opened.
/// </summary>
public class dv_1403_back : EventScript
{
	public override void EventOpen()
	{
		PlotTable.SetPlotFlag("AREA_1403", "BackDoorUsed", 1);
	}
}
