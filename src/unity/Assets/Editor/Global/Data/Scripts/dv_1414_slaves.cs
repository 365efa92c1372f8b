/*
 * On opening, flags the slaves as free, then starts the slave leader's conversation.
 */
using UnityEngine;

public class dv_1414_slaves : EventScript
{
	public override void EventOpen()
	{
		PlotTable.SetPlotFlag("NPC_SLAVES", "Free", 1);
		Script.StartConversation("Slave Leader");
	}
}
