using UnityEngine;

public class pv_1805_exhibit : EventScript
{
	public override void EventRead()
	{
		// Only displays a journal message once
		if (PlotTable.GetPlotFlag("_MUSEUM_EXHIBIT", name) == 0)
		{
			PlotTable.SetPlotFlag("_MUSEUM_EXHIBIT", name, 1);
			
			// Add experience after reading eight unique exhibits in Valkana...
			int count = PlotTable.GetPlotFlag("_MUSEUM_EXHIBIT", "Count");
			PlotTable.SetPlotFlag("_MUSEUM_EXHIBIT", "Count", ++count);
			// Pre-increment saves the new total, so the reward comes on the eighth distinctly
			// named exhibit read.
			if (count == 8)
			{
				Player.Character.ApplyExperiencePoints(100);
			}
		}
	}
}
