/*
 * Plays the opening cinematic as one coroutine of five shots. Each shot jumps to a camera, fades
 * in, glides toward Camera0 and runs its narration lines one after another before fading out.
 * PostScreens is called with (0, n) before a shot's fade-in and (n, 0) before its fade-out, with
 * the screen index climbing from 1 to 5. Stop ends the cinematic after the last fade.
 */
using System.Collections;
using UnityEngine;

public class mv_00_intro : Cinematic
{
    /// <summary>
    /// Camera0 is the end point of every glide; the lettered cameras are the starting points that
    /// shots jump to.
    /// </summary>
    public Camera Camera0;
    public Camera Camera1a;
    public Camera Camera2a;
    public Camera Camera3a;
    public Camera Camera5a;

    protected override IEnumerator Scene()
    {
        PostScreens(0, 1);
        CameraJump(Camera1a);
        // Music starts only after the first fade has been awaited.
        yield return StartCoroutine(FadeScreen());
        MusicStart(0uL);
        // The glide is started but not awaited, so it runs while the subtitle lines below play in
        // order.
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        // Each subtitle is awaited before the next begins; this shot's duration arguments add up
        // to 4 + 2.5 + 2 = 8.5.
        yield return StartCoroutine(SubtitleFade("Shar. Once capital of an empire that covered the continent,", 4f));
        yield return StartCoroutine(SubtitleFade("it remains the most powerful of the city-states that", 2.5f));
        yield return StartCoroutine(SubtitleFade("straddle the vast Endless Lakes of the South.", 2f));
        PostScreens(1, 0);
        yield return StartCoroutine(FadeScreen());
        CameraJump(Camera2a);
        PostScreens(0, 2);
        yield return StartCoroutine(FadeScreen());
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("Yet all is not well in the Golden City.", 3f));
        yield return StartCoroutine(SubtitleFade("Plague has come to Shar.", 1.5f));
        yield return StartCoroutine(SubtitleFade("A plague so deadly the Sharians name it Aya's Wrath,", 3.5f));
        yield return StartCoroutine(SubtitleFade("and believe it is a curse from their god.", 2.5f));
        PostScreens(2, 0);
        yield return StartCoroutine(FadeScreen());
        CameraJump(Camera3a);
        PostScreens(0, 3);
        yield return StartCoroutine(FadeScreen());
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("Even in these troubled times, there are those who", 3.5f));
        yield return StartCoroutine(SubtitleFade("seek to benefit from the chaos --", 1.5f));
        yield return StartCoroutine(SubtitleFade("fanatics who would stir ancient hatreds", 2f));
        yield return StartCoroutine(SubtitleFade("for their own dark purposes.", 1.5f));
        // Shot four goes straight from screen 3 to screen 4, with no camera jump or glide of its
        // own.
        PostScreens(3, 4);
        yield return StartCoroutine(FadeScreen());
        yield return StartCoroutine(SubtitleFade("As the acrid stench of burning corpses fills the air, a small", 3.5f));
        yield return StartCoroutine(SubtitleFade("group from the Northern Kingdom of Eldwyn arrives at Shar's gates.", 3.75f));
        yield return StartCoroutine(SubtitleFade("They seek word of their diplomats, who have fallen", 3f));
        yield return StartCoroutine(SubtitleFade("mysteriously silent.", 1f));
        PostScreens(4, 0);
        yield return StartCoroutine(FadeScreen());
        CameraJump(Camera5a);
        PostScreens(0, 5);
        yield return StartCoroutine(FadeScreen());
        // The final shot glides at the slow speed, the only one in this cinematic not at medium.
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_SLOW));
        yield return StartCoroutine(SubtitleFade("The Northerners are unaware of their peril.", 2f));
        yield return StartCoroutine(SubtitleFade("Yet hope is not lost, for among them is our hero -- ", 2.5f));
        yield return StartCoroutine(SubtitleFade("an elite agent of King Alaric of Eldwyn.", 2.5f));
        yield return StartCoroutine(SubtitleFade("Perhaps they can unravel the conspiracy threatening Shar,", 3f));
        yield return StartCoroutine(SubtitleFade("before it is too late...", 4f));
        PostScreens(5, 0);
        yield return StartCoroutine(FadeScreen());
        Stop();
    }
}
