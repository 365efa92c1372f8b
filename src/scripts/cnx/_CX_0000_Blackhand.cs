/*
 * On Start, curses the attached character with a crown visual effect and a curse adjustment.
 * EventDeath counts kills in the NumKilled flag and adds the Laid to Rest journal entry from the
 * fourth kill onward. If a death effect blueprint is set, EventDeath also spawns it above the
 * chest one second later and removes it after 1.5 seconds.
 */
using System.Collections;
using UnityEngine;

public class cv_0000_blackhand : MonoBehaviour {
    public GameObject deathVfxBlueprint;

	public void Start() {
		Combatant myCharacter = GetComponent(typeof(Combatant)) as Combatant;
		if (myCharacter != null) {
			VisualEffect.ApplyToCreature((Character)myCharacter, ModelNodeType.Crown, VisualEffectType.Curse);
			myCharacter.ApplyEffectAdjustment(EffectType.Curse, 100);
		}
	}

	public void EventDeath() {
        if (deathVfxBlueprint != null) {
        	StartCoroutine(EventDeathCoroutine());
        }
        
        // Update Laid to Rest.
        int numKilled = PlotTable.GetPlotFlag("SQ020_BLACKHAND", "NumKilled");
	    // Pre-increment stores the new count, so a stored 3 becomes 4 and meets the check below.
	    PlotTable.SetPlotFlag("SQ020_BLACKHAND", "NumKilled", ++numKilled);
		if (numKilled >= 4)
		{
			JournalEngine.AddJournalEntry("SQ020", "LaidToRest");
		}
	}
	
	private IEnumerator EventDeathCoroutine() {
		yield return new WaitForSeconds(1.0f);
		
		Combatant myCharacter = GetComponent(typeof(Combatant)) as Combatant;
		
        if (myCharacter != null) {
	        Vector3 pos = myCharacter.GetModelNode(ModelNodeType.Chest).position + new Vector3(0, 0.5f, 0);
		    GameObject vfx = Instantiate(deathVfxBlueprint, pos, Quaternion.identity) as GameObject;
		    
		    if (vfx != null) {
			    DestroyObject(vfx, 1.5f);
			}
		}
	}
}
