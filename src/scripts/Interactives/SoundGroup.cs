/*
 * Plays ambient clips from an AudioSource: either one clip looping continuously, or a coroutine
 * that plays a chosen clip after each interval. Start only sets up the audio when the saved scene
 * state is Default. It picks custom rolloff for area-wide sound, or linear falloff out to radius
 * otherwise. Saved data holds only the scene state.
 */
using UnityEngine;
using System.Collections;

//This is an object which can play random sounds from an array on a loop
//it includes 3D positioning and area wide options
[RequireComponent (typeof (AudioSource))]
public class SoundGroup : Sound
{
	public AudioClip[] clips;
	public bool looping = false;
	public bool randomPlay = true;
	public bool areaWide = false;
	public float radius = 10.0f;
	public float intervalDuration = 5.0f;
	public float intervalVariation = 0.0f;
	public float pitchVariation = 0.0f;
	private int currentClip = 0;	

    public override void Awake()
    {
        base.Awake();

        OnLoadData();
    }

    public override void Start() 
    {
        // In any other scene state, including one loaded in Awake, Start leaves the audio
        // unconfigured and nothing plays.
        if (SceneState == SceneStateType.Default)
        {
            if(areaWide)
            {
                audio.rolloffMode = AudioRolloffMode.Custom;            
            }
            else
            {
                audio.rolloffMode = AudioRolloffMode.Linear;
                audio.minDistance = 0.0f;
                audio.maxDistance = radius; //10.0f
            }

            audio.enabled = true;
            audio.volume = 0.0f;

            if (!looping)
            {
                StartCoroutine(this.SoundLoop());
            }
            else
            {
                audio.loop = true;
                // Looping mode plays only the first clip, so clips must hold at least one entry.
                audio.clip = clips[0];
                audio.Play();
            }
        }
    }

	private IEnumerator SoundLoop()
    {
        // After a one-second start delay, each cycle waits intervalDuration plus a random extra of
        // up to intervalVariation; for example, 5 and 2 give waits between 5 and 7 seconds.
        yield return new WaitForSeconds(1.0f);
        while (true)
        {
            float wait = 0.0f;
            if (intervalVariation > 0.0f)
            {
                wait = Random.Range(0.0f, intervalVariation);
            }
            yield return new WaitForSeconds(intervalDuration + wait);

            //the sound isn't played in combat and during paused games
            if (!Player.Character.Combat)
            {
                if (!Game.Paused)
                {
                    //vary pitch
                    if (pitchVariation > 0.0f)
                    {
                        // A pitchVariation of 0.1 yields a pitch between 0.9 and 1.1.
                        float pitch = Random.Range(1.0f - pitchVariation, 1.0f + pitchVariation);
                        audio.pitch = pitch;
                    }

                    if (randomPlay)
                    {
                        // The integer Random.Range excludes its upper bound, so rnd indexes a
                        // valid clip whenever clips is non-empty.
                        int rnd = Random.Range(0, clips.Length);
                        audio.clip = clips[rnd];
                    }
                    else
                    {
                        // Sequential mode steps through the clips and wraps around; with three
                        // clips the order is 0, 1, 2, 0.
                        audio.clip = clips[currentClip];
                        currentClip++;
                        if (currentClip >= clips.Length)
                            currentClip = 0;
                    }

                    audio.Play();
                }
            }
        }
    }

    public override void OnLoadData()
    {
        if (guid != string.Empty)
        {
            int state;
            byte[] data;
            if (Level.GetObjectData(gameObject, guid, out state, out data))
            {
                ByteStream reader = new ByteStream(data);
                SceneState = (SceneStateType)reader.ReadInt();
            }

            if (SceneState == SceneStateType.Destroyed)
                Destroy(gameObject);
        }
    }

    public override void OnSaveData()
    {
        if (guid != string.Empty)
        {
            ByteStream writer = new ByteStream();
            writer.WriteInt((int)SceneState);
            Level.SetObjectData(guid, writer.ToArray());
        }
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position, 0.25f);                   //center
        Gizmos.DrawWireSphere(transform.position, 1.0f);                //radius
    }
}
