using UnityEngine;

public class tr_2401_yesheth : EventScript {

	public override bool EventEnter() {
		// Has the player stolen the egg without her noticing?
		if (PlotTable.GetPlotFlag("SQ013_YESHETH", "Ambush") != 0 &&
			PlotTable.GetPlotFlag("SQ013_YESHETH", "Ambushed") == 0) {

			// Only do this once
			PlotTable.SetPlotFlag("SQ013_YESHETH", "Ambushed", 1);

			// Set Yesheth to hostile
			Script.SetHostile("Yesheth", true);
		}

		return true;
	}
}
