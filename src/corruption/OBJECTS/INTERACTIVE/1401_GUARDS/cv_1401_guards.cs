/*
 * Conversation actions for the drunken guards. Attacking turns both name variants of each guard
 * hostile, and going upstairs removes the clothed pair and logs the journal. Forcing or unlocking
 * opens the Door on this object's root and sets it inactive. Unlocking also puts the undressed
 * pair to sleep in their beds and switches off Ibzu's talk trigger.
 */
using UnityEngine;

public class cv_1401_guards : MonoBehaviour
{
	public void CNX_Attack()
	{
		// All four names are set, so each guard turns hostile whether or not the name has the ",
		// Naked" suffix.
		Script.SetHostile("Ibzu, Naked",true);
		Script.SetHostile("Hafa, Naked",true);
		Script.SetHostile("Hafa",true);
		Script.SetHostile("Ibzu",true);

		PlotTable.SetPlotFlag("MQ102_UNIFORMS","Fight",1);
	}

	public void CNX_Upstairs()
	{
		Script.DestroyObject("Ibzu",0.25f);
		Script.DestroyObject("Hafa",0.25f);

		Player.HUD.Clear();

		PlotTable.SetPlotFlag("MQ102_UNIFORMS","Upstairs",1);
		JournalEngine.AddJournalEntry("MQ102","DrunkenGuards");
	}
	
	public void CNX_ForceDoor()
	{
		Player.HUD.PlaySound(DoorSmashSound);

		// The door is looked up on the root transform, so this component can sit on a child
		// object; with no Door there, only the sound plays and the HUD clears.
		Door door = (Door)transform.root.GetComponent(typeof(Door));

		if(door != null)
		{
			door.Open();
			door.SceneState = SceneStateType.Inactive;
		}
		
		Player.HUD.Clear();
	}
	
	public void CNX_UnlockDoor()
	{
		Player.HUD.PlaySound(DoorUnlockSound);

		Door door = (Door)transform.root.GetComponent(typeof(Door));

		if(door != null)
		{
			door.Open();
			door.SceneState = SceneStateType.Inactive;
		}
		
		Player.HUD.Clear();

		PlotTable.SetPlotFlag("MQ102_UNIFORMS","Sleeping",1);

		SetAsleep("Hafa, Naked","WP_1402_HAFA_BED");
		SetAsleep("Ibzu, Naked","WP_1402_IBZU_BED");

		// The trigger's activated flag is cleared and the trigger object is then deactivated; a
		// missing object or component only skips the flag reset.
		GameObject trigger = Script.GetObject("Trigger Talk - Ibzu");
		if(trigger != null)
		{
			TriggerTalk tt = trigger.GetComponent(typeof(TriggerTalk)) as TriggerTalk;
			
			if(tt != null)
			{
				tt.activated=false;
			}
		}
		Script.SetActive("Trigger Talk - Ibzu",false);
	}

	/// <summary>
	/// Moves the character to the bed waypoint and deactivates it, then plays the sleep animation
	/// if the character can still be found.
	/// </summary>
	private void SetAsleep(string characterName, string waypoint)
	{
		Script.JumpToWaypoint(characterName,waypoint);
		Script.SetActive(characterName,false);
		
		Character target = Script.GetCharacter(characterName);
		if(target!=null)
		{
			target.Animations.PlaySleep();
		}
	}

	public AudioClip DoorSmashSound;
	public AudioClip DoorUnlockSound;
}
