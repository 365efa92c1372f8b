/*
 * Gives the parasite regeneration out of combat and a delayed death cutscene. Awake starts a loop
 * that heals 60 points once a second, with a battle cry, whenever the character is out of combat
 * and below maximum health. On death, the quest flag, journal entry and companion interjection
 * fire at once. A second coroutine then waits for the AI to stop grabbing and plays the portal
 * cutscene if the player is alive.
 */
using UnityEngine;
using System.Collections;

public class cv_2004_parasite : MonoBehaviour
{
	// --------------------------------
	// MEMBER VARIABLES
	// --------------------------------

	private Character myCharacter;
	
	// --------------------------------
	// UNITY METHODS
	// --------------------------------
	
	private void Awake()
	{
		myCharacter=GetComponent<Character>();
		if(myCharacter != null)
		{
			StartCoroutine(RegenerationLoop());			
		}
	}
	
	// --------------------------------
	// EVENTS
	// --------------------------------
	
	private IEnumerator RegenerationLoop()
	{
		while(true)
		{
			// All three conditions are checked on each one-second tick, so healing stops while in
			// combat or at full health.
			if(myCharacter!=null && !myCharacter.Combat && myCharacter.GetHealthPoints() < myCharacter.GetMaxHealthPoints())
			{						
				if(myCharacter.Animations != null)
				{
					myCharacter.Animations.PlayBattlecry();
				}
				
				myCharacter.ApplyHealth(60);
			}
			
			yield return new WaitForSeconds(1);
		}
	}
	
	public void EventDeath()
	{
		PlotTable.SetPlotFlag("MQ203_HiveSinkhole","Destroyed",1);
		JournalEngine.AddJournalEntry("MQ203","OtherworldlyEvil");

		Script.CompanionInterjection("Zehira",5);

		StartCoroutine(AnimatedDeathSequence());
	}

	private IEnumerator AnimatedDeathSequence()
	{
		AI_Parasite ai = GetComponent<AI_Parasite>();
		
		// Polls every half second until the AI reports it is no longer grabbing.
		while(ai.Grabbing)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		if(Player.Character.Alive)
		{
			Script.CutscenePlay("Cutscene - Portal Closes");
		}
	}
}
