/*
 * Sets the Clay value of the MQ205_Head plot flag to 1 when CNX_Clay is called.
 */
using UnityEngine;

public class cv_2500_clay : MonoBehaviour
{
	public void CNX_Clay()
	{
		PlotTable.SetPlotFlag("MQ205_Head", "Clay", 1);
	}
}
