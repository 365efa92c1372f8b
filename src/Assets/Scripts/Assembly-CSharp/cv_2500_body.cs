/*
 * Gives a walking body its animation-timed effects and ends chapter two when it dies. Start adds
 * an event dispatcher to the body model node and registers the footstep and death-kneel handlers
 * with the walk and death clips. It also parks a disabled dust effect on each toe. The footstep
 * handlers shake the camera, replay that foot's dust and play the step sound. The kneel handler
 * moves both dust clouds to the calves for a longer burst. EventDeath ends chapter two once the
 * named head is missing or dead.
 */
using System.Collections;
using UnityEngine;

public class cv_2500_body : MonoBehaviour
{
    public AudioClip footStepSound;
    private Character myCharacter;
    private GameObject dustLeft;
    private GameObject dustRight;
    private Transform leftKnee;
    private Transform rightKnee;

    public void Start()
    {
        myCharacter = GetComponent<Character>();
        Transform currentNode = myCharacter.GetModelNode(ModelNodeType.Body);
        if (currentNode != null)
        {
            // The dispatcher sits on the animated model node but targets this gameObject, so the
            // handlers below receive the clip events.
            AnimationEventDispatcher dispatcher = currentNode.gameObject.AddComponent(typeof(AnimationEventDispatcher)) as AnimationEventDispatcher;
            if (dispatcher != null)
            {
                dispatcher.AddEventListener(gameObject, "EventFootstepLeft", "c-walk1", 1f);
                dispatcher.AddEventListener(gameObject, "EventFootstepRight", "c-walk1", 3f);
                dispatcher.AddEventListener(gameObject, "EventDeathKneel", "c-death1", 3.56f);
            }
            Transform leftToe = Geometry.GetChild(currentNode, "Bip001 L Toe0");
            if (leftToe != null)
            {
                dustLeft = VisualEffect.ApplyAtLocation(leftToe.position, VisualEffectType.Dust);
                // Parenting makes the dust follow the toe. It stays inactive until a step, and
                // each later step reuses the same object.
                dustLeft.transform.parent = leftToe;
                dustLeft.SetActive(false);
            }
            Transform rightToe = Geometry.GetChild(currentNode, "Bip001 R Toe0");
            if (rightToe != null)
            {
                dustRight = VisualEffect.ApplyAtLocation(rightToe.position, VisualEffectType.Dust);
                dustRight.transform.parent = rightToe;
                dustRight.SetActive(false);
            }
            // Used only by EventDeathKneel as positions for the dust clouds.
            leftKnee = Geometry.GetChild(currentNode, "Bip001 L Calf");
            rightKnee = Geometry.GetChild(currentNode, "Bip001 R Calf");
        }
    }

    public void EventFootstepLeft()
    {
        StartCoroutine(Player.Camera1.Shake(0.15f, 0.03f));
        if (dustLeft != null)
        {
            dustLeft.SetActive(true);
            VisualEffect.Start(dustLeft);
            // The object stays active after the effect stops, so the next step only restarts it.
            StartCoroutine(FadeDustCloud(dustLeft, 0.3f));
        }
        if (myCharacter != null)
        {
            myCharacter.ActionPlaySound(footStepSound);
        }
    }

    public void EventFootstepRight()
    {
        StartCoroutine(Player.Camera1.Shake(0.15f, 0.03f));
        if (dustRight != null)
        {
            dustRight.SetActive(true);
            VisualEffect.Start(dustRight);
            StartCoroutine(FadeDustCloud(dustRight, 0.3f));
        }
        if (myCharacter != null)
        {
            myCharacter.ActionPlaySound(footStepSound);
        }
    }

    public void EventDeathKneel()
    {
        StartCoroutine(Player.Camera1.Shake(0.3f, 0.1f));
        if (dustLeft != null)
        {
            // Only world position and local rotation are set, so the dust is moved to the knee
            // while it stays a child of the toe.
            dustLeft.transform.position = leftKnee.position;
            dustLeft.transform.localRotation = Quaternion.identity;
            dustLeft.SetActive(true);
            VisualEffect.Start(dustLeft);
            StartCoroutine(FadeDustCloud(dustLeft, 1f));
        }
        if (dustRight != null)
        {
            dustRight.transform.position = rightKnee.position;
            dustRight.transform.localRotation = Quaternion.identity;
            dustRight.SetActive(true);
            VisualEffect.Start(dustRight);
            StartCoroutine(FadeDustCloud(dustRight, 1f));
        }
    }

    /// <summary>
    /// Waits the given seconds before stopping the effect. For example, a step waits 0.3 s and a
    /// kneel waits 1 s. The GameObject is not deactivated.
    /// </summary>
    private IEnumerator FadeDustCloud(GameObject dust, float delay)
    {
        yield return new WaitForSeconds(delay);
        VisualEffect.Stop(dust);
    }

    public void EventDeath()
    {
        // Runs first so a head that has fallen out of the level counts as dead in the check below.
        SanityCheck();
        Enemy enemy = Script.GetEnemy("Gorgoth Head");
        // A missing head and a dead head both end the chapter.
        if (enemy == null)
        {
            EndChapter2();
        }
        else if (!enemy.Alive)
        {
            EndChapter2();
        }
    }

    private void EndChapter2()
    {
        // A nonzero End flag means the chapter already ended, so repeated deaths do nothing.
        if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") != 0)
        {
            return;
        }
        Player.Camera1.UnlockCameraDistance();
        JournalEngine.AddJournalEntry("MQ205", "TheHeadOfMur");
        JournalEngine.AddJournalEntry("MQ202", "ThePlagueEnded");
        PlotTable.SetPlotFlag("MQ000_CHAPTER2", "End", 1);
        AnalyticsEngine.RecordEvent("campaign.chapter2done", "time", Clock.GetPlayTimeMinutes());
        Script.CutscenePlay("Cutscene - Portal Closes");
    }

    private void SanityCheck()
    {
        Character character = Script.GetCharacter("Gorgoth Head");
        // For example, a live head at y = -150 is killed with the player credited, while one at y
        // = -50 is left alone.
        if (character != null && character.Alive && character.transform.position.y < -100f)
        {
            character.ApplyDeath(Player.Character, DeathType.Normal);
        }
    }
}
