using UnityEngine;

// This class provides the logic for a trigger that springs an encounter: the first time the player walks in,
// the creatures of the first EncounterCreatureList on this object that suits the player's level appear at
// the spawn points and attack.
public class TriggerEncounter : Trigger 
{
	// Where the creatures appear, in turn (at the trigger when empty)
	public Transform[] spawnPoints = new Transform[0];
	
	//----------------------------------------------------------------------------
	// Detect collisions
	//	- Spring the encounter once
	//----------------------------------------------------------------------------
	public override void OnTriggerEnter(Collider collisionInfo)
	{
		if (activated && Player.IsPlayer(collisionInfo.gameObject))
		{
			activated = false;
			
			SpawnCreatures();
			
			if (Events)
				Events.EventEnter();
		}
	}
	
	//----------------------------------------------------------------------------
	// Create the creatures of the first list that suits the player
	//----------------------------------------------------------------------------
	private void SpawnCreatures()
	{
		Component[] lists = GetComponents(typeof(EncounterCreatureList));
		for (int i = 0; i < lists.Length; i++)
		{
			EncounterCreatureList list = (EncounterCreatureList)lists[i];
			if (list.IsTriggered(Player.Character))
			{
				for (int c = 0; c < list.Creatures.Length; c++)
				{
					if (list.Creatures[c] != null)
					{
						Transform point = transform;
						if (spawnPoints.Length > 0)
						{
							point = spawnPoints[c % spawnPoints.Length];
						}
						
						GameObject creature = Instantiate(list.Creatures[c], point.position, point.rotation) as GameObject;
						creature.name = list.Creatures[c].name;
						
						Enemy enemy = (Enemy)creature.GetComponent(typeof(Enemy));
						if (enemy != null)
						{
							enemy.Hostile = true;
						}
					}
				}
				break;
			}
		}
	}
}
