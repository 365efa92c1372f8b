/*
 * Outside combat, cutscenes and conversations, this behaviour passes a chance roll and then plays
 * a random idle animation after a short random delay. The sound at the same index plays if a
 * second roll passes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RandomIdleAI : AmbientAI {
	
	public string[] idleAnimationNames;
	public AudioClip[] idleAnimationSounds;

	[Range(0, 100)]
	public int animChance = 75;
	[Range(0, 100)]
	public int soundChance = 30;
	
	public override void Invoke(Character self) {

		if (idleAnimationNames != null && idleAnimationNames.Length > 0 &&
			CanPlayAnimations()) {

			StartCoroutine(PlayRandomAnimation(self));
		}
	}

	private IEnumerator PlayRandomAnimation(Character self) {
		// A random 0–2.5 second delay staggers characters invoked on the same tick.
		float f = UnityEngine.Random.Range(0f, 2.5f);
		yield return new WaitForSeconds(f);
		int n = UnityEngine.Random.Range(0, idleAnimationNames.Length);
		self.Animations.PlayOnce(idleAnimationNames[n]);
		// Sounds pair with animations by index, and a missing or null entry skips the sound. The
		// 0–99 draw passes when it is at most soundChance, so 30 passes on 31 values.
		if (idleAnimationSounds.Length > n &&
			UnityEngine.Random.Range(0, 100) <= soundChance &&
			idleAnimationSounds[n] != null) {

			self.ActionPlaySound(idleAnimationSounds[n]);
		}
	}

	/// <summary>
	/// Restrict animation based on ambient animation chance.
	/// </summary>
	private bool CanPlayAnimations() {
		if (Player.Character.Combat) { return false; }
		if (Cutscene.Playing) { return false; }
		if (ConversationEngine.Playing) { return false; }
		// At 100 the roll is skipped. Otherwise a 0–99 draw passes when it is at most animChance;
		// for example, 75 passes on 0–75.
		if (animChance != 100) {
			return (UnityEngine.Random.Range(0, 100) <= animChance);
		}
		return true;
	}
}
