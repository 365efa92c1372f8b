using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public abstract class Sound : SceneObject 
{
	//
	// Members
	//

	private float maxVolume = 1f;


	//
	// Properties
	//

	public bool Playing
	{
		// Enabled state, not AudioSource.isPlaying.
		get { return this.audio.enabled; }
	}

	public float Volume
	{
		get { return this.audio.volume; }
		set
		{
			// Capped at the volume the source had at Awake: authored 0.6, setting 1 yields 0.6.
			audio.volume = Mathf.Min(value, this.maxVolume);
		}
	}


	//
	// Methods
	//

	public override void Awake()
	{
		base.Awake();

		// automatically register the sound emitter with the level
		if (Level.CurrentLevel != null)
		{
			Level.CurrentLevel.RegisterSound(this);
		}

		// begin query-then-play by disabling the audiosource
		this.maxVolume = audio.volume;
		this.audio.enabled = false;
	}

	public virtual void Start()
	{
	}
}
