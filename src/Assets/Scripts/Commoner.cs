/*
 * A non-combat townsperson that restores its saved position and steal flags on Awake, removes
 * itself if saved as destroyed, and on Start may put a held prop in its hand. Two coroutines drive
 * its ambient behaviour: one runs the attached AmbientAI every few seconds, and the other steps
 * the attached WaypointRoute each frame. Each coroutine starts only when its component is present
 * and acts only while the character is alive, active, unpaused and on screen.
 */
using UnityEngine;
using System.Collections;

public class Commoner : Character
{
	public GameObject holdableItem;
	
	protected GameObject 	myHoldableItem;
	protected WaypointRoute myWaypointRoute;

	private AmbientAI 		myAmbientAI;
	
	public Commoner()
	{
	
	}
	
	public override void Awake()
	{
		base.Awake();
		
		OnLoadData();
	}
	
	public override void Start()
	{
		base.Start();
		
		UpdateBeacon();
		
		if (holdableItem != null)
		{
			Transform handNode = GetModelNode(ModelNodeType.Hand);
			if (handNode != null)
			{
				// The prop is spawned at the hand node's pose and then parented to it so it moves
				// with the hand.
				myHoldableItem = Instantiate(holdableItem, handNode.position, handNode.rotation) as GameObject;
				if (myHoldableItem != null)
				{
					myHoldableItem.transform.parent = handNode;
				}
			}
		}
		
		myAmbientAI = (AmbientAI)GetComponent(typeof(AmbientAI));
		if (myAmbientAI)
		{
			StartCoroutine(AmbientAnimationLoop());
		}
		
		myWaypointRoute = (WaypointRoute)GetComponent(typeof(WaypointRoute));
		if (myWaypointRoute != null)
		{
			StartCoroutine(AmbientMovementLoop());
		}
	}
	
	private IEnumerator AmbientMovementLoop()
	{
		while (Alive)
		{
	        // Walking also halts during conversations, and off-screen commoners do not walk at
	        // all.
	        if (Active && !Game.Paused && !ConversationEngine.Playing && myWaypointRoute != null && myRenderer.isVisible)
	        {
	            myWaypointRoute.WalkWaypoints();
			}
			yield return null;
		}
	}

	private IEnumerator AmbientAnimationLoop()
	{
		while (Alive)
		{
			if (Active && !Game.Paused && myRenderer.isVisible)
			{
				myAmbientAI.Invoke(this);
			}
			// A float range gives a wait of about 4.1 to 5.1 seconds, so commoners do not animate
			// in lockstep.
			float delay = 4.0f + UnityEngine.Random.Range(0.1f, 1.1f);
			yield return new WaitForSeconds(delay);
		}
	}

	public override void OnSaveData()
	{
		// The field order here must match the reads in OnLoadData exactly.
		ByteStream stream = new ByteStream();
		
		stream.WriteInt((int)SceneState);

		stream.WriteVector3(transform.position);
		stream.WriteVector3(transform.eulerAngles);

		stream.WriteBool(canStealItem);
		stream.WriteBool(canStealMoney);
		stream.WriteInt(lastStealRank);

		Level.SetObjectData(guid, stream.ToArray());
	}
	
	public override void OnLoadData()
	{
		int version;
		byte[] data;
		
		if (Level.GetObjectData(gameObject, guid, out version, out data))
		{
			ByteStream stream = new ByteStream(data);

			SceneState = (SceneStateType)stream.ReadInt();

			transform.position = stream.ReadVector3();
			transform.rotation = Quaternion.Euler(stream.ReadVector3());

			canStealItem = stream.ReadBool();
			canStealMoney = stream.ReadBool();
			lastStealRank = stream.ReadInt();
		}
		
		// This is checked even when no saved data exists.
		if (SceneState == SceneStateType.Destroyed)
		{
			Destroy(gameObject);
		}
	}	
}
