/// <summary>
/// Spawns the man-eating jaglion, stops the party and holds for three seconds. The view then cuts
/// to Camera2 and moves to Camera2e before a growl. PostScene jumps the jaglion to an attack
/// waypoint and puts the party into combat.
/// </summary>
public class mv_2000_jaglion : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.Camera Camera2e;
	public UnityEngine.GameObject jaglionBlueprint;
	public Enemy sandmaw;
	public UnityEngine.AudioClip growlSound;
	
	protected override void PreScene()
	{
	    	Script.CreateObject(jaglionBlueprint, "WP_2000_JAGLION");
            
		Party.ActionStop(true);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
	    	yield return new UnityEngine.WaitForSeconds(3.000000F);

		CameraSwitch(Camera2);
		
		yield return new UnityEngine.WaitForSeconds(1.000000F);
        
        	yield return base.StartCoroutine(CameraMove(Camera2e, CAMERA_SPEED_MEDIUM));
        
        	PlaySound(growlSound);
        
		yield return new UnityEngine.WaitForSeconds(1.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
	    	// The jaglion is placed at the attack waypoint before the party enters combat.
	    	Script.JumpToWaypoint("Jaglion, Man Eating", "WP_2000_JAGLION_ATTACK");
		Party.Combat(true);
	}
}
