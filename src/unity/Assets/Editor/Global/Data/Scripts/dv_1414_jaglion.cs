/*
 * On opening, marks the caged NPC as free and starts its conversation.
 */
using UnityEngine;

public class dv_1414_jaglion : EventScript
{
	public override void EventOpen()
	{
		PlotTable.SetPlotFlag("NPC_JAGLION_1414", "Free", 1);
		Script.StartConversation("Jaglion, Caged");
	}
}
