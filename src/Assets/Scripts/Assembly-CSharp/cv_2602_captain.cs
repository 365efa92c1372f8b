using UnityEngine;

public class cv_2602_captain : MonoBehaviour
{
	public void CNX_RaiseAlarm()
	{
		PlotTable.SetPlotFlag("MQ301_ALARM", "Raised", 1);
		Enemy[] array = Object.FindObjectsOfType(typeof(Enemy)) as Enemy[];
		if (array == null)
		{
			return;
		}
		for (int i = 0; i < array.Length; i++)
		{
			array[i].Hostile = true;
		}
	}
}
