/*
 * Plays the chapter-two ending cinematic in three shots, using the same pattern as the other
 * cinematics. Each shot is a camera cut, a PostScreens(0, n) fade-in, a glide toward Camera0 that
 * is not awaited, awaited subtitles, and a PostScreens(n, 0) fade-out. Music begins after the
 * first fade-in, and Stop follows the third fade-out.
 */
using System.Collections;
using UnityEngine;

public class mv_02_ch2end : Cinematic
{
    /// <summary>
    /// Camera0 is the shared glide target; Camera1a to Camera3a are the cut points for the three
    /// shots.
    /// </summary>
    public Camera Camera0;
    public Camera Camera1a;
    public Camera Camera2a;
    public Camera Camera3a;

    protected override IEnumerator Scene()
    {
        PostScreens(0, 1);
        CameraJump(Camera1a);
        yield return StartCoroutine(FadeScreen());
        MusicStart(0uL);
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("The symptoms of Aya's Wrath quickly disappear", 2f));
        yield return StartCoroutine(SubtitleFade("following the closure of the vortexes.", 2f));
        yield return StartCoroutine(SubtitleFade("Within hours, the sick are up and on their feet.", 2.5f));
        yield return StartCoroutine(SubtitleFade("On the streets of Shar, the mood begins to turn.", 2.5f));
        // Shots one and two end on a silent hold, 2 s here and 1 s later, so the glide runs on
        // after the last line before the fade.
        yield return new WaitForSeconds(2f);
        PostScreens(1, 0);
        yield return StartCoroutine(FadeScreen());
        CameraJump(Camera2a);
        PostScreens(0, 2);
        yield return StartCoroutine(FadeScreen());
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        yield return StartCoroutine(SubtitleFade("The self-styled Prophet Maljiin continues to preach", 2f));
        yield return StartCoroutine(SubtitleFade("hatred for the Northern Kingdoms.", 2f));
        yield return StartCoroutine(SubtitleFade("But with the plague miraculously cured,", 1.5f));
        yield return StartCoroutine(SubtitleFade("his words quickly lose their power.", 1.5f));
        yield return new WaitForSeconds(1f);
        PostScreens(2, 0);
        yield return StartCoroutine(FadeScreen());
        CameraJump(Camera3a);
        PostScreens(0, 3);
        yield return StartCoroutine(FadeScreen());
        StartCoroutine(CameraMove(Camera0, CAMERA_SPEED_MEDIUM));
        // This shot's duration arguments add up to 3 + 2 + 1.5 + 2 + 4 = 12.5, the most of the
        // three shots.
        yield return StartCoroutine(SubtitleFade("With his claims of divine retribution proved false,", 3f));
        yield return StartCoroutine(SubtitleFade("Maljiin retreats into the shadows.", 2f));
        yield return StartCoroutine(SubtitleFade("Despite his waning influence,", 1.5f));
        yield return StartCoroutine(SubtitleFade("there is only silence from the imperial palace.", 2f));
        yield return StartCoroutine(SubtitleFade("Sharians ask: What has become of our Emperor?", 4f));
        PostScreens(3, 0);
        yield return StartCoroutine(FadeScreen());
        Stop();
    }
}
