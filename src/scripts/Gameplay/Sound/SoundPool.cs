using UnityEngine;

public class SoundPool
{
	// BIG NOTE: This assets all audio sources are in the same node as the template as well as sharing the same panning

	//
	// Members
	//

	private AudioSource[] audios;


	//
	// Constructors
	//

	public SoundPool(AudioSource template, int size)
	{
		// allocate sound source pool
		this.audios = new AudioSource[size];
		this.audios[0] = template;

		// replicate sound source values across pool
		for(int i = 1; i < size; i++)
		{
			this.audios[i] = template.gameObject.AddComponent<AudioSource>();
			this.audios[i].playOnAwake = false;
			this.audios[i].priority = template.priority;
			this.audios[i].panLevel = template.panLevel;
			this.audios[i].dopplerLevel = template.dopplerLevel;
		}
	}


	//
	// Methods
	//

	public void Play(AudioClip clip)
	{
		if (clip != null)
		{
			// pick non-playing audio source
			int choice = 0;
			for(int i = 0; i < this.audios.Length; i++)
			{
				if (!this.audios[i].isPlaying)
				{
					choice = i;
					break;
				}
			}

			// play sound
			this.audios[choice].clip = clip;
			this.audios[choice].Play();
		}
	}
}
