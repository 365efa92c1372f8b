/*
 * Applies an image effect that passes each rendered camera frame through one material; on Android
 * it disables itself on wake-up, so frames are left as rendered.
 */
using UnityEngine;

//----------------------------------------------------------------------------
// Colorize effect added to camera when client requires it
//----------------------------------------------------------------------------
[ExecuteInEditMode]
public class CameraEffectColorize : MonoBehaviour
{
	//----------------------------------------------------------------------------
	// Material to render
	//----------------------------------------------------------------------------
	[SerializeField]
	public Material material;
		
	//--------
	// Unity
	//--------
	void Awake() 
	{
		// Disabled components receive no OnRenderImage calls, so Android frames skip the material
		// pass.
		if (Device.GetIsAndroid())
			enabled = false;
	}
	
	//----------------------------------------------------------------------------
	// Rendering
	//----------------------------------------------------------------------------
	void OnRenderImage (RenderTexture source, RenderTexture destination) 
	{
		// Draws source into destination through every pass of the material.
		Graphics.Blit(source, destination, material);
	}
}
