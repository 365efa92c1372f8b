/*
 * A Follower that restores its saved state in Awake and destroys itself if that state is
 * Destroyed. Start then runs an endless per-frame loop. While the cohort is alive, active,
 * unpaused and outside cutscenes, the loop follows the player when CanFollowPlayer allows and
 * otherwise stops without forcing idle. Save and load write and read the same field order.
 */
using UnityEngine;
using System.Collections;

public class Cohort : Follower
{
	public override void Awake()
	{
		base.Awake();

		OnLoadData();
	}
	
	public override void Start()
	{
		base.Start();

		StartCoroutine(AmbientMovementLoop());
	}

	IEnumerator AmbientMovementLoop()
	{
		while (true)
		{
			if (Alive && Active && !Game.Paused && !Cutscene.Playing)
			{
  				if (CanFollowPlayer())
				{
					FollowPlayer();
				}
				else
				{
					// Passing false stops movement without replaying the idle animation every
					// frame.
					ActionStop(false);
				}
			}

			yield return null;
		}
	}

	public override void OnSaveData()
	{
		ByteStream byteStream = new ByteStream();
		// Field order is state, position, euler angles, the two steal flags, then the steal rank.
		// OnLoadData must read them in exactly this order.
		byteStream.WriteInt((int) SceneState);
		byteStream.WriteVector3(transform.position);
		byteStream.WriteVector3(transform.eulerAngles);
		byteStream.WriteBool(canStealItem);
		byteStream.WriteBool(canStealMoney);
		byteStream.WriteInt(lastStealRank);

		Level.SetObjectData(guid, byteStream.ToArray());
	}

	public override void OnLoadData()
	{
       	int stateDuration;
		byte[] bytes;
        // When no saved data exists, the fields keep their inspector and default values.
        if (Level.GetObjectData(gameObject, guid, out stateDuration, out bytes))
		{
			ByteStream byteStream = new ByteStream(bytes);
			SceneState = (SceneStateType) byteStream.ReadInt();

			transform.position = byteStream.ReadVector3();
			transform.rotation = Quaternion.Euler(byteStream.ReadVector3());
		
			canStealItem = byteStream.ReadBool();
			canStealMoney = byteStream.ReadBool();
			lastStealRank = byteStream.ReadInt();
        }

		// A cohort saved as Destroyed is removed as soon as it loads.
		if (SceneState == SceneStateType.Destroyed)
		{
			Destroy(gameObject);
		}
	}
}
