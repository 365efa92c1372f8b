/*
 * Replaces normal emission with a fixed set of particles that follow random looping paths. Start
 * creates Count particles and one DragonFly path for each. While the object is visible, LateUpdate
 * counts down two timers per particle and writes the resulting positions back to the emitter. The
 * particle's own energy cycles fast under wingFlapSpeed, while the fly's separate energy tracks
 * progress around its path.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimatedDragonFlies : AnimatedParticles
{
	private Particle[] particles;
	private DragonFly[] flies;
	private ParticleEmitter emitter;
	public float range = 2;
	public float speed = 1.0f;
	public int Count = 1;
	public float wingFlapSpeed = 30.0f;

	void Start ()
	{
		// A ParticleEmitter must be on the same object; its minSize and maxSize bound each
		// particle's random size.
		emitter = GetComponent<ParticleEmitter>();
		particles = new Particle[Count];
		flies = new DragonFly[Count];
		for(int i = 0; i < Count; i++){
			Particle prt = new Particle();
			prt.size = UnityEngine.Random.Range(emitter.minSize, emitter.maxSize);
			prt.color = Color.white;
			prt.startEnergy = 1.0f * speed;
			// Both timers start at the same random point in [0, speed], so the flies start at
			// different places on their loops; startEnergy equals speed.
			prt.energy = UnityEngine.Random.value * speed;
			particles[i] = prt;
			flies[i] = new DragonFly();
			flies[i].startEnergy = 1.0f * speed;
			flies[i].energy = prt.energy;
		}
		// Assigning the array sets the emitter's live particles to exactly these Count entries.
		particleEmitter.particles = particles;
	}
	
	// LateUpdate is called once per frame
	void LateUpdate ()
	{
		if (IsAnimated()) {
			for(int i = 0; i < particles.Length; i ++){
				Particle prt = particles[i];
				// animate wings
				prt.energy -= Time.deltaTime * wingFlapSpeed;
				if (prt.energy < 0)
					prt.energy = prt.startEnergy; 
				// fly around
				flies[i].energy -= Time.deltaTime;
				if (flies[i].energy < 0)
					flies[i].energy = flies[i].startEnergy; 
				// set positions
				prt.position = flies[i].GetPosition((flies[i].startEnergy - flies[i].energy) / speed) * range;
				// set particle back
				particles[i] = prt;
			}
			particleEmitter.particles = particles;
		}
	}
}

/// <summary>
/// Builds the same kind of random elliptical loop as Birds, but it has no wing timer and moves in
/// straight lines between points.
/// </summary>
public class DragonFly {
	
	public float startEnergy;
	public float energy;
	public List<Vector3> Path = new List<Vector3>();
	public bool isFlappingWings = true;
	
	public DragonFly () {
		int PathSize = UnityEngine.Random.Range(5,10);
		float P1 = UnityEngine.Random.Range(0.0f,0.05f);
		float P2 = UnityEngine.Random.Range(0.7f,1.1f);
		float P3 = UnityEngine.Random.Range(-0.7f,0.7f);
		float P4 = UnityEngine.Random.Range(-0.7f,0.7f);
		float XZ = UnityEngine.Random.Range(0.8f,1.0f);
		float ZX = UnityEngine.Random.Range(0.8f,1.0f);
		// XZ sign
		if (UnityEngine.Random.Range(0,2) == 1)
			XZ = -XZ;
		// ZX sign
		if (UnityEngine.Random.Range(0,2) == 1)
			ZX = -ZX;
		
		float next = 0;
		for (int pi = 0; pi < PathSize; pi++) {
			Path.Add(new Vector3(XZ * (P3 + Mathf.Cos(next * Mathf.Deg2Rad) * P2), P1, ZX * (P4 + Mathf.Sin(next * Mathf.Deg2Rad) * P2)));
			next += 360.0f / PathSize;
		}
	}
	
	Vector3 CatmullRom(Vector3 prev, Vector3 start, Vector3 end, Vector3 next, float mu) {
		float mu2 = mu * mu;
		float mu3 = mu2 * mu;
		
		return
			prev * (-0.5f * mu3 + mu2 - 0.5f * mu) +
				start * (1.5f * mu3 + -2.5f * mu2 + 1.0f) +
				end * (-1.5f * mu3 + 2.0f * mu2 + 0.5f * mu) +
				next * (0.5f * mu3 - 0.5f * mu2);
	}
	
	public Vector3 GetPosition(float Progress) {
		// buzz around
		int prevIndex = (int)(Progress * Path.Count);
		int currentIndex = (prevIndex + 1) % Path.Count;
		if (prevIndex < 0) prevIndex = 0;
		if (prevIndex >= Path.Count) prevIndex = Path.Count - 1;
		float t = (Progress - prevIndex * (1.0f / Path.Count)) * Path.Count;
		// Linear interpolation: with 5 points and progress 0.3, prevIndex is 1 and t = (0.3 - 0.2)
		// * 5 = 0.5, which gives the midpoint of points 1 and 2.
		return Vector3.Lerp(Path[prevIndex], Path[currentIndex], t);
	}
}
