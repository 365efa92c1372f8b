/*
 * Plays the chapter-one ending cinematic in four shots. Each shot cuts to a lettered camera, fades
 * in with PostScreens(0, n), glides toward Camera0 while awaited subtitle lines run, then fades
 * out with PostScreens(n, 0). Music starts after the first fade-in, and Stop is called once the
 * fourth shot has faded out.
 */
using System.Collections;
using UnityEngine;

public class mv_01_ch1end : Cinematic
{
    /// <summary>
    /// Camera0 is the glide target of every shot; Camera1a to Camera4a are the cut points, used in
    /// that order.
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
        // The glide is not awaited, so the camera keeps moving under the narration.
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("The heroes arrive to find the plaza has become", 2.25f));
        yield return StartCoroutine(SubtitleFade("a seething cauldron filled with furious fanatics.", 3f));
        yield return StartCoroutine(SubtitleFade("Standing before the chained diplomats", 2f));
        yield return StartCoroutine(SubtitleFade("is the Prophet Maljiin.", 2f));
        PostScreens(1, 0);
        yield return StartCoroutine(FadeScreen());
        // The cut sits between the awaited fade-out of one shot and the fade-in of the next.
        CameraJump(Camera2a);
        PostScreens(0, 2);
        yield return StartCoroutine(FadeScreen());
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("As the demagogue preaches his message of hate,", 2.25f));
        yield return StartCoroutine(SubtitleFade("Ashe slips away and seizes her chance.", 2f));
        yield return StartCoroutine(SubtitleFade("Her bolt flies true,", 2f));
        yield return StartCoroutine(SubtitleFade("but she realizes her fatal mistake as it snaps in mid-air.", 3.25f));
        yield return StartCoroutine(SubtitleFade("Maljiin is a sorcerer.", 2f));
        PostScreens(2, 0);
        yield return StartCoroutine(FadeScreen());
        CameraJump(Camera3a);
        PostScreens(0, 3);
        yield return StartCoroutine(FadeScreen());
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        // Shot three holds 1.25 s before its first line, so the camera glides without narration at
        // the start.
        yield return new WaitForSeconds(1.25f);
        yield return StartCoroutine(SubtitleFade("With a gesture, Maljiin plucks Ashe from her hiding spot,", 3.25f));
        yield return StartCoroutine(SubtitleFade("choking the breath from his would-be assassin.", 2.5f));
        yield return StartCoroutine(SubtitleFade("Her body tumbles to the stone below,", 2f));
        yield return StartCoroutine(SubtitleFade("as lifeless as a broken doll.", 2f));
        yield return StartCoroutine(SubtitleFade("The crowd roars its approval.", 2f));
        PostScreens(3, 0);
        yield return StartCoroutine(FadeScreen());
        CameraJump(Camera4a);
        PostScreens(0, 4);
        yield return StartCoroutine(FadeScreen());
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("Surrounded by bloodthirsty Sharians,", 2f));
        yield return StartCoroutine(SubtitleFade("our heroes can only watch", 1.5f));
        yield return StartCoroutine(SubtitleFade("as Maljiin completes his bloody sacrifice.", 2.5f));
        yield return StartCoroutine(SubtitleFade("Of the half-dozen Northern diplomats once stationed in Shar,", 2.5f));
        // A duration of 5 is the longest in this cinematic and holds the closing line before the
        // final fade.
        yield return StartCoroutine(SubtitleFade("only one would ever return home.", 5f));
        PostScreens(4, 0);
        yield return StartCoroutine(FadeScreen());
        // Stop runs only after the closing fade has been awaited.
        Stop();
    }
}
