using UnityEngine;
using System.Xml.Serialization;

public class rv_2004_events : EventScript {

public UnityEngine.GameObject slimePuddle;
private UnityEngine.GameObject portalOpen;
private UnityEngine.GameObject portalClosed;

public void Awake() {
	portalOpen = GameObject.Find("/TSS_AR2004/AR2004/portal");
	portalClosed = GameObject.Find("/TSS_AR2004/AR2004/after_portal");
}

//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter() {

	// Check portal and puddle states
	UpdatePortalState();
	UpdatePuddleState();
	
	// No active cutscenes, allow object enter
	return true;
}

// Show the slime puddle only while its flag is set
public void UpdatePuddleState() {
	if (slimePuddle != null) {
		bool flag = (PlotTable.GetPlotFlag("NPC_QUEEN", "Puddle") != 0);
		slimePuddle.SetActive(flag);
	}
}

// Open/close the portal as appropriate
public void UpdatePortalState() {
	int portalDestroyed = PlotTable.GetPlotFlag("MQ203_HiveSinkhole", "Destroyed");

	if (portalOpen != null) portalOpen.SetActive(portalDestroyed == 0);
	if (portalClosed != null) portalClosed.SetActive(portalDestroyed != 0);
	
	// Open exit after dissolution
	if (portalDestroyed != 0) Script.SetActive("Exit - 2000", true);

	// Non-hostile?
	if (portalDestroyed != 0) TameXerians();

	// Mute portal sound
	if (portalDestroyed != 0) Script.DestroyObject("Sound - Ambient - Portal");
}

private void TameXerians() {
	UnityEngine.Object[] characters = FindObjectsOfType(typeof(Enemy));
	if (characters != null) {
		for (int i=0; i<characters.Length; i++) {
			Enemy enemy = characters[i] as Enemy;
			if (enemy != null && enemy.race == RacialType.Xerian) {
				enemy.Hostile = false;
			}
		}
	}
}

}
