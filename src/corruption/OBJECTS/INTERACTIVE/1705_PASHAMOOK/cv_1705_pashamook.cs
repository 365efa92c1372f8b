/*
 * On Pasha Mook's death, records it, adds the execution entry, and removes the hireling and every
 * guard with the guard name.
 */
using UnityEngine;

public class cv_1705_pashamook : MonoBehaviour
{
	public void EventDeath()
	{
		PlotTable.SetPlotFlag("SQ008_PASHAMOOK","Dead",1);
		JournalEngine.AddJournalEntry("SQ008","MookExecuted");

		Script.DestroyObject("Pasha Mook Hireling");
		Script.DestroyObjectAll("Pasha Mook Guard");
	}
}
