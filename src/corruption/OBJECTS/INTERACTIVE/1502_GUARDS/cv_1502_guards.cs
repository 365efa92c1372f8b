/*
 * Makes the Oblong guards hostile when this guard sees the player out of uniform. Start launches a
 * polling loop only if the MQ102_COOK Sleeping flag is 0 and a Character is attached. Every 1.5
 * seconds, while that character is active, a sight check runs. The first time the player is seen
 * without the uniform, every guard with one of the three listed names turns hostile and the loop
 * ends.
 */
using UnityEngine;
using System.Collections;

public class cv_1502_guards : MonoBehaviour
{
	private Character myCharacter;

	private void Start()
	{
		if(PlotTable.GetPlotFlag("MQ102_COOK","Sleeping")==0)
		{
			myCharacter = (Character)GetComponent(typeof(Character));
			if(myCharacter!=null)
			{
				StartCoroutine(SearchLoop());
			}
		}
	}
	
	private IEnumerator SearchLoop()
	{
		while(true)
		{
			if(myCharacter.Active)
			{
				if(IsObjectVisible(Player.Character.transform))
				{
					// Wearing no armour, or armour with any other name than the uniform, counts as
					// being out of uniform.
					if(Player.Character.Armour == null || Player.Character.Armour.name != "it_qu_mq102_uniforms")
					{
						GoHostile();
						// The break ends the coroutine, so this component triggers hostility at
						// most once.
						break;
					}
				}
			}
			yield return new WaitForSeconds(1.5f);
		}
	}
	
	private void GoHostile()
	{
		Enemy[] enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
		
		if(enemies != null)
		{
			for(int i=0; i< enemies.Length; i++)
			{
				if(enemies[i].name == "Oblong Guard" || enemies[i].name == "Oblong Guard Archer" || enemies[i].name == "Oblong Guard Captain")
				{
					enemies[i].Hostile=true;
				}
			}
		}
	}
	
	private bool IsObjectVisible(Transform target)
	{
		if(target != null)
		{
			// Sight is limited to 20 units; a player further away is never seen.
			if(!Geometry.IsWithinDistance(transform.position, target.position, 20f))
				return false;

			// No sight check is made while IsBehind reports the player is behind this guard.
			if(Player.Character.IsBehind(myCharacter))
				return false;

			RaycastHit hit;
			// Both ends are raised half a unit so the line runs above ground level.
			Vector3 fromPosition = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
			Vector3 toPosition = new Vector3(target.position.x, target.position.y + 0.5f, target.position.z);
			
			if(Physics.Linecast(fromPosition, toPosition, out hit))
			{
				// Linecast reports only the first thing hit, so any object between guard and
				// player blocks sight.
				return (hit.transform == target);
			}
		}
		
		return false;
	}
}
