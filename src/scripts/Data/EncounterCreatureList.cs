/*
 * Lists creatures for an encounter, gated by player level.
 */
using UnityEngine;

public class EncounterCreatureList : MonoBehaviour{
	public int PlayerMinLevel;
	public int PlayerMaxLevel = 10;
	public GameObject[] Creatures = new GameObject[1];
	
	public bool IsTriggered(Player player){
		int level = player.GetLevel();		
		// Both ends are inclusive: min 3 and max 10 trigger for levels 3 through 10.
		return !(level < PlayerMinLevel || level > PlayerMaxLevel);
	}
}
