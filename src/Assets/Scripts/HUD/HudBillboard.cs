/*
 * Shows floating damage numbers and messages above a character using a fixed pool of child
 * TextMesh objects. The Post methods queue entries and enable the component. LateUpdate then shows
 * at most one queued entry per frame, in the first hidden child, once a gap scaled by the entry's
 * size has passed. Active texts face the camera, rise, and on their 26th active frame start a fade
 * that hides them again. When every child is hidden, the component disables itself. Start must run
 * before anything is posted, because it fills the pool arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* 
 * HudBillboard manages the effect text that appears above players/mobs
 * Includes:
 *  - textmesh pooling so we don't have to keep creating and destroying
 *  - queue so when combat gets hectic we don't get a ton of effect text at once
 */
public class HudBillboard : MonoBehaviour 
{
    /// <summary>
    /// QueueAdd still accepts an entry when the count equals this value, so the queue can hold six
    /// entries; later posts are dropped.
    /// </summary>
    private const int maxQueueSize = 5;

    #region Inspector
    public Material WhiteFont;
    public Material GreenFont;
    public Material RedFont;
    public Material YellowFont;
    public Material BlueFont;
    public Material GrayFont;
    #endregion

    #region Serializable Types
    private struct HudQueueEntry
    {
        public string text;
        public Material material;
        public float scale;
        public bool pop;
    }
    #endregion

    #region Members
    /// <summary>
    /// Parallel arrays indexed by child slot: the text transform and the number of frames it has
    /// been active.
    /// </summary>
    private Transform[] myTextTransforms;
    private int[] myTimers;
    private int size;
    /// <summary>
    /// Time the last entry was shown, used to space out queued entries.
    /// </summary>
    private float lastDisplayTime;
    /// <summary>
    /// Fade progress advances twice the frame time, so a fade from 0 to 1 takes about half a
    /// second.
    /// </summary>
    private float fadeDelta { get { return (Time.deltaTime*2); } }

    private Queue <HudQueueEntry> queue = new Queue <HudQueueEntry> (maxQueueSize);
    #endregion

    #region Public Methods
    public void Start()
    {
        size = transform.childCount;
        myTimers = new int[size];
        myTextTransforms = new Transform[size];
        for(int i = 0; i < size; i++)
        {
            myTextTransforms[i] = transform.GetChild(i);
            myTextTransforms[i].gameObject.SetActive(false);
            myTextTransforms[i].gameObject.layer = Constants.LAYER_BEACON;            
            myTimers[i] = 0;
        }
        // Kept disabled until QueueAdd turns it on, so an idle billboard costs no per-frame work.
        this.enabled = false;
    }

    public void Initialize()
    {
        Combatant myCombatant = (Combatant) transform.root.GetComponent(typeof(Combatant));
        if (myCombatant != null)
        {
            // Height from the feet node to the crown node, so the billboard sits at the top of the
            // model.
            float myHeight = myCombatant.GetModelNode(ModelNodeType.Crown).position.y - myCombatant.GetModelNode(ModelNodeType.Feet).position.y;
            transform.localPosition = new Vector3(0, myHeight, 0);
        }
    }

    public void LateUpdate()
    {
        if (!Game.Paused && Camera.main != null)
        {
            if (queue.Count >= 1)
            {
                HudQueueEntry entry = queue.Peek();
                float t = Time.time - lastDisplayTime;

                // Larger text waits longer: scale 0.15 needs 0.15 + 0.225 = 0.375 s, while scale
                // 0.45 needs 0.825 s.
                if (t >= (0.15f + (entry.scale * 1.5f))) //Scale the interval by the size of the text
                {
                    // Show fails when every slot is busy; the entry then stays at the head of the
                    // queue and is retried next frame.
                    if (Show(entry))
                    {
                        lastDisplayTime = Time.time;
                        queue.Dequeue();
                    }
                }
            }

            //Squared distance is more efficient
            float distance = Vector3.SqrMagnitude(transform.position - Camera.main.transform.position);
            for(int i = 0; i < size; i++)
            {
                if (myTextTransforms[i].gameObject.activeInHierarchy)
                {
                    // Copies the camera's forward direction so the text reads flat toward the
                    // viewer.
                    myTextTransforms[i].forward = Camera.main.transform.forward;
                    float height;
					Vector3 tempVect;
					tempVect = myTextTransforms[i].localPosition;
					height = tempVect.y + 0.01f;
                    // Rises 0.01 per frame and resets x and z to zero.
                    myTextTransforms[i].localPosition  = new Vector3(0, height, 0);
                    // Post-increment means the fade starts exactly once; the timer keeps counting
                    // past 25 afterwards.
                    if (myTimers[i]++ == 25)
                        StartCoroutine(FadeOut(i));
                    // This compares a squared distance, so text is hidden when the camera is
                    // within about 2.24 units.
                    if (distance <= 5f)
                    {
                        myTextTransforms[i].renderer.enabled = false;
                    }
                    else
                    {
                        myTextTransforms[i].renderer.enabled = true;
                    }
                }
            }
        }
    }

