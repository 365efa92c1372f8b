/*
 * On spawn, the risen renames itself and stays non-hostile and invisible for half a second while a
 * sound and a dust effect play. It then reappears and plays its emerge animation, and turns
 * hostile only when that animation ends.
 */
using UnityEngine;
using System.Collections;

public class cv_2200_risen : MonoBehaviour
{
	public AudioClip spawnSound;

	public void EventSpawn()
	{
		StartCoroutine(SpawnCoroutine());
	}
	
	private IEnumerator SpawnCoroutine()
	{
		gameObject.name = "j.minion";
		
		Enemy enemy = GetComponent<Enemy>();
		if(enemy)
		{
			enemy.Hostile = false;
			
			Show(gameObject, false);
			enemy.ActionPlaySound(spawnSound);
			GameObject mudSplash = VisualEffect.ApplyAtLocation(transform.position, VisualEffectType.Dust, 0);
			
			yield return new WaitForSeconds(0.5f);
			
			Show(gameObject, true);
			
			// Play returns the clip's duration, used as the wait so hostility starts as the
			// animation finishes; the dust is then stopped and destroyed one second later.
			float dur = enemy.Animations.Play("c-hide_c-hub1",  WrapMode.Once, 0, 1f);
			yield return new WaitForSeconds(dur);
			
			VisualEffect.Stop(mudSplash);
			Destroy(mudSplash, 1);
			
			enemy.Hostile = true;
		}
	}

	private void Show( GameObject go, bool isVisible )
	{
		Renderer[] rendArray = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in rendArray)
	   		r.enabled = isVisible;
	}
}
