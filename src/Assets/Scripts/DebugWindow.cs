/*
 * Draws a developer panel of buttons that set story state, spawn party members, grant or revoke
 * licenses, and toggle the FPS display. Other buttons teleport to cinematic points, change the
 * player's appearance, and run combat, health, coin and level cheats. The buttons sit in rows: y
 * starts at 0 and grows by ButtonHeight for each row, and the first argument to LeftButtonGrid
 * picks the column. isRestricted comes from Show's fullAccess and hides the Dog button and the
 * license row. y still advances past hidden rows, so the rows below never move. Every button
 * closes the window after acting except FPS and "1 Gold".
 */
using UnityEngine;

public class DebugWindow : Window {
    /// <summary>
    /// Stays restricted unless Show is called with fullAccess true.
    /// </summary>
    private bool isRestricted = true;

    public void Show (bool fullAccess) {
        // Set on every Show, so a restricted open after a full-access open hides the extra buttons
        // again.
        isRestricted = !fullAccess;

        PlaySound (Player.GUI.guiSoundOpenWindow);
        Open ();
    }

    protected override void OnGUI () {
        base.OnGUI ();

        var buttonStyle = GUI.skin.GetStyle ("Dflt_ButtonCenter");
        var buttonHiliteStyle = GUI.skin.GetStyle ("Dflt_ButtonCenterHilite");

        // Background Desk
        GUI.DrawTexture (WindowStyle.FullScreen, WindowBackground);

        // Vertical offset of the current row, passed as the last argument to each LeftButtonGrid
        // call.
        int y = 0;

        int pad = 5;
        // Writes a fixed set of plot flags in one click.
        if (GUI.Button (WindowStyle.LeftButtonGrid (0, pad, 0, y), "End Ch1", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            PlotTable.SetPlotFlag ("MQ000_CHAPTER1", "End", 1);
            PlotTable.SetPlotFlag ("MQ102_PURCELL", "AtPlaza", 3);
            PlotTable.SetPlotFlag ("MQ101_LIEUTENANT", "Rescued", 1);
            PlotTable.SetPlotFlag ("AR1100", "IntroCutscenePlayed", 1);
            PlotTable.SetPlotFlag ("AR1301", "IntroCutscenePlayed", 1);

            Close ();
        }

        // Writes the same flags as End Ch1 plus four more, so it works from a fresh game without
        // pressing End Ch1 first.
        if (GUI.Button (WindowStyle.LeftButtonGrid (1, pad, 0, y), "End Ch2", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            PlotTable.SetPlotFlag ("MQ000_CHAPTER1", "End", 1);
            PlotTable.SetPlotFlag ("MQ000_PLAGUE", "Cured", 1);
            PlotTable.SetPlotFlag ("MQ201_Zehira", "Talked", 1);
            PlotTable.SetPlotFlag ("MQ000_CHAPTER2", "End", 1);

            PlotTable.SetPlotFlag ("MQ102_PURCELL", "AtPlaza", 3);
            PlotTable.SetPlotFlag ("MQ101_LIEUTENANT", "Rescued", 1);
            PlotTable.SetPlotFlag ("AR1100", "IntroCutscenePlayed", 1);
            PlotTable.SetPlotFlag ("AR1301", "IntroCutscenePlayed", 1);

            Close ();
        }

        if (GUI.Button (WindowStyle.LeftButtonGrid (2, pad, 0, y), "Skip Maze", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            // Moves the party to a named waypoint.
            Party.TeleportToWaypoint ("WP_2003_F2");
            Close ();
        }

        y += WindowStyle.ButtonHeight;
        if (GUI.Button (WindowStyle.LeftButtonGrid (0, pad, 0, y), "Abbadas", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            // Loads the companion prefab from Resources and spawns it at the player's position and
            // rotation.
            GameObject partyMemberObject = (GameObject)Instantiate (
                                               Resources.Load ("Companions/Abbadas"),
                                               Player.Character.transform.position,
                                               Player.Character.transform.rotation);
            // Renaming drops the "(Clone)" suffix that Instantiate adds, so the object carries the
            // plain companion name.
            partyMemberObject.name = "Abbadas";
            // Overwrites Party.Companion; this code does nothing with the object it held before.
            Party.Companion = (Companion)partyMemberObject.GetComponent (typeof(Companion));

            // Once the beacon is shown, the new companion is teleported to the player, as with
            // each companion button below.
            Party.Companion.ShowBeacon (0);
            Party.TeleportPartyMemberToPlayer (Party.Companion);
            Close ();
        }

        // Same spawn steps as Abbadas, with another prefab and name.
        if (GUI.Button (WindowStyle.LeftButtonGrid (1, pad, 0, y), "Zehira", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            GameObject partyMemberObject = (GameObject)Instantiate (
                                               Resources.Load ("Companions/Zehira"),
                                               Player.Character.transform.position,
                                               Player.Character.transform.rotation);
            partyMemberObject.name = "Zehira";
            Party.Companion = (Companion)partyMemberObject.GetComponent (typeof(Companion));

            Party.Companion.ShowBeacon (0);
            Party.TeleportPartyMemberToPlayer (Party.Companion);
            Close ();
        }

        if (GUI.Button (WindowStyle.LeftButtonGrid (2, pad, 0, y), "Ashe", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            GameObject partyMemberObject = (GameObject)Instantiate (
                                               Resources.Load ("Companions/Ashe"),
                                               Player.Character.transform.position,
                                               Player.Character.transform.rotation);
            partyMemberObject.name = "Ashe";
            Party.Companion = (Companion)partyMemberObject.GetComponent (typeof(Companion));

            Party.Companion.ShowBeacon (0);
            Party.TeleportPartyMemberToPlayer (Party.Companion);
            Close ();
        }

        if (GUI.Button (WindowStyle.LeftButtonGrid (3, pad, 0, y), "Davorn", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            GameObject partyMemberObject = (GameObject)Instantiate (
                                               Resources.Load ("Companions/Davorn"),
                                               Player.Character.transform.position,
                                               Player.Character.transform.rotation);
            partyMemberObject.name = "Davorn";
            Party.Companion = (Companion)partyMemberObject.GetComponent (typeof(Companion));

            Party.Companion.ShowBeacon (0);
            Party.TeleportPartyMemberToPlayer (Party.Companion);
            Close ();
        }

        if (!isRestricted) {
            // Full access only. The dog is stored as Party.Pet, not Party.Companion, and gets no
            // beacon.
            if (GUI.Button (WindowStyle.LeftButtonGrid (4, pad, 0, y), "Dog", buttonStyle)) {
                PlaySound (Player.GUI.guiSoundClickButton);
                GameObject partyMemberObject = (GameObject)Instantiate (
                                                   Resources.Load ("Companions/Dog"),
                                                   Player.Character.transform.position,
                                                   Player.Character.transform.rotation);
                partyMemberObject.name = "Dog";
                Party.Pet = (Pet)partyMemberObject.GetComponent (typeof(Pet));

                Party.TeleportPartyMemberToPlayer (Party.Pet);
                Close ();
            }
        }

        y += WindowStyle.ButtonHeight;
        // The license row exists only with full access. y was already advanced, so the FPS row
        // stays in place when this row is hidden.
        if (!isRestricted) {
            if (GUI.Button (WindowStyle.LeftButtonGrid (0, pad, 0, y), "License #1", buttonStyle)) {
                PlaySound (Player.GUI.guiSoundClickButton);
                LicenseEngine.GrantLicense (Constants.IAP_PRODUCT_CODE_GUIDE);
                Close ();
            }
            // Grants three product codes in one click.
            if (GUI.Button (WindowStyle.LeftButtonGrid (1, pad, 0, y), "License #234", buttonStyle)) {
                PlaySound (Player.GUI.guiSoundClickButton);
                LicenseEngine.GrantLicense (Constants.IAP_PRODUCT_CODE_WARRIOR);
                LicenseEngine.GrantLicense (Constants.IAP_PRODUCT_CODE_ROGUE);
                LicenseEngine.GrantLicense (Constants.IAP_PRODUCT_CODE_ARCANE);
                Close ();
            }
            // Revokes all ten product codes named here, including ones no button in this window
            // grants.
            if (GUI.Button (WindowStyle.LeftButtonGrid (2, pad, 0, y), "Revoke All", buttonStyle)) {
                PlaySound (Player.GUI.guiSoundClickButton);
                LicenseEngine.RevokeLicense (Constants.IAP_PRODUCT_CODE_GUIDE);
                LicenseEngine.RevokeLicense (Constants.IAP_PRODUCT_CODE_WARRIOR);
                LicenseEngine.RevokeLicense (Constants.IAP_PRODUCT_CODE_ROGUE);
                LicenseEngine.RevokeLicense (Constants.IAP_PRODUCT_CODE_ARCANE);
                LicenseEngine.RevokeLicense (Constants.IAP_PRODUCT_CODE_PURSE);
                LicenseEngine.RevokeLicense (Constants.IAP_PRODUCT_CODE_BARTER);
                LicenseEngine.RevokeLicense (Constants.IAP_PRODUCT_CODE_SONG);
                LicenseEngine.RevokeLicense (Constants.IAP_PRODUCT_CODE_PERILS);
                LicenseEngine.RevokeLicense (Constants.IAP_PRODUCT_CODE_PROSE);
                LicenseEngine.RevokeLicense (Constants.IAP_PRODUCT_CODE_POEMS);
                Close ();
            }
        }

        y += WindowStyle.ButtonHeight;
        // The button uses the highlight style while the FPS display is on, so its look shows the
        // current state.
        var fpsStyle = buttonStyle;
        if (Player.HUD.FPS) {
            fpsStyle = buttonHiliteStyle;
        }
        if (GUI.Button (WindowStyle.LeftButtonGrid (0, pad, 0, y), "FPS", fpsStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            // The window stays open after the toggle, so the counter can be checked and toggled
            // again.
            Player.HUD.FPS = !Player.HUD.FPS;
        }

        // Cine1 to Cine4 teleport the player to targets cinematic0 to cinematic3, closing the
        // window before the teleport.
        if (GUI.Button (WindowStyle.LeftButtonGrid (1, pad, 0, y), "Cine1", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            Close ();
            Player.Character.ActionTeleport ("cinematic0", string.Empty);
        }

        if (GUI.Button (WindowStyle.LeftButtonGrid (2, pad, 0, y), "Cine2", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            Close ();
            Player.Character.ActionTeleport ("cinematic1", string.Empty);
        }

        if (GUI.Button (WindowStyle.LeftButtonGrid (3, pad, 0, y), "Cine3", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            Close ();
            Player.Character.ActionTeleport ("cinematic2", string.Empty);
        }

        if (GUI.Button (WindowStyle.LeftButtonGrid (4, pad, 0, y), "Cine4", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            Close ();
            Player.Character.ActionTeleport ("cinematic3", string.Empty);
        }

        y += WindowStyle.ButtonHeight;
        // Cycles skin White to Brown to Black to White. Each step also sets a matching hair colour
        // and a hair form that depends on gender. For example, a white-skinned male becomes brown
        // skin, brown hair, "pony". Initialize then applies the new look. Any other skin value
        // changes nothing, but the window still closes.
        if (GUI.Button (WindowStyle.LeftButtonGrid (0, pad, 0, y), "Skin", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            SkinColorType skin = Player.Character.SkinColor;
            if (skin == SkinColorType.White) {
                string form = (Player.Character.Gender == GenderType.Male) ? "pony" : "short";
                Player.Character.SetAppearance (Player.Character.Gender, SkinColorType.Brown, HairColorType.Brown, form);
                Player.Character.Initialize ();
            } else if (skin == SkinColorType.Brown) {
                string form = (Player.Character.Gender == GenderType.Male) ? "corn" : "frizzy";
                Player.Character.SetAppearance (Player.Character.Gender, SkinColorType.Black, HairColorType.Black, form);
                Player.Character.Initialize ();
            } else if (skin == SkinColorType.Black) {
                string form = (Player.Character.Gender == GenderType.Male) ? "short" : "braids";
                Player.Character.SetAppearance (Player.Character.Gender, SkinColorType.White, HairColorType.Blonde, form);
                Player.Character.Initialize ();
            }
            Close ();
        }

        // Flips gender and resets the look to white skin, brown hair and "short" form, dropping
        // the previous appearance.
        if (GUI.Button (WindowStyle.LeftButtonGrid (1, pad, 0, y), "Gender", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            GenderType gender = Player.Character.Gender;
            if (gender == GenderType.Male) {
                Player.Character.SetAppearance (GenderType.Female, SkinColorType.White, HairColorType.Brown, "short");
                Player.Character.Initialize ();
            } else if (gender == GenderType.Female) {
                Player.Character.SetAppearance (GenderType.Male, SkinColorType.White, HairColorType.Brown, "short");
                Player.Character.Initialize ();
            }
            Close ();
        }

        y += WindowStyle.ButtonHeight;

        if (GUI.Button (WindowStyle.LeftButtonGrid (0, pad, 0, y), "Map", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            Close ();
            Player.GUI.ShowMapWindow (0, true);
        }

        // Tints the Kill Zone button red; StopForegroundColor afterward restores the colour before
        // the next button.
        StartForegroundColor (Color.red);
        if (GUI.Button (WindowStyle.LeftButtonGrid (1, pad, 0, y), "Kill Zone", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);

            // Checks every Enemy found in the scene. Only hostile enemies the player can see take
            // 1000 bludgeoning damage, credited to the player as the source.
            Enemy[] enemies = FindObjectsOfType (typeof(Enemy)) as Enemy[];
            if (enemies != null) {
                for (int i = 0; i < enemies.Length; ++i) {
                    if (enemies [i].Hostile && Player.Character.IsObjectVisible (enemies [i].transform)) {
                        enemies [i].ApplyDamage ((Combatant)Player.Character, Damage.Array (DamageType.Bludgeoning, 1000), DeathType.Normal);
                    }
                }
            }
            Close ();
        }
        StopForegroundColor ();
        StartForegroundColor (Color.green);
        if (GUI.Button (WindowStyle.LeftButtonGrid (2, pad, 0, y), "Heal", buttonStyle)) {
            // Adds 500 mana and 500 health to the player, and 500 health to the companion and pet
            // when they exist.
            Player.Character.ApplyMana (500);
            Player.Character.ApplyHealth (500);
            if (Party.Companion != null) {
                Party.Companion.ApplyHealth (500);
            }
            if (Party.Pet != null) {
                Party.Pet.ApplyHealth (500);
            }
            Close ();
        }
        StopForegroundColor ();

        if (GUI.Button (WindowStyle.LeftButtonGrid (3, pad, 0, y), "1 Gold", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            // Adds 10000 coins per click and leaves the window open, so clicks can be repeated.
            Player.Character.ApplyCoins (10000);
        }

        if (GUI.Button (WindowStyle.LeftButtonGrid (4, pad, 0, y), "Levelup", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            // Adds exactly the XP missing to reach the next level's threshold. For example, if the
            // next level needs 1000 XP and the player has 760, it adds 240. Nothing is added when
            // Rules.CanIncreaseLevel refuses.
            if (Rules.CanIncreaseLevel (Player.Character)) {
                int curLevel = Player.Character.GetLevel ();
                int nextXP = Rules.GetExperienceForLevel (curLevel + 1);
                int addXP = (nextXP - Player.Character.GetXP ());
                Player.Character.ApplyExperiencePoints (addXP);
            }
            Close ();
        }

        if (GUI.Button (WindowStyle.CenterButton (0.9f, 0.3f), "Close", buttonStyle)) {
            PlaySound (Player.GUI.guiSoundClickButton);
            Close ();
        }

        // Shows the build number below the Close button.
        GUI.Label (WindowStyle.CenterText (0.9f), Game.Instance.buildNumber);
    }
}
