/*
 * Plays a looping ambient track while the player is inside this trigger box: Start sets up the
 * loop, entering enables and plays it, leaving disables it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider))]
public class SoundBox : Sound
{
	//
	// Members
	//
	
	public AudioClip track;
	public DirectionType direction;
	public float size = 5f;


	//
	// Methods
	//

	public override void Start()
	{
		// ambient tracks are looping noises in direction
		this.audio.clip = track;
		this.audio.loop = true;
		this.audio.priority = 127;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (Player.IsPlayer(other.gameObject))
		{
			// Muted while the HUD is hidden, otherwise full volume, which the Volume setter caps
			// at the level Awake recorded.
			if (!Player.HUD.Visible)
			{
				Volume = 0f;
			}
			else
			{
				Volume = 1f;
			}
			// Awake disabled the source, so it is re-enabled before Play.
			this.audio.enabled = true;
			this.audio.Play();
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (Player.IsPlayer(other.gameObject))
		{
			this.audio.enabled = false;
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(this.transform.position, 0.25f);
		Gizmos.DrawWireSphere(this.transform.position, 1f);
	}
}
