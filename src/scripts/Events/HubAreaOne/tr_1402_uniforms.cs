using UnityEngine;

public class tr_1402_uniforms : EventScript {

	public override bool EventEnter() {
		// Did we acquire the guard uniforms?
		if (PlotTable.GetPlotFlag("MQ102_UNIFORMS", "Interjection") == 0 &&
			Player.Inventory.ContainsItem("it_qu_mq102_uniforms")) {

			// Only do this once
			PlotTable.SetPlotFlag("MQ102_UNIFORMS", "Interjection", 1);

			// Did the player bring a Companion?
			if (Party.Companion != null) {

				// Deactivate our uniform trigger so it doesn't go off again
				DeactivateTrigger("Trigger - Uniforms");

				// Try to locate Conversation
				Conversation conversation = GetComponent(typeof(Conversation)) as Conversation;
				if (conversation != null) {

					// Start the conversation
					Script.StartConversation(Party.Companion.name, conversation);
				}
			}
		}

		return true;
	}
	
	private void DeactivateTrigger(string name) {
	
		GameObject go = Script.GetObject(name);
		if (go != null) {
			Trigger trigger = go.GetComponent(typeof(Trigger)) as Trigger;
			if (trigger != null) {
				trigger.activated = false;
			}
		}
	}

}
