using System.Collections;
using UnityEngine;

/// <summary>
/// A scene scripted with the characters of an area. Play asks GetPlayPermit, hides the HUD, gives the view to 
/// Camera1 and runs PreScene and the Scene coroutine; Scene ends by calling Stop, which gives the player back the 
/// camera and HUD and runs PostScene. Cutscene.Playing is set while a scene runs.
/// </summary>
public abstract class Cutscene : MonoBehaviour
{
    protected const float CAMERA_SPEED_SLOW = 0.1f;
    protected const float CAMERA_SPEED_MEDIUM = 0.2f;
    protected const float CAMERA_SPEED_MEDIUM_FAST = 0.3f;

    private const float FOOTSTEP_WALK_FREQUENCY = 0.6f;
    private const float FOOTSTEP_RUN_FREQUENCY = 0.4f;
    private const float ARRIVAL_DISTANCE = 0.5f;
    private const float MOVE_TIME_LIMIT = 20.0f;

    /// <summary>
    /// The camera the scene is shot with; the scene's other cameras only mark where it goes
    /// </summary>
    public Camera Camera1;

    private static bool isPlaying = false;
    private bool isScreenBlack;

    /// <summary>
    /// Whether a cutscene is running (scripts also set it while they hold the player)
    /// </summary>
    public static bool Playing
    {
        get { return isPlaying; }
        set { isPlaying = value; }
    }

    /// <summary>
    /// Plays the scene if GetPlayPermit allows it
    /// </summary>
    public void Play()
    {
        if (GetPlayPermit())
        {
            Playing = true;
            isScreenBlack = false;

            Game.SetScreenSaver(false);
            Party.ActionStop(true);
            Player.HUD.Clear();
            Player.HUD.Visible = false;

            Player.Camera1.Use(false);
            PlayerCamera.Use(Camera1, true);

            PreScene();
            StartCoroutine(Scene());
        }
    }

