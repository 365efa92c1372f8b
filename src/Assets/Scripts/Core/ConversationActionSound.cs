/*
 * Plays the clip whose asset name exactly matches the given string, through the player character.
 */
using UnityEngine;

public class ConversationActionSound : MonoBehaviour
{
    [HideInInspector()]
    public AudioClip[] clips = new AudioClip[1];

    public void CNA_PlaySound(string s)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == s)
            {
                Player.Character.ActionPlaySound(clips[i]);
                // Stopping at the first match means a duplicated name plays only the earliest
                // clip.
                break;
            }
        }
    }

}
