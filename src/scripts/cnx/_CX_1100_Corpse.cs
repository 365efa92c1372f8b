using UnityEngine;

//	inspect - Searchable - cook Ralli - Note
public class cv_1100_corpse : MonoBehaviour {
	public GameObject noteBlueprint;
	public GameObject myModel;
	
	public void Awake()
	{
		// freeze the cook's body in the death pose
		if(myModel) {
			myModel.animation.wrapMode = WrapMode.ClampForever;
		    string name = "c-death1_Un";
		    myModel.animation[name].time = myModel.animation[name].length;
		    myModel.animation.Play(name);
		}
	}
	
	public void CNX_GiveNote() {
		Player.Inventory.AddInventoryItem(noteBlueprint as GameObject);
		
		// remove beacon
		Transform beaconTransform = transform.Find("Beacon");
		if (beaconTransform != null)
		{
			beaconTransform.gameObject.SetActive(false);
		}

		Player.Map.ShowMapPoint("AR1900", true, true);

		// add some journal entries
		CodexEngine.AddCodexEntry("Locations", "OasisofLongKnives");
		JournalEngine.AddJournalEntry("MQ201", "StrangeSummons");
	    PlotTable.SetPlotFlag("MQ102_PURCELL", "AtPlaza", 3);
	    PlotTable.SetPlotFlag("MQ000_CHAPTER1", "End", 1);
		AnalyticsEngine.RecordEvent("campaign.chapter1done", "time", Clock.GetPlayTimeMinutes());
		
		// Unlock exit to glorys
		Script.SetActive("Exit - Map", true);
	}
}
