using UnityEngine;
using System.Xml.Serialization;

public class rv_1805_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// add codex - Locations:
	CodexEngine.AddCodexEntry("Locations", "ImperialMuseum");

	// No active cutscenes, allow object enter
	return true;

}
}
