/*
 * Sets the alarm plot flag and makes every Enemy found in the scene hostile.
 */
using UnityEngine;

public class cv_2602_captain : MonoBehaviour
{
	public void CNX_RaiseAlarm()
	{
		PlotTable.SetPlotFlag("MQ301_ALARM", "Raised", 1);
		Enemy[] enemies = Object.FindObjectsOfType(typeof(Enemy)) as Enemy[];
		if (enemies == null)
		{
			return;
		}
		for (int i = 0; i < enemies.Length; i++)
		{
			enemies[i].Hostile = true;
		}
	}
}
