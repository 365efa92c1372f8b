/*
 * Plays the chapter-three ending cinematic in four shots. Each shot is a cut to a lettered camera,
 * a PostScreens(0, n) fade-in, a glide toward Camera0 that is not awaited, awaited subtitle lines,
 * and a PostScreens(n, 0) fade-out. Music starts after the first fade-in, and Stop ends the
 * sequence after the fourth fade-out.
 */
using System.Collections;
using UnityEngine;

public class mv_03_ch3end : Cinematic
{
    /// <summary>
    /// Camera0 is where every glide heads; Camera1a to Camera4a are jumped to in order, one per
    /// shot.
    /// </summary>
    public Camera Camera0;
    public Camera Camera1a;
    public Camera Camera2a;
    public Camera Camera3a;
    public Camera Camera4a;

    protected override IEnumerator Scene()
    {
        PostScreens(0, 1);
        CameraJump(Camera1a);
        yield return StartCoroutine(FadeScreen());
        MusicStart(0uL);
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("The death of Maljiin and his Azrathi conspirators shatters", 3.25f));
        yield return StartCoroutine(SubtitleFade("the magic clouding the Emperor's mind.", 2f));
        yield return StartCoroutine(SubtitleFade("His wits restored, Daramus finally addresses his people,", 2.75f));
        yield return StartCoroutine(SubtitleFade("to much rejoicing.", 2f));
        PostScreens(1, 0);
        yield return StartCoroutine(FadeScreen());
        CameraJump(Camera2a);
        PostScreens(0, 2);
        yield return StartCoroutine(FadeScreen());
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("Yet the celebrations are tempered by a great sadness.", 2.5f));
        yield return StartCoroutine(SubtitleFade("The discovery of Empress Samaya dead in her chambers,", 2.5f));
        yield return StartCoroutine(SubtitleFade("presumed murdered by the Azrathi, commences a year of mourning.", 3f));
        yield return StartCoroutine(SubtitleFade("However, not everyone seems to share in the city's grief.", 3.5f));
        // Shots two and three end on silent holds of 2.25 s and 1 s, so the glide continues after
        // the narration before the fade-out.
        yield return new WaitForSeconds(2.25f);
        PostScreens(2, 0);
        yield return StartCoroutine(FadeScreen());
        CameraJump(Camera3a);
        PostScreens(0, 3);
        yield return StartCoroutine(FadeScreen());
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("With the plague over and the threat of war averted,", 2.75f));
        yield return StartCoroutine(SubtitleFade("the people of Shar return to their normal lives.", 2.25f));
        yield return StartCoroutine(SubtitleFade("And they have a Northern hero to thank,", 1.5f));
        yield return StartCoroutine(SubtitleFade("a fact that does not sit easily with some.", 2f));
        yield return new WaitForSeconds(1f);
        PostScreens(3, 0);
        yield return StartCoroutine(FadeScreen());
        // The jump comes after the third shot's fade-out has been awaited and before the fourth
        // fade-in starts.
        CameraJump(Camera4a);
        PostScreens(0, 4);
        yield return StartCoroutine(FadeScreen());
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("But what of the hero of Shar?", 1.75f));
        yield return StartCoroutine(SubtitleFade("It is a dangerous road back to the Northern Kingdoms,", 2.5f));
        yield return StartCoroutine(SubtitleFade("and dark events are afoot in the world,", 1.5f));
        yield return StartCoroutine(SubtitleFade("even as far as Eldwyn.", 1.5f));
        // A duration of 8 is the longest in this cinematic and gives the closing line the longest
        // hold before the last fade.
        yield return StartCoroutine(SubtitleFade("But that is a long and remarkable story for another time...", 8f));
        PostScreens(4, 0);
        yield return StartCoroutine(FadeScreen());
        // Stop is reached only once every awaited step above has finished.
        Stop();
    }
}
