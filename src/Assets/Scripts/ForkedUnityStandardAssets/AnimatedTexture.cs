using UnityEngine;

public class AnimatedTexture : MonoBehaviour 
{
	public int uvAnimationTileX;    //Here you can place the number of columns of your sheet. 
	public int uvAnimationTileY;    //Here you can place the number of rows of your sheet. 
	public float framesPerSecond=10.0f;

	private Vector2 tileSize;
	
	//--------
	// Unity
	//--------
	public void Start() 
	{
		tileSize = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
	}
	
	//------------------------------------------------------------------------------------------
	// Set the UV texture offset (http://forum.unity3d.com/threads/150715-Extract-Image-From-Sprite-Sheet-isnt-doable-via-script?p=1008681#post1008681)
	//
	// Allow Injection of SetTextureOffset: (http://forum.unity3d.com/threads/150715-Extract-Image-From-Sprite-Sheet-isnt-doable-via-script?p=1008682#post1008682)
	//------------------------------------------------------------------------------------------
	public void Update() 
	{	
		// Calculate index
		int index = (int)(Time.time * framesPerSecond);
		
		// Repeat when exhausting all frames
		index = index % (uvAnimationTileX * uvAnimationTileY);		
		
		// Split into horizontal and vertical index
		int uIndex = index % uvAnimationTileX;
	  	int vIndex = index / uvAnimationTileX;
		
		// Build offset
		// v coordinate is the bottom of the image in opengl so we need to invert
		Vector2 offset = new Vector2(uIndex * tileSize.x, 1.0f - tileSize.y - vIndex * tileSize.y);		
		
		// Set
    	renderer.material.SetTextureOffset("_MainTex", offset);
    	renderer.material.SetTextureScale("_MainTex", tileSize);
	}
}
