/*
 * Moves a fixed set of particles along short random zig-zag paths. Start creates FlyCount
 * particles, each with its own Fly path. While the object is visible, LateUpdate counts each
 * particle's energy down in seconds and maps the elapsed fraction to a point on that path. When
 * the energy runs out, the particle restarts its path with a new random rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimatedFlies : AnimatedParticles
{
	private Particle[] particles;
	private Fly[] flies;
	private ParticleEmitter emitter;
	public float range = 2;
	public float speed = 1.0f;
	public int FlyCount = 1;

	void Start ()
	{
		emitter = GetComponent<ParticleEmitter>();
		particles = new Particle[FlyCount];
		flies = new Fly[FlyCount];
		for(int i = 0; i < FlyCount; i++){
			Particle prt = new Particle();
			prt.size = UnityEngine.Random.Range(emitter.minSize, emitter.maxSize);
			prt.color = Color.white;
			prt.startEnergy = 1.0f * speed;
			// A random start energy puts each fly at a different point of its path; integer
			// Random.Range(0,360) gives whole degrees from 0 to 359.
			prt.energy = UnityEngine.Random.value * speed;
			prt.rotation = UnityEngine.Random.Range(0,360);
			particles[i] = prt;
			flies[i] = new Fly();
		}
		particleEmitter.particles = particles;
	}
	
	// LateUpdate is called once per frame
	void LateUpdate ()
	{
		if (IsAnimated()) {
			for(int i = 0; i < particles.Length; i ++){
				Particle prt = particles[i];
				prt.energy -= Time.deltaTime;
				// restart the path with a new rotation
				if (prt.energy < 0) {
					prt.rotation = UnityEngine.Random.Range(0, 360);
					prt.energy = prt.startEnergy; 
				}
				// Elapsed fraction example: speed 1 and energy 0.25 give progress 0.75, which is
				// then scaled by range.
				prt.position = flies[i].GetPosition((prt.startEnergy - prt.energy) / speed) * range;
				particles[i] = prt;
			}
			particleEmitter.particles = particles;
		}
	}
}

public class Fly {
	
	public List<Vector3> Path = new List<Vector3>();
	
	public Fly () {
		// generate points on a slightly randomized sine wave, all around the sphere
		int PathSize = UnityEngine.Random.Range(5,10);
		// One random height amplitude per fly; each point's y is height * sin(pi) with pi in
		// radians, so the first point is at y 0.
		float height = UnityEngine.Random.value;
		for (int pi = 0; pi < PathSize; pi++) {
			if (pi > 0) {
				Vector2 prev = new Vector2(Path[pi-1].x, Path[pi-1].z);
				Vector2 current = Random.insideUnitCircle;
				// The step from the previous point toward a random point in the unit circle is
				// stored as an absolute position. Points after the first therefore lie 0.4 from
				// the vertical axis in xz.
				current = (current - prev).normalized * .4f;
				Path.Add(new Vector3(current.x, height * Mathf.Sin(pi), current.y));
			}
			else {
				// The sphere point's x and y become the first point's x and z, so it lies within
				// radius 1 of the axis.
				Vector3 current = Random.onUnitSphere;
				Path.Add(new Vector3(current.x, height * Mathf.Sin(pi), current.y));
			}
		}
	}

	public Vector3 GetPosition(float Progress) {
		// buzz around
		int prevIndex = (int)(Progress * Path.Count);
		// The modulo makes the last segment run back to point 0, closing the loop.
		int currentIndex = (prevIndex + 1) % Path.Count;
		if (prevIndex < 0) prevIndex = 0;
		if (prevIndex >= Path.Count) prevIndex = Path.Count - 1;
		float t = (Progress - prevIndex * (1.0f / Path.Count)) * Path.Count;
		return Vector3.Lerp(Path[prevIndex], Path[currentIndex], t);
	}
}
