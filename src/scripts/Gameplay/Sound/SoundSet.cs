using UnityEngine;

public abstract class SoundSet : MonoBehaviour 
{
	//
	// Methods
	//

	protected AudioClip GetRandomSound(AudioClip a, AudioClip b)
	{		
		// check for any nulls
		if (a != null && b == null) return a;
		if (b != null && a == null) return b;

		// choose either sound half the time
		if (Random.Range(0, 2) == 0)
		{
			return a;
		}
		else
		{
			return b;
		}
	}

	protected AudioClip GetRandomSound(AudioClip a, AudioClip b, AudioClip c)
	{								
		AudioClip result = null;
		
		// choose either sound a third of the time each
		int choice = Random.Range(1, 4);
		if (choice == 1)
		{
			result = a;
		}
		else if (choice == 2)
		{
			result = b;
		}
		else if (choice == 3)
		{
			result = c;
		}
		if (result != null) return result;
		
		// presence check
		if (a != null) return a;
		if (b != null) return b;
		return c;
	}
}
