/*
 * Enables itself when its renderer becomes visible, disables itself when invisible, and forwards
 * each change to one registered observer.
 */
using UnityEngine;

public class DoNotRender : MonoBehaviour
{
	// Object to send messages too on render
	private MonoBehaviour observer;
	
	public void AddObserver(MonoBehaviour go)
	{
		// Replaces any earlier observer.
		observer = go;	
	}
	
	void OnBecameVisible()
	{
		enabled = true;
		if(observer != null)
			observer.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);	
	}
	
	void OnBecameInvisible()
	{
		enabled = false;
		if(observer != null)
			observer.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);	
	}
}
