using UnityEngine;

public abstract class VoiceSet : MonoBehaviour
{
// Return the correct associated voice file
public virtual string GetVoiceFile(ShoutType shout)
{
    return null;
}
}
