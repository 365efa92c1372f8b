/// <summary>
/// Stops the party, then runs a timed shot sequence: a wait, a move to Camera1e, and cuts to
/// Camera2 and Camera3. A one-shot animation and a roar then play on the Cleaver, and PostScene
/// marks that character hostile.
/// </summary>
public class mv_1406_cleaver : Cutscene
{
	public UnityEngine.Camera Camera1e;
	public UnityEngine.Camera Camera2;
	public UnityEngine.Camera Camera3;
	public UnityEngine.AudioClip icadylianRoar;
	
	protected override void PreScene()
	{
		Party.ActionStop(true);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		// CAMERA_SPEED_MEDIUM is used here as a wait in seconds.
		yield return new UnityEngine.WaitForSeconds(CAMERA_SPEED_MEDIUM);
		yield return base.StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_MEDIUM));
		
		yield return new UnityEngine.WaitForSeconds(2.000000F);
		CameraSwitch(Camera2);
		
		yield return new UnityEngine.WaitForSeconds(3.000000F);
		CameraSwitch(Camera3);
		
		CharacterAnimation("Icadylian, Cleaver", "c-hub1_bat", false);
		
		PlaySound(icadylianRoar);
		
		yield return new UnityEngine.WaitForSeconds(2.000000F);
		
		Stop();
	}
	
	protected override void PostScene()
	{
		Script.SetHostile("Icadylian, Cleaver", true);
	}
}
