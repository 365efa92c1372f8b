/*
 * Copies the main camera's rotation every LateUpdate, skipping frames without a main camera.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
	void LateUpdate()
	{		
		if (Camera.main && transform != null)
		{	
			transform.rotation = Camera.main.transform.rotation;
		}
	}
}
