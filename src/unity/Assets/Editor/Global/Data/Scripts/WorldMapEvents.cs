using UnityEngine;

public class WorldMapEvents : PlayerMapEvent
{
    public override bool EventMapTravel(ref string areaName, ref string waypointName)
    {
		// Move to Neyam after second Hive Sinkhole in AR1600...
		if (areaName != Application.loadedLevelName
			&& PlotTable.GetPlotFlag("MQ203_HiveSinkhole", "Destroyed") != 0
			&& PlotTable.GetPlotFlag("MQ204_SwampSinkhole", "Destroyed") != 0 
			&& PlotTable.GetPlotFlag("WORLDMAP_ENCOUNTERS", "Neyam") == 0)
		{
			areaName = "AR2300";
			waypointName = "WP_2300_FROM_MAP";
			return true;
		}

		// Encounter the Fists after AR1400...
		if (areaName == "AR1400" && PlotTable.GetPlotFlag("WORLDMAP_ENCOUNTERS", "Fists") == 0)
		{
			PlotTable.SetPlotFlag("WORLDMAP_ENCOUNTERS", "Fists", 1);
			areaName = "AR2800";
			waypointName = "WP_2800_FROM_MAP";
			return true;
		}

		// Encounter the Bounty Hunters after Redwand Stand and MQ102 in AR1600...
		if (
			areaName == "AR1600" 
			&& PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End") > 0
			&& PlotTable.GetPlotFlag("MQ102_UNIFORMS", "Bounty") > 0
			&& PlotTable.GetPlotFlag("WORLDMAP_ENCOUNTERS", "BountyHunters") == 0)
		{
			PlotTable.SetPlotFlag("WORLDMAP_ENCOUNTERS", "BountyHunters", 1);
			areaName = "AR2800";
			waypointName = "WP_2800_FROM_MAP";
			return true;
		}
		
		// Encounter the Goons after fighting Javed in AR1600...
		if (
			areaName == "AR1600" 
			&& PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") > 0
			&& PlotTable.GetPlotFlag("WORLDMAP_ENCOUNTERS", "JavedGoons") == 0)
		{
			PlotTable.SetPlotFlag("WORLDMAP_ENCOUNTERS", "JavedGoons", 1);
			areaName = "AR2800";
			waypointName = "WP_2800_FROM_MAP";
			return true;
		}
		
		return false;
    }
}
