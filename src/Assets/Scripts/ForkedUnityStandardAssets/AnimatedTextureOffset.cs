/*
 * Scrolls the material's "_Rotation" texture offset along u, growing linearly with elapsed time.
 */
using UnityEngine;

public class AnimatedTextureOffset : MonoBehaviour 
{
	public float scrollSpeed = 0.5F;
	
	//--------
	// Unity
	//--------
	void Update() 
	{
		float offset = Time.time * scrollSpeed;
		renderer.material.SetTextureOffset ("_Rotation", new Vector2(offset, 0));
	}
}
