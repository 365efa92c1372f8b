/*
 * Static checks that decide whether a living character may speak or shout.
 */
using UnityEngine;

public class SoundManager 
{
    private static float lastSpeechTime = 0;

    public static void Reset()
    {
        // Right after a reset, speech stays blocked until Time.time reaches 2 seconds.
        lastSpeechTime = 0f;
    }

    /// <summary>
    /// probability is a percentage: Random.Range(0, 100) yields 0 to 99, so 30 passes 30 times in
    /// 100 and 100 always passes. Only speech has the shared two-second gap, and only a successful
    /// call restarts it.
    /// </summary>
    public static bool IsSpeechPossible(Character shouter, int probability)
    {
        // validation
        if (!shouter.Alive) return false;

        // Prevent Bombardment
        if ((Time.time - lastSpeechTime) < 2f) return false;

        // Probability Check
        if (Random.Range(0, 100) >= probability) return false;

        // Successful Shout
        lastSpeechTime = Time.time;

        return true;
    }

    public static bool IsShoutPossible(Character shouter, int probability)
    {
        // validation
        if (!shouter.Alive) return false;
        
        // Probability Check
        if (Random.Range(0, 100) >= probability) return false;

        // Successful Shout
        return true;
    }
}
