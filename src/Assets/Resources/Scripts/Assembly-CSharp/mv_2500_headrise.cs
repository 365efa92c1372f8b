using UnityEngine;
using System.Collections;

public class mv_2500_headrise : Cutscene
{
	// Cameras
	public Camera Camera1b = null;
	public Camera Camera1c = null;
	public Camera Camera2 = null;
	public Camera Camera2b = null;
	public Camera Camera3 = null;
	public Camera Camera4 = null;
		
	// Gorgoth head blueprint
	public GameObject headBlueprint = null;

	// Sounds
	public AudioClip earthquakeSound = null;
	public AudioClip attackSound = null;
	public AudioClip beamSound = null;

	protected override bool GetPlayPermit()
	{
		// Check to see if this already played
		return PlotTable.GetPlotFlag("MQ205_HEAD", "Spawned") == 0;
	}

	protected override void PreScene()
	{
		PlotTable.SetPlotFlag("MQ205_HEAD", "Spawned", 1);

		// Player start
		TeleportParty("WP_2500_CUT1");
		
		// Create the head already on the ground
		Script.CreateObject(headBlueprint, "WP_2500_CUT1_HEAD_HOLE");
	}
	
	protected override IEnumerator Scene()
	{
		Character head = Script.GetCharacter("Gorgoth Head");

		// Head looks at the party		
		head.FaceTowards(Player.Character.transform.position);
		
		// Camera
		yield return new WaitForSeconds(3f);
		CameraSwitch(Camera1b);
		
		// More camera
		yield return new WaitForSeconds(3f);
		CameraSwitch(Camera1c);

		// More looking and camera
		yield return new WaitForSeconds(3f);
		CameraSwitch(Camera2);
		yield return StartCoroutine(CameraMove(Camera2b, CAMERA_SPEED_MEDIUM));

		// Earthquake rumble sound & camera shake
		PlaySound(this.earthquakeSound);
		StartCoroutine(CameraShake(1.5f, 0.1f));

		// Show the rise
		yield return StartCoroutine(HeadRises(head));

		// Back to the players
		CameraSwitch(Camera3);
		yield return new WaitForSeconds(0.5f);

		// Player weapons are now unsheathed
		PartyUnsheathWeapons();

		// heads to the waypoint and do the attack
		Script.JumpToWaypoint("Gorgoth Head", "WP_2500_CUT1_HEAD_ATTACK");

		yield return new WaitForSeconds(1f);

		// More camera - zoom out
		CameraSwitch(Camera4);
		yield return StartCoroutine(CastEyeBeam(head, 1f));
		head.Hostile = true;

		// Stop scene
		Stop();
		yield break;
	}
	
	private IEnumerator HeadRises(Character head)
	{
		// Set the rate of climbing
		GameObject destWaypoint = Script.GetObject("WP_2500_CUT1_HEAD_SPAWN");
		float delta = 0.05f * Clock.FrameMultiplier; 
		
		while (head.transform.position.y < destWaypoint.transform.position.y) 
		{
			head.transform.position = new Vector3(head.transform.position.x, head.transform.position.y + delta, head.transform.position.z);
			yield return new WaitForEndOfFrame();
		}
	}

	private IEnumerator CastEyeBeam(Character head, float duration)
	{
		GameObject vfxBigEyeGlow = head.transform.root.Find("vfx_BigEyeGlow").gameObject;
		GameObject eyebeam = head.transform.Find("Spells/Eyebeam/vfx_Eyebeams").gameObject;

		vfxBigEyeGlow.SetActive(true);

		yield return new WaitForSeconds(2.0f);

		eyebeam.SetActive(true);

		PlaySound(this.attackSound);
		PlaySound(this.beamSound);

		yield return new WaitForSeconds(duration);

		eyebeam.SetActive(false);
		vfxBigEyeGlow.SetActive(false);
	}

	private void PartyUnsheathWeapons()
	{
		Player.Character.DrawWeapons(true);
		
		if(Party.Companion != null)
		{
			Party.Companion.DrawWeapons(true);
		}
	}

}
