/*
 * Varies the attached light's intensity between minIntensity and maxIntensity by sampling Perlin
 * noise along time.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightFlicker : MonoBehaviour 
{
	private float random;
	public float minIntensity = 0.25f;
	public float maxIntensity = 0.5f;
	
	void Start()
	{
		// A random noise row keeps instances out of step.
		random = Random.Range(0.0f, 65535.0f);
	}
	
	void Update () 
	{
		float noise = Mathf.PerlinNoise(random, Time.time);
		light.intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
	}
}
