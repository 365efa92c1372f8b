using UnityEngine;
using System.Collections;

//
// Gorgoth Guardian Body rising out of the pit
//
public class mv_2500_bodyrise : Cutscene
{
	// Cameras
	public Camera Camera1b = null;
	
	// Gorgoth body blueprint
	public GameObject bodyBlueprint = null;
	
	// Sounds
	public AudioClip emergeSound = null;
	public AudioClip fistSound = null;
	
	private const string GORGOTH = "Gorgoth";
	
	protected override bool GetPlayPermit()
	{
		// Check to see if this already played		
		return (PlotTable.GetPlotFlag("MQ205_BODY", "Spawned") == 0);
	}
	
	protected override void PreScene()
	{
		PlotTable.SetPlotFlag("MQ205_BODY", "Spawned", 1);
		
		// Nudge Gorgoth Head away from the pit
		BumpAwayFromPit("Gorgoth Head", "WP_2500_CUT2_HEAD");
		
		// Player start
		TeleportParty("WP_2500_CUT2");
		
		// Create the body already on the ground
		GameObject go = Script.CreateObject(bodyBlueprint, "WP_2500_CUT2_BODY_HOLE");
		Character body = go.GetComponent(typeof(Character)) as Character;
		body.Animations.Play("c-emerge1", WrapMode.Once, 0.0f, 1.0f);
	}
	
	protected override IEnumerator Scene()
	{
		Character body = Script.GetCharacter(GORGOTH);

		// Sound & sway
		PlaySound(this.emergeSound);
		body.ActionPlayAnimation("c-emerge1");
		
		// Delay camera shake
		yield return new WaitForSeconds(0.4f);
		
		// Camera Shake
		StartCoroutine(CameraShake(1f, 0.05f));

		// Camera
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(CameraMove(Camera1b, CAMERA_SPEED_MEDIUM));

		// More rising
		yield return new WaitForSeconds(3.3f);
		
		// Stronger camera shake
		StartCoroutine(CameraShake(1f, 0.1f));

		// Player looks at creature and looks nervous
		CharacterFace("Player", GORGOTH);
		CharacterAnimation("Player", ConversationAnimationType.Nervous);
		
		// Threaten to hit player
		yield return new WaitForSeconds(2.2f);
		
		// Knock back sound
		PlaySound(this.fistSound);
		
		body.ActionPlayAnimation("c-atk1");
		yield return new WaitForSeconds(1.35f);

		// Knockdown the party
		KnockdownParty();
		
		// Camera Shake
		StartCoroutine(CameraShake(1f, 0.1f));
		
		// Show dust effect
		GameObject dust = ShowDustCloud(body);
		yield return new WaitForSeconds(0.3f);

		// Stop dust effect
		VisualEffect.Stop(dust);
		yield return new WaitForSeconds(2f);
		
		// Remove the rubble
		Destroy(dust);

		yield return new WaitForSeconds(0.5f);
		
		// Party gets up
		Player.Character.Combat = true;
		
		// Stop scene
		Stop();
		yield break;
	}
	
	
	protected override void PostScene()
	{
		// Put the body under the ground
		Script.JumpToWaypoint(GORGOTH, "WP_2500_CUT2_BODY_SPAWN");

		// Set Hostility on Gorgoth		
		Character body = Script.GetCharacter(GORGOTH);
		body.FaceTowards(Player.Character.transform.position);
		body.Hostile = true;

		// Lock camera distance
		Player.Camera1.LockCameraDistance(6f);
	}
	
	private void BumpAwayFromPit(string characterName, string bumpDestination)
	{
		// Nudge Gorgoth Head away from the pit
		GameObject pitWaypoint = Script.GetObject("WP_2500_CUT2_BODY_SPAWN");
		
		GameObject go = Script.GetObject(characterName);
		if (go != null && Vector3.Distance(go.transform.position, pitWaypoint.transform.position) <= 3f)
		{
			Script.JumpToWaypoint(characterName, bumpDestination);
		}
	}
	
	private GameObject ShowDustCloud(Character body)
	{
		// Get the right hand bone to place the dust at
		GameObject dust = null;
		Transform righthand = Geometry.GetChild(body.GetModelNode(ModelNodeType.Feet), "Bip001 R Hand");
		if (righthand != null) 
		{
			dust = VisualEffect.ApplyAtLocation(righthand.position, VisualEffectType.Dust, 0f);
		}
		
		return dust;
	}
	
	private void KnockdownParty()
	{
		// Player goes down
		int delay = 4;
		Combatant gorgoth = Script.GetCombatant(GORGOTH);
		Script.GetCombatant("Player").Knockdown(gorgoth, delay);
		
		// Companion knocked down
		if (Party.Companion != null)
		{
			Script.GetCombatant(Party.Companion.name).Knockdown(gorgoth, delay);
		}
		
		// Pet knockdown
		if(Party.Pet != null)
		{
			Script.GetCombatant(Party.Pet.name).Knockdown(gorgoth, delay);
		}
		
	}
}