    IEnumerator FadeOut(int i)
    {
        Renderer myRenderer = myTextTransforms[i].gameObject.renderer;
        float t = 0;
        while(t < 1)
        {
            t += fadeDelta;
            // Keeps the RGB and lowers alpha as 1 - t, reaching fully transparent when t passes 1.
            Color c = new Color(myRenderer.material.color.r, myRenderer.material.color.g, myRenderer.material.color.b, 1.0f - t);
            myRenderer.material.color = c;
            yield return null;
        }
        // Hiding the child frees its slot for Show.
        myTextTransforms[i].gameObject.SetActive(false);

        //If there are no active floating texts, disable the manager
        int numDisabledText = 0;
        for (int i2 = 0; i2 < size; i2++)
        {
            if (!myTextTransforms[i2].gameObject.activeInHierarchy)
                numDisabledText++;
        }
        // Only shuts the component off when every slot is hidden, including texts shown during
        // this fade.
        if (numDisabledText >= size)
            this.enabled = false;
    }

    /// <summary>
    /// Grows the text uniformly from startSize to endSize over about half a second; Show uses it
    /// with a start of 0 for a pop-in.
    /// </summary>
    IEnumerator FadeIn(int n, float startSize, float endSize)
    {
        Vector3 start = new Vector3(startSize, startSize, startSize);
        Vector3 end = new Vector3(endSize, endSize, endSize);
        float t = 0;

        while (t <= 1)
        {
            myTextTransforms[n].localScale = Vector3.Lerp(start, end, t);
            t += fadeDelta;
            yield return new WaitForEndOfFrame();
        }
    }

    private bool Show(HudQueueEntry entry)
    {
        // Stays -1 when no hidden child exists.
        int i = -1;
        for (int j = 0; j < size; j++)
        {
            if (!myTextTransforms[j].gameObject.activeInHierarchy)
            {
                i = j;
                break;
            }
        }
        if (i != -1)
        {
            // Resets the frame count so a reused slot gets its full display time before fading.
            myTimers[i] = 0;
            TextMesh currMesh = (TextMesh)myTextTransforms[i].GetComponent(typeof(TextMesh));
            currMesh.text = entry.text;
            currMesh.renderer.material = entry.material;
            myTextTransforms[i].gameObject.SetActive(true);

            // Each text starts at the billboard's origin and rises from there.
            myTextTransforms[i].localPosition = Vector3.zero;
            myTextTransforms[i].localScale = new Vector3(entry.scale, entry.scale, entry.scale);
            if(entry.pop) 
                StartCoroutine(FadeIn(i, 0.0f, entry.scale));
        }
        return (i != -1);
    }

    private void QueueAdd(string s, Material m, float size, bool pop)
    {
        if (queue.Count <= maxQueueSize)
        {
            HudQueueEntry entry;
            entry.text = s;
            entry.material = m;
            entry.scale = size;
            entry.pop = pop;
            queue.Enqueue(entry);
            // Re-enables LateUpdate so the queue gets drained.
            this.enabled = true;
        }
    }

    public void PostDamagePlayer(int n)
    {
        QueueAdd(n.ToString(), RedFont, GetTextScale(n), true);
    }

    public void PostDamage(int n)
    {
        QueueAdd(n.ToString(), WhiteFont, GetTextScale(n), true);
    }

    public void PostHealth(int n)
    {
        QueueAdd("+" + n.ToString(), GreenFont, GetTextScale(n), true);
    }

    public void PostMana(int n)
    {
        QueueAdd("+" + n.ToString(), BlueFont, GetTextScale(n), true);
    }

    public void PostXP(int n)
    {
        // XP always uses the smallest scale, whatever the amount.
        QueueAdd(n.ToString() + " XP", YellowFont, GetTextScale(0), true);
    }

    public void PostCombatMessage(string s)
    {
        QueueAdd(s, YellowFont, GetTextScale(0), true);
    }

    public void PostSubtle(string s)
    {
        QueueAdd(s, GrayFont, GetTextScale(0), true);
    }

    public void PostMessage(string s)
    {
        // With no pop, the message appears at full scale immediately.
        QueueAdd(s, WhiteFont, GetTextScale(0), false);
    }

    public void Clear()
    {
        // Empties pending entries as well as hiding every slot, so nothing reappears after a
        // clear.
        queue.Clear();
        for (int i = 0; i < size; i++)
        {
            myTextTransforms[i].gameObject.SetActive(false);
            myTimers[i] = 0;
        }
        this.enabled = false;
    }
    #endregion

    #region Private Methods

    //Temp magic numbers for larger font sized depending on damage dealt
    private float GetTextScale(int n)
    {
        // Tiers by amount: 7 gives 0.15, 15 gives 0.25, 25 gives 0.35, and 30 or more gives 0.45;
        // zero and negative values get 0.15.
        if (n <= 9)
            return .15f;
        if (n <= 19)
            return .25f;
        if (n <= 29)
            return .35f;
        return .45f;
    }
    #endregion
}
