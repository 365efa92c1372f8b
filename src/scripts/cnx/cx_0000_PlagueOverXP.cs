using UnityEngine;

public class cv_0000_plagueoverxp : MonoBehaviour {
	// give out a bit of XP when plague is over for dungeons that existed prior to Old Man Geez's death
	public void CNX_GivePlagueOverXP() {
		string flag = "_POXP_" +  gameObject.name;
		if (PlotTable.GetPlotFlag(flag, "Given") == 0) {
			PlotTable.SetPlotFlag(flag, "Given", 1);
			Player.Character.ApplyExperiencePoints(50);
		}
	}
}
