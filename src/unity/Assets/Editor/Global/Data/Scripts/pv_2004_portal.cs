using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class pv_2004_portal : MonoBehaviour 
{
	public Transform portalObject; // Used to transform the portal.
    public GameObject portalCloseVfx;
    public AudioClip portalCloseSfx;
	
	public void Close() 
	{
		StartCoroutine(CloseCoroutine());
	}
	
	private IEnumerator CloseCoroutine()
	{
		
		if (audio != null)
		{
			audio.mute = true;
		}
        
        GameObject poof = Instantiate(portalCloseVfx, portalObject.position, portalObject.rotation) as GameObject;
        Player.HUD.PlaySound(portalCloseSfx);
		
		// Shrink the portal...
		while(portalObject.localScale.x > 0.1f)
		{
			portalObject.localScale = Vector3.Lerp(portalObject.localScale, Vector3.zero, Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		portalObject.localScale = Vector3.zero;
		
		// Destroy visual effects
		VisualEffect.Stop(portalObject.gameObject);
		VisualEffect.Stop(poof);
        
        // Wait until pop effect has faded to destroy it...
        yield return new WaitForSeconds(1.0f);
        Destroy(poof);
	}
}
