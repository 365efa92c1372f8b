/*
 * Contains two helpers. AnimatedParticles records whether this object's renderer is visible to any
 * camera, so subclasses can skip per-frame work. ParticleControl copies a master legacy emitter's
 * settings, renderer material and animator settings onto a list of follower emitters every frame,
 * in the editor as well as in play mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimatedParticles : MonoBehaviour {

	protected bool animated = true;

	protected bool IsAnimated () {
		return animated;
	}

	/// <summary>
	/// Unity sends these callbacks when the renderer on this object becomes visible or invisible to
	/// any camera. animated starts true so work runs before the first callback.
	/// </summary>
	void OnBecameVisible() {
		animated = true;
	}
	void OnBecameInvisible() {
		animated = false;
	}

}

[ExecuteInEditMode]
public class ParticleControl : MonoBehaviour {

	public List<ParticleEmitter> ParticleEmitters;
	public ParticleEmitter Master;

	// Update is called once per frame
	void Update () {

		// Master and every listed emitter need a ParticleAnimator and a ParticleRenderer;
		// GetComponent returns null without them, and the property copies below then throw.
		ParticleAnimator Animator = Master.GetComponent<ParticleAnimator>();

		for (int pi = 0; pi < ParticleEmitters.Count; pi++) {
			ParticleEmitter peData = ParticleEmitters[pi];
			// emitters
			peData.angularVelocity = Master.angularVelocity;
			peData.emit = Master.emit;
			peData.emitterVelocityScale = Master.emitterVelocityScale;
			peData.localVelocity = Master.localVelocity;
			peData.maxEmission = Master.maxEmission;
			peData.maxEnergy = Master.maxEnergy;
			peData.maxSize = Master.maxSize;
			peData.minEmission = Master.minEmission;
			peData.minEnergy = Master.minEnergy;
			peData.minSize = Master.minSize;
			peData.rndAngularVelocity = Master.rndAngularVelocity;
			peData.rndRotation = Master.rndRotation;
			peData.rndVelocity = Master.rndVelocity;
			peData.useWorldSpace = Master.useWorldSpace;
			peData.worldVelocity = Master.worldVelocity;
			// renderers
			ParticleRenderer rendData = peData.GetComponent<ParticleRenderer>();
			// sharedMaterial assigns the asset itself, so all followers render with the master's
			// material and no per-renderer copies are made.
			rendData.sharedMaterial = Master.GetComponent<ParticleRenderer>().sharedMaterial;
			// animators
			ParticleAnimator animData = peData.GetComponent<ParticleAnimator>();
			animData.colorAnimation = Animator.colorAnimation;
			animData.damping = Animator.damping;
			animData.doesAnimateColor = Animator.doesAnimateColor;
			animData.force = Animator.force;
			animData.localRotationAxis = Animator.localRotationAxis;
			animData.rndForce = Animator.rndForce;
			animData.sizeGrow = Animator.sizeGrow;
			animData.worldRotationAxis = Animator.worldRotationAxis;
		}

	}

}
