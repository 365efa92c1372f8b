/*
 * Shows a full-screen "You Have Fallen" panel after the player dies and then hands off to a game
 * restart. Show resets the fade and screen state and fades out level music and audio. Update
 * raises fadeAlpha each frame. While screenNum is 0, OnGUI draws the choice buttons. LoadGame
 * fades to black, waits, then stores the chosen slot and sets screenNum to 1. From then on OnGUI
 * paints black and calls Game.Restart once.
 */
using UnityEngine;

public class DeathWindow : Window {
    /// <summary>
    /// Alpha applied to the heading and buttons, rising from 0 to 1 after Show.
    /// </summary>
    private float fadeAlpha;
    /// <summary>
    /// 0 draws the choice screen; 1 draws the black screen and starts the restart.
    /// </summary>
    private int screenNum;
    private int slotToLoad;
    /// <summary>
    /// Keeps Game.Restart to a single call, since OnGUI keeps running after screenNum becomes 1.
    /// </summary>
    private bool isLoading;

    public void Show () {
        Open ();

        fadeAlpha = 0.0f;
        screenNum = 0;
        isLoading = false;

        if (Level.CurrentLevel != null) {
            Level.CurrentLevel.MusicStop (0.5f);
            Level.CurrentLevel.AudioStop (0.5f);
        }
    }

    public void Update () {
        if (fadeAlpha < 1.0f) {
            // Adding deltaTime/2 makes the fade last two seconds of game time; at 60 fps each
            // frame adds about 0.0083.
            fadeAlpha += Time.deltaTime / 2.0f;
            fadeAlpha = Mathf.Clamp01 (fadeAlpha);
        }
    }

    protected override void OnGUI () {
        base.OnGUI ();

        var buttonStyle = GUI.skin.GetStyle ("Dflt_ButtonCenter");

        if (screenNum == 0) {
            // Title Bar
            PaintTopBevelBox (
                0,
                0,
                Screen.width,
                WindowStyle.TitleHeight);

            // Background
            PaintBackground (
                new Rect (
                    0,
                    WindowStyle.TitleHeight,
                    Screen.width,
                    Screen.height - WindowStyle.TitleHeight),
                WindowBackground);

            // Only the alpha is replaced and the current tint is kept, so the heading and buttons
            // painted after this take the fade.
            GUI.color = new Color (
                GUI.color.r,
                GUI.color.g,
                GUI.color.b,
                fadeAlpha);

            // Heading
            PaintTitleCenter (WindowStyle.CenterText (0), "You Have Fallen");

            // Load Last Save
            if (GameDirectory.ContainsSave (GameDirectory.GetLastSaveSlot ())) {
                if (GUI.Button (WindowStyle.CenterButtonGrid (0, 0.35f, 0.4f), "Load Last Save", buttonStyle)) {
                    // Clicks do nothing unless the window is active.
                    if (Active) {
                        PlaySound (Player.GUI.guiSoundClickButton);
                        StartCoroutine (LoadGame (0.5f, GameDirectory.GetLastSaveSlot ()));
                    }
                }
            }

            // Exit to Menu
            if (GUI.Button (WindowStyle.CenterButtonGrid (1, 0.35f, 0.4f), "Exit to Menu", buttonStyle)) {
                if (Active) {
                    PlaySound (Player.GUI.guiSoundClickButton);
                    // Passes -1 to Game.Restart in place of a save slot.
                    StartCoroutine (LoadGame (0.5f, -1));
                }
            }
        } else {
            PaintBlackScreen ();

            // Reload game
            if (!isLoading) {
                isLoading = true;
                Game.Restart (slotToLoad);
            }
        }
    }

    private System.Collections.IEnumerator LoadGame (float delay, int slot) {
        FadeScreenToBlack ();
        if (Level.CurrentLevel != null) {
            Level.CurrentLevel.MusicStop (delay);
        }

        yield return new WaitForSeconds (delay);

        // The slot is stored before screenNum changes, so OnGUI already has it on its first
        // black-screen pass.
        slotToLoad = slot;
        screenNum = 1;
    }
}
