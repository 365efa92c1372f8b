/*
 * Flies a set of birds drawn as legacy particles. Start makes one particle and one Birds record
 * per bird, with a random start energy so the birds are out of step. Each LateUpdate, while
 * IsAnimated() is true, runs two looping countdowns per bird: the particle's energy for the wing
 * frames and the Birds record's energy for its path position. The updated particles are then
 * written back to the emitter.
 */
using System;
using UnityEngine;

public class AnimatedBirds : AnimatedParticles
{
	Particle[] particles;

	Birds[] birds;

	public float range = 2;

	public float speed = 1;

	public int BirdsCount = 1;

	public float wingFlapSpeed = 30;

    public float AngleOffset = 45;

	ParticleEmitter emitter;

	private void Start()
	{
		emitter = GetComponent<ParticleEmitter>();
		particles = new Particle[BirdsCount];
		birds = new Birds[BirdsCount];

		for (int i = 0; i < BirdsCount; ++i) 
		{
			Particle particle = new Particle();
			particle.size = UnityEngine.Random.Range(emitter.minSize, emitter.maxSize);
			particle.color = UnityEngine.Color.white;
			particle.startEnergy = 1 * speed;
			particle.energy = UnityEngine.Random.value * speed;
			particle.rotation = UnityEngine.Random.Range(0,360);
			particles[i] = particle;

			birds[i] = new Birds();
			birds[i].startEnergy = 1 * speed;
			birds[i].energy = particle.energy;
		}
		particleEmitter.particles = particles;
	}

	private void LateUpdate() 
	{		
		if (IsAnimated()) 
		{
			for (int i = 0; i < particles.Length; ++i)
			{
				Particle particle = particles[i];
				if (birds[i].isFlappingWings)
                {
					particle.energy -= Time.deltaTime * wingFlapSpeed;
					if (particle.energy < 0)
                    {
						particle.energy = particle.startEnergy;
                    }
                }
				else
                {
					particle.energy = particle.startEnergy;
                }

				birds[i].energy -= Time.deltaTime;
				if (birds[i].energy < 0)
				{
					birds[i].energy = birds[i].startEnergy;
				}

				// particles[i] still holds last frame's position, because Particle is a struct and
				// particle is a copy; the heading below points from the new position back toward
				// the old one.
				Vector3 oldPos = particles[i].position;
				// The argument runs from 0 to 1 over one loop. With speed 2, startEnergy is 2 and
				// energy falls one per second, so energy 0.5 gives (2 - 0.5) / 2 = 0.75.
				particle.position = birds[i].GetPosition((birds[i].startEnergy - birds[i].energy) / speed) * range;
				particle.rotation = AngleOffset + UnityEngine.Mathf.Atan2(oldPos.z - particle.position.z, oldPos.x - particle.position.x) * UnityEngine.Mathf.Rad2Deg;
				particles[i] = particle;
			}
			particleEmitter.particles = particles;
		}
	}
}
