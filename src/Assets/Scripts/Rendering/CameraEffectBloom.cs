using UnityEngine;

//----------------------------------------------------------------------------
// Bloom effect added to camera when client requires it
//----------------------------------------------------------------------------
[ExecuteInEditMode]
public class CameraEffectBloom : MonoBehaviour
{
	[SerializeField]
	public Material bloomMaterial;
	
	//----------------------------------------------------------------------------
	// Public Parameters
	//----------------------------------------------------------------------------
	public float intensity = 0.45f;
	public float threshhold = 0.16f;
	public float blurWidth = 1.0f;
	
	//----------------------------------------------------------------------------
	// Private
	//----------------------------------------------------------------------------
	private bool supported;
	private RenderTexture tempRtA;
	private RenderTexture tempRtB; // low resolution
		
	//----------------------------------------------------------------------------
	// Determines if this shader is supported by the client...
	//----------------------------------------------------------------------------
	private bool Supported()
	{
		if(supported)
			return true;
		
		// Cache calculations as they're static
		supported = SystemInfo.supportsImageEffects && SystemInfo.supportsRenderTextures && bloomMaterial.shader.isSupported;	
		return supported;
	}
	
	//----------------------------------------------------------------------------
	// Buffers for low-resolution (quarter the actual canvas)
	//----------------------------------------------------------------------------
	private void CreateBuffers()
	{				
		// Create at current resolution...
		if(!tempRtA)
		{
			tempRtA = new RenderTexture(Screen.width/4, Screen.height/4, 0);
			tempRtA.hideFlags = HideFlags.DontSave;
		}
		if(!tempRtB)
		{
			tempRtB = new RenderTexture(Screen.width/4, Screen.height/4, 0);
			tempRtB.hideFlags = HideFlags.DontSave;
		}
		
	}
	
	//----------------------------------------------------------------------------
	// Clean buffers upon disable...
	//----------------------------------------------------------------------------
	private void OnDisable()
	{				
		if(tempRtA)
		{
			Destroy(tempRtA);	
			tempRtA = null;
		}
		if(tempRtB)
		{
			Destroy(tempRtB);
			tempRtB = null;
		}
		
	}
		
	//----------------------------------------------------------------------------
	// Prevent rendering when the client does not have the ability...
	//----------------------------------------------------------------------------
	private bool EarlyOutIfNotSupported (RenderTexture source, RenderTexture destination)
	{
		if(!Supported())
		{
			enabled = false;
			Graphics.Blit(source, destination);
			return true;
		}
		return false;
	}
	
	//----------------------------------------------------------------------------
	// Actual code that implements the rendering...
	//----------------------------------------------------------------------------
	private void OnRenderImage (RenderTexture source, RenderTexture destination) 
	{
		// Creates buffers if they do not exist yet
		CreateBuffers();
		
		// Determine if the client can even do this...
		if(EarlyOutIfNotSupported(source, destination))
			return;

		// Update the shader's parameters
		// Pixel lights
		// Knee to start cutting off colors
		// Maxium brightness
		bloomMaterial.SetVector("_Parameter", new Vector4(0.0f, intensity, threshhold, intensity / (1.0f - threshhold)));
		
		// Calculate oursvles an 1/8 sized pixel (4 pixel region, 2 iterations of blur)
		float sampleScaleX = 1.0f / (source.width * 1.0f);
		float sampleScaleY = 1.0f / (source.height * 1.0f);
		sampleScaleX *= 4.0f * blurWidth;
		sampleScaleY *= 4.0f * blurWidth;				

		// Prefilter quater size with IgnoreThreshold added in
		tempRtB.DiscardContents();		
		Graphics.Blit (source, tempRtB, bloomMaterial, 1);
			
		// Blur 1/8 texture...
		bloomMaterial.SetVector ("_OffsetsA", new Vector4(0f, 0.5f * sampleScaleY, 0f, -0.5f * sampleScaleY));
		bloomMaterial.SetVector ("_OffsetsB", new Vector4(0f, 1.5f * sampleScaleY, 0f, -1.5f * sampleScaleY));
		tempRtA.DiscardContents();
		Graphics.Blit (tempRtB, tempRtA, bloomMaterial, 2);
		
		bloomMaterial.SetVector ("_OffsetsA", new Vector4(0.5f * sampleScaleX, 0.0f, -0.5f * sampleScaleX, 0.0f));
		bloomMaterial.SetVector ("_OffsetsB", new Vector4(1.5f * sampleScaleX, 0.0f, -1.5f * sampleScaleX, 0.0f));
		tempRtB.DiscardContents();
		Graphics.Blit (tempRtA, tempRtB, bloomMaterial, 2);
				
		// Render
		bloomMaterial.SetTexture ("_Bloom", tempRtB);
		Graphics.Blit (source, destination, bloomMaterial, 0);
	}
}
