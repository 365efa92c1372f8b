/*
 * Pet version of the portrait button. Tap opens or closes a pet menu, suspending or resuming the
 * game, switching the HUD to pet mode, showing a talk button only out of combat and toggling enemy
 * name and level plates. TapTalk flips the menu through Tap before facing and talking to the
 * target. UpdateHealth rotates the health ring the same way as the companion button.
 */
using UnityEngine;

public class HudPetButton : HudPortrait {
    public Transform healthCircle; // center portrait which shows a colored ring with health remaining
    public Transform portraitCircle; // center portrait which shows current character/companion
    public GUITexture petTalkButton; // button 1 in pet list

    private bool isShowingPetMenu;

    public void UpdateHealth(int currentHealthPoints, int maximumHealthPoints) {
        // Full health gives 0 degrees and zero health -180; half health gives -90.
        float y = -180 + (currentHealthPoints * (180.0f / maximumHealthPoints));
        healthCircle.localRotation = Quaternion.Euler(0.0f, y, 0.0f);
    }

	public override void Show (bool b) {
        base.Show(b);
        if (Party.Pet != null) {
            portraitCircle.renderer.material.mainTexture = Party.Pet.Portrait;
        }
		
        healthCircle.gameObject.SetActive(b);
        portraitCircle.gameObject.SetActive(b);
        // Show always hides the talk button; only Tap reveals it.
        petTalkButton.gameObject.SetActive(false);
	}

	public override void Tap() {
        isShowingPetMenu = !isShowingPetMenu;

        // The game stays suspended while the pet menu is open.
        Game.Suspend(isShowingPetMenu);

        if (isShowingPetMenu) {
            Player.HUD.Mode = HudModeType.Pet;
        }
        else {
            Player.HUD.Mode = HudModeType.Normal;
        }

        // Talking is offered only outside combat.
        petTalkButton.gameObject.SetActive(isShowingPetMenu && !Player.Character.Combat);

        // show/hide enemy nameplates
        GameObject[] enemies = GameObject.FindGameObjectsWithTag(Constants.TAG_HOSTILE);
        for (int i = 0; i < enemies.Length; i++) {
			Enemy e = (Enemy) enemies[i].GetComponent(typeof(Enemy));
			if (e != null) {
                e.ShowNamePlate(isShowingPetMenu, false, 0.0f);
                e.ShowLevelPlate(isShowingPetMenu);
			}
		}

        // make sure enemy plate is shown when pet menu closes
        if (!isShowingPetMenu) {
            // The enemy loop also hid the current target's plate, so it is shown again.
            if (Player.Character.Target != null) {
                Player.Character.Target.ShowNamePlate(true, false, 0.0f);
            }
        }
	}

    public void TapTalk(Character target) {
        // The menu state flips before the player turns and starts the conversation.
        Tap();
        Player.Character.FaceTowards(target.transform.position);
        Player.Character.StartConversation(target.gameObject, null, false);
    }
}
