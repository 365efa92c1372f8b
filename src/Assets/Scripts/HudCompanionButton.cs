/*
 * Portrait button that opens and closes a companion command menu. Each Tap flips the menu state,
 * suspends or resumes the game, switches the HUD mode, shows or hides the two mode buttons and the
 * talk button, refreshes the mode icons and toggles enemy name and level plates. TapMode and
 * TapTalk call Tap first, so the menu state flips back before the mode change or the conversation.
 * UpdateHealth turns a health ratio into a rotation of the health ring.
 */
using UnityEngine;

public class HudCompanionButton : HudPortrait {
    public Transform healthCircle; // center portrait which shows a colored ring with health remaining
    public Transform portraitCircle; // center portrait which shows current character/companion
    public GUITexture companionMode1Button; // button 1 in companion list
    public GUITexture companionMode2Button; // button 2 in companion list
    public GUITexture companionTalkButton; // button 3 in companion list

    private bool isShowingCompanionMenu;

    private void UpdateCompanionMode() {
        // Icons refresh only while a companion is present; otherwise the portrait and buttons keep
        // their previous textures.
        if (Party.Companion != null && Party.Companion) {
            portraitCircle.renderer.material.mainTexture = Party.Companion.Portrait;

            // Support mode highlights button 2; every other mode highlights button 1.
            if (Party.Companion.CompanionMode == CompanionModeType.Support) {
                companionMode1Button.texture = Party.Companion.mode1UnselectedIcon;
                companionMode2Button.texture = Party.Companion.mode2SelectedIcon;
            }
            else {
                companionMode1Button.texture = Party.Companion.mode1SelectedIcon;
                companionMode2Button.texture = Party.Companion.mode2UnselectedIcon;
            }
        }
    }

    public void UpdateHealth(int currentHealthPoints, int maximumHealthPoints) {
        // Maps health onto -180..0 degrees: 50 of 100 gives -180 + 50 * 1.8 = -90, full health
        // gives 0.
        float y = -180 + (currentHealthPoints * (180.0f / maximumHealthPoints));
        healthCircle.localRotation = Quaternion.Euler(0.0f, y, 0.0f);
    }

	public override void Tap() {
        // Each call flips the state, so both opening and closing go through this method.
        isShowingCompanionMenu = !isShowingCompanionMenu;

        Game.Suspend(isShowingCompanionMenu);
		
		if (isShowingCompanionMenu) {
            Player.HUD.Mode = HudModeType.Companion;
		}
		else {
			Player.HUD.Mode = HudModeType.Normal;
		}

        // refresh list of companion buttons
        companionMode1Button.gameObject.SetActive(isShowingCompanionMenu);
        companionMode2Button.gameObject.SetActive(isShowingCompanionMenu);
        // The talk button is offered only while the player is out of combat.
        companionTalkButton.gameObject.SetActive(isShowingCompanionMenu && !Player.Character.Combat);

        UpdateCompanionMode();

        // show/hide enemy nameplates
		GameObject[] enemies = GameObject.FindGameObjectsWithTag(Constants.TAG_HOSTILE);
		for (int i = 0; i < enemies.Length; i++) {
			Enemy e = (Enemy) enemies[i].GetComponent(typeof(Enemy));
			if (e != null) {
                // Plates are shown while the menu is open and hidden when it closes.
                e.ShowNamePlate(isShowingCompanionMenu, false, 0.0f);
                e.ShowLevelPlate(isShowingCompanionMenu);
			}
		}

        // make sure enemy plate is shown when companion menu closes
        if (!isShowingCompanionMenu) {
            // The loop above also hid the current target's plate, so it is turned back on here.
            if (Player.Character.Target != null) {
                Player.Character.Target.ShowNamePlate(true, false, 0.0f);
            }
        }
	}

    public void TapMode(Companion target, CompanionModeType n) {
        UpdateCompanionMode();
        Tap();
        // The mode is assigned after Tap has flipped the menu state and refreshed the icons.
        target.CompanionMode = n;
    }

    public void TapTalk(Character target) {
        // Tap runs first so the menu state flips (and the game resumes when it was open) before
        // the conversation starts.
        Tap();
        Player.Character.FaceTowards(target.transform.position);
        Player.Character.StartConversation(target.gameObject, null, false);
    }

	public override void Show (bool b) {
        base.Show(b);
        if (Party.Companion != null) {
            portraitCircle.renderer.material.mainTexture = Party.Companion.Portrait;
        }
		
        healthCircle.gameObject.SetActive(b);
        portraitCircle.gameObject.SetActive(b);
        // The three menu buttons are hidden whatever b is; only the ring and portrait follow b.
        companionTalkButton.gameObject.SetActive(false);
        companionMode1Button.gameObject.SetActive(false);
        companionMode2Button.gameObject.SetActive(false);
	}
}
