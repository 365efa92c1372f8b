/*
 * Plays at most one queued world-map encounter cutscene each time the area is entered, checking
 * Fists first, then bounty hunters, then Javed's goons. A flag value of 1 means the cutscene is
 * queued. The flag is set to 2 before playing so the cutscene runs once, and returning false stops
 * the remaining enter events.
 */
using UnityEngine;
using System.Xml.Serialization;

public class rv_2800_events : EventScript
{
	public Cutscene fistCutscene;
	public Cutscene bountyCutscene;
	public Cutscene javedCutscene;
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// play the next cutscene
	if (PlotTable.GetPlotFlag("WORLDMAP_ENCOUNTERS", "Fists") == 1)
	{
		PlotTable.SetPlotFlag("WORLDMAP_ENCOUNTERS", "Fists", 2);
		fistCutscene.Play();
		return false;
	}

	// bounty hunters, again
	if (PlotTable.GetPlotFlag("WORLDMAP_ENCOUNTERS", "BountyHunters") == 1)
	{
		PlotTable.SetPlotFlag("WORLDMAP_ENCOUNTERS", "BountyHunters", 2);
		bountyCutscene.Play();
		return false;
	}

	// Javed's goons
	if (PlotTable.GetPlotFlag("WORLDMAP_ENCOUNTERS", "JavedGoons") == 1)
	{
		PlotTable.SetPlotFlag("WORLDMAP_ENCOUNTERS", "JavedGoons", 2);
		javedCutscene.Play();
		return false;
	}

	// No active cutscenes, allow object enter
	return true;
}

}