    /// <summary>
    /// Plays the scene when the party arrives in its trigger (an area's intro, where the party enters), once a game:
    /// the plot flag "IntroCutscenePlayed" of the area remembers it
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (!Playing && Player.IsPlayer(other.gameObject) && PlotTable.GetPlotFlag(Application.loadedLevelName, "IntroCutscenePlayed") == 0)
        {
            Play();
            if (Playing)
            {
                PlotTable.SetPlotFlag(Application.loadedLevelName, "IntroCutscenePlayed", 1);
                collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Ends the scene: the player's camera and HUD come back, then PostScene runs
    /// </summary>
    protected void Stop()
    {
        StopAllCoroutines();

        PlayerCamera.Use(Camera1, false);
        Player.Camera1.Use(true);

        Playing = false;
        Game.SetScreenSaver(true);

        if (isScreenBlack)
        {
            isScreenBlack = false;
            Player.HUD.FadeFromBlack();
        }
        else
        {
            Player.HUD.BlankScreen(false);
        }

        PostScene();
    }

    /// <summary>
    /// Whether the scene may play now
    /// </summary>
    protected virtual bool GetPlayPermit()
    {
        return true;
    }

    /// <summary>
    /// Sets up the actors before the scene runs
    /// </summary>
    protected virtual void PreScene()
    {
    }

    /// <summary>
    /// The scene itself; it ends by calling Stop
    /// </summary>
    protected abstract IEnumerator Scene();

    /// <summary>
    /// Runs after the scene, once the player has control again
    /// </summary>
    protected virtual void PostScene()
    {
    }

    #region Camera

    /// <summary>
    /// Puts the scene's camera where the given camera stands
    /// </summary>
    protected void CameraSwitch(Camera newCamera)
    {
        Camera1.transform.position = newCamera.transform.position;
        Camera1.transform.rotation = newCamera.transform.rotation;
        Camera1.fieldOfView = newCamera.fieldOfView;
    }

    /// <summary>
    /// Moves the scene's camera to where the given camera stands, speed being the part of the way covered each second
    /// </summary>
    protected IEnumerator CameraMove(Camera newCamera, float speed)
    {
        Vector3 startPosition = Camera1.transform.position;
        Quaternion startRotation = Camera1.transform.rotation;
        float startFieldOfView = Camera1.fieldOfView;

        float i = 0.0f;
        while (i < 1.0f)
        {
            i = Mathf.Clamp01(i + Time.deltaTime * speed);
            Camera1.transform.position = Vector3.Lerp(startPosition, newCamera.transform.position, i);
            Camera1.transform.rotation = Quaternion.Slerp(startRotation, newCamera.transform.rotation, i);
            Camera1.fieldOfView = Mathf.Lerp(startFieldOfView, newCamera.fieldOfView, i);
            yield return null;
        }
    }

    /// <summary>
    /// Turns the scene's camera to look at a point
    /// </summary>
    protected void CameraLookAt(Vector3 position)
    {
        Camera1.transform.LookAt(position);
    }

    /// <summary>
    /// Puts the scene's camera at an offset from the named object, looking at it when asked
    /// </summary>
    protected void CameraFocusOn(string objectName, Vector3 offset, bool lookAt)
    {
        GameObject target = Script.GetObject(objectName);
        if (target != null)
        {
            Camera1.transform.position = target.transform.position + offset;
            if (lookAt)
            {
                Camera1.transform.LookAt(target.transform.position + Vector3.up);
            }
        }
    }

    /// <summary>
    /// Shakes the scene's camera for a time by up to a distance
    /// </summary>
    protected IEnumerator CameraShake(float duration, float distance)
    {
        float time = 0.0f;
        while (time < duration)
        {
            Vector3 shake = new Vector3(Random.Range(-distance, distance), Random.Range(-distance, distance), Random.Range(-distance, distance));
            Camera1.transform.position += shake;
            yield return null;
            Camera1.transform.position -= shake;
            time += Time.deltaTime;
        }
    }

    #endregion

    #region Characters

    /// <summary>
    /// Starts the named character walking (or running) on the spot, ready to be moved
    /// </summary>
    protected void CharacterMoveInitialize(string characterName, bool isRunning)
    {
        Character character = Script.GetCharacter(characterName);
        if (character != null)
        {
            if (isRunning)
                character.Animations.PlayRunNow();
            else
                character.Animations.PlayWalkNow();
        }
    }

    /// <summary>
    /// Walks (or runs) the named character to a waypoint
    /// </summary>
    protected IEnumerator CharacterMove(string characterName, string waypoint, bool isRunning)
    {
        return CharacterMove(Script.GetObject(characterName), waypoint, isRunning);
    }

    /// <summary>
    /// Walks (or runs) a character to a waypoint
    /// </summary>
    protected IEnumerator CharacterMove(GameObject characterObject, string waypoint, bool isRunning)
    {
        Character character = Script.GetCharacter(characterObject);
        GameObject point = Script.GetObject(waypoint);
        if (character != null && point != null)
        {
            float time = 0.0f;
            while (time < MOVE_TIME_LIMIT && character != null && GetFlatDistance(character.transform.position, point.transform.position) > ARRIVAL_DISTANCE)
            {
                character.MoveTowards(point.transform.position, isRunning);
                time += Time.deltaTime;
                yield return null;
            }

            if (character != null)
            {
                character.ActionStop(true);
            }
        }
    }

    /// <summary>
    /// Turns the named character to face another
    /// </summary>
    protected IEnumerator CharacterFace(string characterName, string targetName)
    {
        Character character = Script.GetCharacter(characterName);
        GameObject target = Script.GetObject(targetName);
        if (character != null && target != null)
        {
            yield return StartCoroutine(character.TurnTowards(target.transform.position, Constants.ROTATION_SPEED_SLOW));
        }
    }

    /// <summary>
    /// Turns the named character's head towards another
    /// </summary>
    protected void CharacterTurnHead(string characterName, string targetName)
    {
        Character character = Script.GetCharacter(characterName);
        if (character != null)
        {
            character.ActionTurnHead(Script.GetCharacter(targetName));
        }
    }

    /// <summary>
    /// Starts a conversation with the named character
    /// </summary>
    protected void CharacterTalk(string characterName)
    {
        Script.StartConversation(characterName);
    }

    /// <summary>
    /// Plays a conversation animation once on the named character
    /// </summary>
    protected void CharacterAnimation(string characterName, ConversationAnimationType animation)
    {
        CharacterAnimation(characterName, animation, false);
    }

    /// <summary>
    /// Plays a conversation animation on the named character, once or looping
    /// </summary>
    protected void CharacterAnimation(string characterName, ConversationAnimationType animation, bool isLooping)
    {
        Character character = Script.GetCharacter(characterName);
        if (character != null)
        {
            character.Animations.PlayConversationAnimation(animation, isLooping);
        }
    }

    /// <summary>
    /// Plays an animation by name on the named character, once or looping
    /// </summary>
    protected void CharacterAnimation(string characterName, string animationName, bool isLooping)
    {
        Character character = Script.GetCharacter(characterName);
        if (character != null)
        {
            if (isLooping)
                character.Animations.PlayLooping(animationName);
            else
                character.Animations.PlayOnce(animationName);
        }
    }

    /// <summary>
    /// Ends the animation of the named character and lets it stand idle
    /// </summary>
    protected void CharacterAnimationStop(string characterName)
    {
        ResetAnimations(Script.GetCharacter(characterName));
    }

    /// <summary>
    /// Stops what the named character is doing
    /// </summary>
    protected void CharacterActionStop(string characterName, bool idle)
    {
        Character character = Script.GetCharacter(characterName);
        if (character != null)
        {
            character.ActionStop(idle);
        }
    }

    /// <summary>
    /// Makes the named character hostile
    /// </summary>
    protected void CharacterHostile(string characterName)
    {
        Script.SetHostile(characterName, true);
    }

    /// <summary>
    /// Puts the named character at a waypoint
    /// </summary>
    protected void CharacterTeleport(string characterName, string waypoint)
    {
        Script.JumpToWaypoint(characterName, waypoint);
    }

    /// <summary>
    /// Puts the party at a waypoint
    /// </summary>
    protected void TeleportParty(string waypoint)
    {
        Party.TeleportToWaypoint(waypoint);
    }

    /// <summary>
    /// Ends the animations of the party and lets them stand idle
    /// </summary>
    protected void PartyResetAnimations()
    {
        ResetAnimations(Player.Character);
        ResetAnimations(Party.Companion);
        ResetAnimations(Party.Pet);
    }

    private void ResetAnimations(Character character)
    {
        if (character != null)
        {
            character.Animations.Reset();
            character.Animations.PlayIdle();
        }
    }

    private float GetFlatDistance(Vector3 from, Vector3 to)
    {
        Vector3 d = to - from;
        d.y = 0.0f;
        return d.magnitude;
    }

    #endregion

    #region Screen and sound

    /// <summary>
    /// Fades the screen in from black
    /// </summary>
    protected IEnumerator ScreenFadeIn()
    {
        isScreenBlack = false;
        float duration = Player.HUD.FadeFromBlack();
        yield return new WaitForSeconds(duration);
    }

    /// <summary>
    /// Fades the screen out to black
    /// </summary>
    protected IEnumerator ScreenFadeOut()
    {
        isScreenBlack = true;
        float duration = Player.HUD.FadeToBlack();
        yield return new WaitForSeconds(duration);
    }

    /// <summary>
    /// Plays a sound and returns its length
    /// </summary>
    protected float PlaySound(AudioClip clip)
    {
        if (clip == null)
            return 0.0f;

        if (audio != null)
            audio.PlayOneShot(clip);
        else
            Player.HUD.PlaySound(clip);

        return clip.length;
    }

    /// <summary>
    /// Plays walking (or running) footsteps for a time, from the player when the party walks
    /// </summary>
    protected IEnumerator PlayFootstepSounds(bool isParty, bool isRunning, float duration)
    {
        FootstepManager footsteps = (FootstepManager)Player.Object.GetComponent(typeof(FootstepManager));
        float frequency = isRunning ? FOOTSTEP_RUN_FREQUENCY : FOOTSTEP_WALK_FREQUENCY;

        float time = 0.0f;
        while (time < duration)
        {
            if (footsteps != null && footsteps.soundSet != null)
            {
                AudioClip clip = footsteps.soundSet.GetFootstepSound();
                if (isParty)
                    Player.Character.ActionPlaySound(clip);
                else
                    PlaySound(clip);
            }

            yield return new WaitForSeconds(frequency);
            time += frequency;
        }
    }

    #endregion
}
