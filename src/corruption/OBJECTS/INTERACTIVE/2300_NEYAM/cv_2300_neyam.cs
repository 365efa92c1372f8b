using UnityEngine;

public class cv_2300_neyam : MonoBehaviour
{
	public void CNX_Exit()
	{
		// Update Map
		Player.Map.ShowMapPoint("AR2400",true,true);
		
		// Add Journal/Codex Entries
		JournalEngine.AddJournalEntry("MQ205","NibazQuarry");
		CodexEngine.AddCodexEntry("Locations","NibazQuarry");
		
		// Activate exit object
		Script.SetActive("Exit - Map",true);
	}
}
