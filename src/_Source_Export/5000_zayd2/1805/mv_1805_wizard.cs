/// <summary>
/// Removes the ambient customer and holds a view on the player. It then plays a teleport effect and
/// sound at a waypoint and spawns Balthalus there two seconds later. He takes an angry pose, the
/// party turns to face him and the view moves to Camera2. PostScene stops the pose and opens his
/// conversation.
/// </summary>
public class mv_1805_wizard : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.GameObject balthalusBlueprint;
	public UnityEngine.AudioClip teleportSound;
	
	protected override void PreScene()
	{
		Script.DestroyObject("Ambient Customer 1805");
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(FocusCamera(Player.Character));
		
	    	UnityEngine.GameObject wp=Script.GetObject("WP_1805_WIZARD_1");
			
		VisualEffect.ApplyAtLocation(wp.transform.position, VisualEffectType.Teleport, 3F);

		PlaySound(teleportSound);

		yield return new UnityEngine.WaitForSeconds(2.000000F);

		Script.CreateObject(balthalusBlueprint, "WP_1805_WIZARD_1");

		CharacterAnimation("Balthalus", ConversationAnimationType.Angry, true);

		PartyFacesBalthalus();

		yield return base.StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));

		yield return new UnityEngine.WaitForSeconds(2.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		CharacterAnimationStop("Balthalus");

		Script.StartConversation("Balthalus");
	}

	/// <summary>
	/// Starts one facing coroutine for each party member present and awaits none of them, so the
	/// turns overlap the camera move.
	/// </summary>
	private void PartyFacesBalthalus()
	{
		base.StartCoroutine(CharacterFace("Player", "Balthalus"));

		if(Party.Companion!=null)base.StartCoroutine(CharacterFace(Party.Companion.name, "Balthalus"));

        	if(Party.Pet!=null) base.StartCoroutine(CharacterFace(Party.Pet.name, "Balthalus"));
	}
	
	/// <summary>
	/// Saves Camera1's rotation, aims it at the target, holds for 3 seconds and then restores the
	/// saved rotation. Scene awaits this, so the teleport effect waits until the rotation is
	/// restored.
	/// </summary>
	private System.Collections.IEnumerator FocusCamera(Character target)
	{
		UnityEngine.Quaternion originalRotation=Camera1.transform.rotation;
        
		CameraLookAt(target.transform.position);
		
		yield return new UnityEngine.WaitForSeconds(3.000000F);
		
		Camera1.transform.rotation=originalRotation;
	}
}
