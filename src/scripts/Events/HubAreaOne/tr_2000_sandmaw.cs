/*
 * Trigger that makes a buried sandmaw rise when the player enters and burrow again when they
 * leave. Start hides the creature, makes it non-hostile and turns off its VFX child, or removes
 * both objects when the trigger is inactive or unlinked. The first entry only moves the sandmaw to
 * the cutscene waypoint and plays the cutscene, recorded by a plot flag. Later entries move it to
 * its waypoint and run ShowSandmaw, which starts party combat on rising and ends it after hiding,
 * while isMoving blocks re-entry until the move finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tr_2000_sandmaw : MonoBehaviour {
	
	public Transform mySandmaw;
	public Transform myWaypoint;
	public Transform myCutsceneWaypoint;
	public AudioClip soundUp;
	public AudioClip soundDown;
	public bool activated = true;
	private bool isMoving = false;
	
	public void Start() {
		if (mySandmaw != null) {
			// Hide creature by default
			Enemy enemy = mySandmaw.GetComponent(typeof(Enemy)) as Enemy;
			if (enemy != null) {
				enemy.Show(false);
				enemy.Hostile = false;
				GameObject vfx = mySandmaw.FindChild("VFX").gameObject;
				vfx.SetActive(false);
			}
		} else {
			activated = false;
		}

		// The sandmaw is destroyed too, so an inactive trigger leaves no hidden creature in the
		// scene.
		if (!activated) {
			enabled = false;
			if (mySandmaw != null)
				DestroyObject(mySandmaw.gameObject);
			DestroyObject(gameObject);
		}
	}
	
	public void OnTriggerEnter(Collider collisionInfo) {
		if (!isMoving && Player.IsPlayer(collisionInfo.gameObject) && mySandmaw != null) {
	
			Enemy enemy = mySandmaw.GetComponent(typeof(Enemy)) as Enemy;
			if (enemy != null && enemy.Alive) {
				
				// Has the cutscene been played before?
				if (PlotTable.GetPlotFlag("NPC_SANDMAW", "CUTSCENE") == 0) {
					PlotTable.SetPlotFlag("NPC_SANDMAW", "CUTSCENE", 1);
					enemy.transform.position = myCutsceneWaypoint.position;
					Script.CutscenePlay("Cutscene - Sandmaw");
				} else {
					enemy.transform.position = myWaypoint.position;
					enemy.FaceTowards(Player.Character.transform.position);
					isMoving = true;
					StartCoroutine(ShowSandmaw(enemy, true));
				}
			}
		}
	}

    /// <summary>
    /// Exit does not check isMoving, so leaving during a rise starts the burrow at once.
    /// </summary>
    public void OnTriggerExit(Collider collisionInfo) {
		if (Player.IsPlayer(collisionInfo.gameObject) && mySandmaw != null) {
	
			Enemy enemy = mySandmaw.GetComponent(typeof(Enemy)) as Enemy;
			if (enemy != null && enemy.Alive) {
				isMoving = true;
				StartCoroutine(ShowSandmaw(enemy, false));
			}
		}
	}
	
	private IEnumerator ShowSandmaw(Enemy sandmaw, bool isVisible) {
		
		GameObject vfx = sandmaw.transform.root.FindChild("VFX").gameObject;
		vfx.SetActive(true);
		VisualEffect.Start(vfx);

		if (!isVisible) {
			if (sandmaw.gameObject.activeInHierarchy)
				 sandmaw.ActionPlaySound(soundDown);
			// Waits for the length of the hide animation before hiding the model and ending party
			// combat.
			float delay = sandmaw.ActionPlayAnimation("c-hub1_c-hide1");
			yield return new WaitForSeconds(delay);
			VisualEffect.Stop(vfx);
			sandmaw.Show(false);
			sandmaw.Hostile = false;
			Party.Combat(false);
			isMoving = false;
		} else {
			sandmaw.Show(true);
			sandmaw.Hostile = true;
			sandmaw.Start(); // Required for script faction removal
			Party.Combat(true);
			float delay = sandmaw.Animations.Play("c-hide1_c-hub1", WrapMode.Once, 0, 1);
			// The camera shakes for as long as the rise animation plays.
			StartCoroutine(Player.Camera1.Shake(delay, 0.1f));
			sandmaw.ActionPlaySound(soundUp);
			yield return new WaitForSeconds(delay);
			VisualEffect.Stop(vfx);
			isMoving = false;
		}
	}

	private void ShowSand(GameObject vfx) {
		VisualEffect.Stop(vfx);
	}
}
