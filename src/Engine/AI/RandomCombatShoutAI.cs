/*
 * Plays a random shout from the list every five to seven seconds while its Combatant is in combat
 * and not busy animating; without a Combatant the loop never starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomCombatShoutAI : MonoBehaviour {
	
	public AudioClip[] shouts;
	
	private Combatant myCharacter;
	
	private void Start() {
		myCharacter = GetComponent<Combatant>();
		if (myCharacter != null)
			StartCoroutine(ShoutLoop());
	}
	
	private IEnumerator ShoutLoop() {
		
		while (true) {
			if (myCharacter.Combat && !myCharacter.Animations.Busy) {
				int index = UnityEngine.Random.Range(0, shouts.Length);
				myCharacter.ActionPlaySound(shouts[index]);
			}
			float delay = UnityEngine.Random.Range(5f, 7f);
			yield return new WaitForSeconds(delay);
		}
	}
}
