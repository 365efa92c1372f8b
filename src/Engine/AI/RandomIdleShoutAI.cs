/*
 * When not in combat, a cutscene or a conversation, and a chance roll passes, this behaviour plays
 * one random idle sound after a delay of up to 2.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomIdleShoutAI : AmbientAI {
	
	public AudioClip[] idleSounds;

	[Range(0, 100)]
	public int chance = 75;

	public override void Invoke(Character self) {
		
		if (idleSounds != null && idleSounds.Length > 0 &&
			CanPlaySounds()) {

			StartCoroutine(PlayRandomSound(self));
		}
	}
	
	private IEnumerator PlayRandomSound(Character self) {
		float f = UnityEngine.Random.Range(0f, 2.5f);
		yield return new WaitForSeconds(f);
		int n = UnityEngine.Random.Range(0, idleSounds.Length);
		self.ActionPlaySound(idleSounds[n]);
	}
	
	/// <summary>
	/// Restrict sounds based on ambient sound chance.
	/// </summary>
	private bool CanPlaySounds() {
		if (Player.Character.Combat) { return false; }
		if (Cutscene.Playing) { return false; }
		if (ConversationEngine.Playing) { return false; }
		if (chance != 100) {
			// The draw is 0–99 and passes when it is at most chance, so 75 passes on 76 of 100
			// values; 100 skips the roll.
			return (UnityEngine.Random.Range(0, 100) <= chance);
		}
		return true;
	}
}
