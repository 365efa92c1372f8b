using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundLoop : Sound
{
	//
	// Members
	//
	
	public AudioClip track;
	public float radius;
	public bool areaWide = true;


	//
	// Methods
	//

	public override void Start()
	{
		// ambient tracks are looping noises in direction
		this.audio.clip = track;
		this.audio.loop = true;

		// set the source to emit sound across the area or over the radius
		if (areaWide)
		{
			this.audio.rolloffMode = AudioRolloffMode.Custom;
		}
		else
		{
			this.audio.rolloffMode = AudioRolloffMode.Linear;
			this.audio.minDistance = 0f;
			// Linear falloff: full at the source, silent at radius.
			this.audio.maxDistance = radius;
		}

		// start sound
		this.audio.enabled = true;
		// Starts enabled but silent, overriding the disabled state left by Awake; audible once
		// Volume is raised.
		this.audio.volume = 0f;
		this.audio.Play();
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(this.transform.position, 0.25f);
		Gizmos.DrawWireSphere(this.transform.position, 1f);
	}
}
