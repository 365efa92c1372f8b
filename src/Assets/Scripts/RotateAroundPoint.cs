/*
 * Each frame, in the editor and in play mode, places every live particle of the attached emitter
 * on a horizontal circle of radius range, at an angle set by its elapsed energy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotateAroundPoint : MonoBehaviour
{
	private ParticleEmitter emitter;
	public float range = 2;
	public float speed = 1.0f;
	
	void Start ()
	{
		emitter = GetComponent<ParticleEmitter>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// With a life of 1.1/speed and an angle of elapsed * 360 * speed, a particle completes a
		// full turn after 1/speed seconds and lives 10% longer; at speed 2 it turns once in 0.5 s
		// and lives 0.55 s.
		emitter.minEnergy = 1.1f / speed;
		emitter.maxEnergy = 1.1f / speed;
		Particle[] particles = emitter.particles;
		for(int i = 0; i < particles.Length; i ++){
			Particle prt = particles[i];
			// Circular movement
			prt.position = (Quaternion.AngleAxis((prt.startEnergy - prt.energy) * 360.0f * speed, Vector3.up) * new Vector3(range, 0, 0));
			particles[i] = prt;
		}
		particleEmitter.particles = particles;
	}
}
