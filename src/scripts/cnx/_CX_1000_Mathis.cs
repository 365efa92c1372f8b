/*
 * Awake starts a coroutine that loops forever. While the player is in combat and the game is not
 * paused, each cycle plays a random conversation pose and may shout. Each cycle waits one second;
 * in combat it also adds the pose length plus one more second.
 */
using System.Collections;
using UnityEngine;

public class cv_1000_mathis : MonoBehaviour {
	private Character myCharacter;
	private float lastShoutTime;
	
	void Awake() {
		myCharacter = GetComponent<Character>();
		
		StartCoroutine(CombatLoop());
	}
	
	// ---------------------
	// Combat
	// ---------------------
	// loop and play the random one shots on intervals when combat starts.

	private IEnumerator CombatLoop() {
		while (true) {
			float dur = 1.0f;
			
			if (Player.Character.Combat && !Game.Paused) {
				dur += PlayRandomOneShotAnimation() + 1.0f;

				PlayRandomShout();
			}
			yield return new WaitForSeconds(dur);
		}
	}
	
	private float PlayRandomOneShotAnimation()
	{
		// The range is 0 to 99. Values 0 to 40 play Plead (41%), 41 to 60 Fearful, 61 to 80
		// Dejected and 81 to 90 Nervous; 91 to 99 play nothing and return 0 seconds.
		int rand = Random.Range(0, 100);
		if ( rand <= 40 ) {
			return myCharacter.Animations.PlayConversationAnimation(ConversationAnimationType.Plead);
		} else if ( rand <= 60 ) {
			return myCharacter.Animations.PlayConversationAnimation(ConversationAnimationType.Fearful);
		} else if ( rand <= 80 ) {
			return myCharacter.Animations.PlayConversationAnimation(ConversationAnimationType.Dejected);
		} else if ( rand <= 90 ) {
			return myCharacter.Animations.PlayConversationAnimation(ConversationAnimationType.Nervous);
		}
		return 0.0f;
	}
	
	private void PlayRandomShout()
	{
		// Only shout every 10 seconds
		if (Time.time - lastShoutTime >= 10.0f)
		{
			// Values 0 to 35 play bat1 and 36 to 70 play bat2. Values 71 to 99 play nothing and
			// leave the 10-second timer unchanged.
			int rand = Random.Range(0, 100);
			if (rand <= 35)
			{
				myCharacter.ActionPlayVoice("vsm_lordmathis_bat1");
				lastShoutTime = Time.time;
			}
			else if (rand <= 70)
			{
				myCharacter.ActionPlayVoice("vsm_lordmathis_bat2");
				lastShoutTime = Time.time;
			}
		}
	}
}
