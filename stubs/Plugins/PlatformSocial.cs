// Stand-ins for the Google Play Games and Amazon GameCircle social plug-ins. Neither service can be reached here:
// activating Google Play Games leaves Unity's own Social platform in place, and GameCircle's platform is the
// engine stand-in's local platform (achievements kept on this machine).
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
        }
    }
}

public class GameCircleSocial
{
    public static ISocialPlatform Instance
    {
        get { return Social.Active; }
    }
}
