using UnityEngine;
using System.Collections;

//----------------------------------------------------------------------------
// This class handles the effects from Light/Torch spell
//----------------------------------------------------------------------------
public class LightEffect
{
	//----------------------------------------------------------------------------
	// Increment/decrement the intensity of the light source...
	//----------------------------------------------------------------------------
	public static IEnumerator LerpIntensity(Light light, float intensityStart, float intensityEnd, float duration)
	{
		if(light != null)
		{
			// Set starting value..
			light.intensity = intensityStart;
			
			// If the light source is off (like a torch) turn back on
			light.enabled = true;
			
			// Increment intensity to light source
			if(intensityEnd > intensityStart)
			{
				while(light.intensity < intensityEnd)
				{
					// Each frame adds a deltaTime share of the full range, so the change takes
					// about duration seconds; 0 to 2 over 4 s at 0.02 s frames adds 0.01 per
					// frame.
					light.intensity += (intensityEnd - intensityStart) * Time.deltaTime / duration;
					yield return null;
				}
			}
			// Decrement intensity to light source
			else
			{
				// Equal start and end values also land here, and the loop then never runs.
				while(light.intensity > intensityEnd)
				{
					light.intensity -= (intensityStart - intensityEnd) * Time.deltaTime / duration;
					yield return null;
				}
			}
			
			// Ensure maximum changes are applied...	
			light.intensity = intensityEnd;
			
			// If the light source has been dimmed completely (like a torch),
			// disable the rendering component..
			if(intensityEnd <= 0.0f)
			{
				light.enabled = false;
			}			
		}
	}
}
