/*
 * Generates a random closed loop of 5 to 9 points around an offset, scaled circle and returns
 * smooth positions along it using Catmull-Rom interpolation. It also flips a flap/glide flag on a
 * timer based on Time.time. Each GetPosition call takes the fraction of the loop travelled and
 * advances the wing state as a side effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Birds {

	public float startEnergy;
	public float energy;
	public bool isFlappingWings = false;
	public float wingStart;

	public List<Vector3> Path = new List<Vector3>();
	public float wingDuration = 0.5f;
	public float wingTime = 1.0f;
	public float glideTime = 3.0f;

	public Birds () {
		// Integer Random.Range excludes its maximum, giving 5 to 9 points. P1 is the fixed height,
		// P2 the radius, and P3 and P4 the centre offset.
		int PathSize = UnityEngine.Random.Range(5,10);
		float P1 = UnityEngine.Random.Range(0.0f,0.05f);
		float P2 = UnityEngine.Random.Range(0.7f,1.1f);
		float P3 = UnityEngine.Random.Range(-0.7f,0.7f);
		float P4 = UnityEngine.Random.Range(-0.7f,0.7f);
		float XZ = UnityEngine.Random.Range(0.8f,1.0f);
		float ZX = UnityEngine.Random.Range(0.8f,1.0f);
		wingStart = UnityEngine.Random.Range(0.3f,1.0f);
		wingTime = UnityEngine.Random.Range(2.3f,3.0f);
		glideTime = UnityEngine.Random.Range(5.3f,7.0f);
		// XZ sign
		if (UnityEngine.Random.Range(0,2) == 1)
			XZ = -XZ;
		// ZX sign
		if (UnityEngine.Random.Range(0,2) == 1)
			ZX = -ZX;

		float next = 0.0f;
		for (int pi = 0; pi < PathSize; pi++) {
			// Points sit at equal angles, for example 6 points every 60 degrees. Each axis, centre
			// included, is scaled and possibly mirrored by XZ or ZX.
			Path.Add(new Vector3(XZ * (P3 + Mathf.Cos(next * Mathf.Deg2Rad) * P2), P1, ZX * (P4 + Mathf.Sin(next * Mathf.Deg2Rad) * P2)));
			next += 360.0f / PathSize;
		}
	}
	
	Vector3 CatmullRom(Vector3 prev, Vector3 start, Vector3 end, Vector3 next, float mu) {
		float mu2 = mu * mu;
		float mu3 = mu2 * mu;

		// At mu 0 the weights give exactly start and at mu 1 exactly end; prev and next only shape
		// the curve between them.
		return
			prev * (-0.5f * mu3 + mu2 - 0.5f * mu) +
			start * (1.5f * mu3 + -2.5f * mu2 + 1.0f) +
			end * (-1.5f * mu3 + 2.0f * mu2 + 0.5f * mu) +
			next * (0.5f * mu3 - 0.5f * mu2);
	}

	public Vector3 GetPosition(float Progress) {
		// swap between gliding and flapping
		if (Time.time - wingStart > wingDuration) {
			wingStart = Time.time;
			isFlappingWings = !isFlappingWings;
			if (isFlappingWings == false)
				wingDuration = glideTime;
			else
				wingDuration = wingTime;
		}
		// buzz around
		int prevIndex = (int)(Progress * Path.Count);
		int currentIndex = (prevIndex + 1) % Path.Count;
		if (prevIndex < 0) prevIndex = 0;
		if (prevIndex >= Path.Count) prevIndex = Path.Count - 1;
		float t = (Progress - prevIndex * (1.0f / Path.Count)) * Path.Count;
		int prevPrevIndex = (prevIndex + Path.Count - 1) % Path.Count;
		int nextIndex = (currentIndex + 1) % Path.Count;
		
		return CatmullRom(Path[prevPrevIndex], Path[prevIndex], Path[currentIndex], Path[nextIndex], t);
	}
}
