using UnityEngine;
using System.Collections;

//
// Cemetery (1) Burial chamber - Make the Risen
//
public class mv_2200_lich : Cutscene
{
	// Cameras
	public Camera Camera1e = null;
	
	// Risen blueprint
	public GameObject risenBlueprint = null;
	
	// Sounds
	public AudioClip battleSound = null;
	public AudioClip castSound = null;
	
	private const string JAGHARAM_LICH = "Jagharam Lich";
	
	protected override void PreScene()
	{
		// Player start
		TeleportParty("WP_2200_CUT1");
	}
	
	protected override IEnumerator Scene()
	{
		// Move camera to follow party
		StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_SLOW));
		
		// Pause for camera
		yield return new WaitForSeconds(5f);
		
		// Lich Emerges from Coffin
		PlaySound(battleSound);
		Enemy lich = Script.GetEnemy(JAGHARAM_LICH);
		float castingTime = lich.Animations.PlayOnce("c-hub1_bat");
		yield return new WaitForSeconds(castingTime);
		
		// Pause, let him look around
		yield return new WaitForSeconds(1f);
		
		// Lich Spell 
		PlaySound(castSound);
		castingTime = lich.Animations.PlayOnce("c_castatk2");
		yield return new WaitForSeconds(castingTime);
		
		// Spawn first Risen
		StartCoroutine(SpawnRisenCoroutine("WP_2200_CUT1_RISEN_1"));
		yield return new WaitForSeconds(1f);
		
		// Spawn second Risen
		StartCoroutine(SpawnRisenCoroutine("WP_2200_CUT1_RISEN_2"));
		
		// Wait
		yield return new WaitForSeconds(4f);
		
		// Stop Scene
		Stop();
	}
	
	private IEnumerator SpawnRisenCoroutine(string waypoint) 
	{
		// Get the Risen waypoint
		GameObject wp = Script.GetObject(waypoint);
		
		// Create one and send it the event spawn message
		GameObject go = Instantiate(this.risenBlueprint, wp.transform.position, wp.transform.rotation) as GameObject;
		go.SendMessage("EventSpawn");
		Enemy enemy = go.GetComponent(typeof(Enemy)) as Enemy;
		
		// Pause before playing battlecry
		yield return new WaitForSeconds(1f);
		
		// Battlecry
		float dur = enemy.Animations.PlayBattlecry();
		yield return new WaitForSeconds(dur);
	}
	
	protected override void PostScene()
	{
		// Set plot flag, in case player reloads mid map
		PlotTable.SetPlotFlag("NPC_LICH", "Hostile", 1);
		
		// Start Lich Conversation
		Script.StartConversation(JAGHARAM_LICH);
	}
}
