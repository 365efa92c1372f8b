/*
 * When the lich dies, it plays its death animation and marks the sinkhole destroyed. Then it kills
 * every other undead enemy, disables and destroys all encounter triggers, opens the map exit and
 * plays the portal cutscene.
 */
using UnityEngine;

public class cv_2200_lich : MonoBehaviour
{
	public void EventDeath()
	{
		Enemy e = GetComponent<Enemy>();
		if(e != null)
		{
			e.ActionPlayAnimation("c_death1");
		}
		
		PlotTable.SetPlotFlag("MQ204_SwampSinkhole","Destroyed",1);
		JournalEngine.AddJournalEntry("MQ204","UndeadSorcerer");

		Script.CompanionInterjection("Zehira",4);
		
		Enemy[] enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
		if(enemies!=null)
		{
			for(int i=0; i< enemies.Length; i++)
			{
				// This object is excluded by name, so any undead enemy with the same name is
				// spared too; the rest die with the player as killer.
				if(enemies[i].race == RacialType.Undead && enemies[i].name != this.name)
				{
					enemies[i].ApplyDeath(Player.Character,DeathType.Normal);
				}
			}
		}

		Object []encounters;
		encounters = FindObjectsOfType(typeof(TriggerEncounter));
		if(encounters!=null)
		{
			for(int i=0; i< encounters.Length; i++)
			{
				TriggerEncounter te = encounters[i] as TriggerEncounter;
				// Each trigger is marked inactive and then destroyed with no delay.
				te.activated=false;
				Level.DestroySceneObject(te.gameObject,0);
			}
		}		
		
		Script.SetActive("Exit - Map",true);
		Script.CutscenePlay("Cutscene - Portal Closes");
	}
}
