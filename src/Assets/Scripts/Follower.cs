/*
 * Base for party companions that trail the player. Start sets the follow speed and starts a loop
 * that, every 5 seconds, teleports the companion back if it is out of combat and more than 31
 * units from the player. CanFollowPlayer decides whether following is allowed, and FollowPlayer
 * moves toward a point beside the player or stops. CommandBump pushes the companion away and turns
 * canFollow off; CanFollowPlayer turns it back on once the player is farther away than the
 * distance recorded when the bump ended. GetIsIdle reports true after 15 seconds without
 * following.
 */
using UnityEngine;
using System.Collections;

public abstract class Follower : Combatant {
	
	protected bool canFollow=true;
	protected float bumpDistance;
	
	private float followSpeed;
	private Vector3 kneeHeight;
	private float lastFollowTime;
	protected bool isBumping;
	
	protected Follower () {}
	
	public virtual bool Follow {
		get { return true; }
	}
	
	public virtual float FollowDistance {
		get { return Settings.CompanionDistance+1; }
	}
	
	public virtual Vector3 FollowPosition {
		get { return Vector3.right; }
	}

	public override void Awake ()
	{
		base.Awake();
	}
	
	public override void Start ()
	{
		base.Start();
		this.kneeHeight=new Vector3(0,0.5f,0);
		// The follow speed is 20% above the run speed, so a run speed of 5 gives 6.
		this.followSpeed=RunSpeed+(RunSpeed*0.2f);
		StartCoroutine(FiveSecondLoop());
	}
	
	private IEnumerator FiveSecondLoop() {
		while (true) {
			if (CanFollowPlayer() && !Combat && !IsWithinRange(Player.Transform1.position,31)) {
				Party.TeleportPartyMemberToPlayer(this);
			}
			yield return new WaitForSeconds(5);
		}
	}
	
	protected virtual bool CanFollowPlayer() {
		if (Game.Paused) {
			return false;
		}
		if (ConversationEngine.Playing) {
			return false;
		}
		if (Cutscene.Playing) {
			return false;
		}
		if (Animations.Busy) {
			return false;
		}
		if (isBumping) {
			return false;
		}
		if (!Alive) {
			return false;
		}
		if (!Follow) {
			return false;
		}
		// After a bump the companion waits until the player is farther away than the distance
		// recorded at the end of the bump, so it does not walk straight back.
		if (!canFollow) {
			if (!IsWithinRange(Player.Transform1.position,this.bumpDistance)) {
				canFollow=true;
			}
		}
		return this.canFollow;
	}
	
	protected void FollowPlayer() {
		Vector3 targetPosition=Player.Transform1.position;
		float distance=Vector3.Distance(this.myTransform.position,targetPosition);		
		
		if (distance>FollowDistance && canFollow) {
			lastFollowTime=Time.time;
			// The speed is the one that would close the gap to 0.1 inside FollowDistance in a
			// single frame. For example, with a distance of 4, FollowDistance 3 and a 0.02 s
			// frame, the speed is (4-3.1)/0.02 = 45, which is then clamped to followSpeed.
			float speed=(distance-(FollowDistance+0.1f))/Time.deltaTime;
			// While the player stands still, the companion moves at least at walking speed.
			if (!Player.MovementData.IsMoving()) {
				speed=Mathf.Max(WalkSpeed,speed);
			}
			if (speed>0) {
				Vector3 followTo=targetPosition+ Player.Transform1.TransformDirection(FollowPosition);
				speed=Mathf.Clamp(speed,0,followSpeed);
				// If the spot beside the player is blocked at knee height, the companion heads for
				// the player's own position instead.
				if (IsSphereCollision(followTo+this.kneeHeight)) {
					MoveTowards(targetPosition,false,this.FollowDistance,speed);
				} else {
	            	MoveTowards(followTo,false,this.FollowDistance,speed);
				}
			} else {
	            ActionStop();
			}
		} else {
			ActionStop();
		}
	}
	
	private bool IsSphereCollision(Vector3 position) {
		bool collide=false;
		// The check ignores the ignore-raycast and water layers, trigger colliders, and colliders
		// in the companion's own hierarchy.
		Collider[] colliders=Physics.OverlapSphere(position,0.5f,~(Constants.LAYER_MASK_IGNORERAYS | Constants.LAYER_MASK_WATER));
		foreach (Collider c in colliders) {
			if (!c.isTrigger) {
				if (c.transform.root!=this.myTransform.root) {
					collide=true;
					break;
				}
			}
		}
		return collide;
	}
	
	protected bool GetIsIdle() {
		if (!Alive) {
			return false;
		}
		if (this.Animations.Busy) {
			return false;
		}
		if (this.Combat) {
			return false;
		}
		// A companion that has never followed is never counted as idle.
		if (lastFollowTime==0.0f) {
			return false;
		}
		return Time.time-lastFollowTime>15.0f;
	}
	
	public void ResetIdleTimer() {
		// This sets the last follow time 5 seconds into the future, so the idle state returns only
		// after 20 seconds.
		lastFollowTime=Time.time+5;
	}
	
	public void CommandBump(Vector3 dir) {
		if (this.Follow && !this.Animations.Busy && !isBumping) {
			StartCoroutine(BumpCoroutine(dir));
		}
	}
	
	protected IEnumerator BumpCoroutine(Vector3 dir) {
		canFollow=false;
		isBumping=true;
		myAnimationManager.Reset();
		FaceTowards(Player.Transform1.position);
		Vector3 forceDir=GetBumpDirection();
		// When no direction is clear, the companion runs in place for half a second, is teleported
		// 1.1 behind the player, and may follow again right away.
		if (forceDir==Vector3.zero) {
			myAnimationManager.PlayRun();
			yield return new WaitForSeconds(0.5f);
			Party.TeleportPartyMemberToPlayer(this,1.1f,Vector3.back);
			canFollow=true;
		} else {
            float dur=myAnimationManager.PlayRun();
			// The push lasts at most half a second, even if the run clip is longer.
			dur=Mathf.Min(0.5f,dur); 
	        myMovementManager.AddForce(forceDir,2.0f,dur);
			yield return new WaitForSeconds(dur);
			this.bumpDistance=Vector3.Distance(myTransform.position,Player.Transform1.position);
		}
		myAnimationManager.PlayIdle();		
		isBumping=false;
		myAnimationManager.Reset();
	}
	
	/// <summary>
	/// Tries one unit back, then left, then right, in local space, and returns the first clear
	/// direction, or zero if all three are blocked.
	/// </summary>
	protected Vector3 GetBumpDirection() {
		RaycastHit hit;
		Vector3 forceDir=Vector3.back;
		if (!myMovementManager.IsClearPath(myTransform.position,myTransform.position+myTransform.TransformDirection(forceDir),out hit)) {
			forceDir=Vector3.left;
			if (!myMovementManager.IsClearPath(myTransform.position,myTransform.position+myTransform.TransformDirection(forceDir),out hit)) {
				forceDir=Vector3.right;
				if (!myMovementManager.IsClearPath(myTransform.position,myTransform.position+myTransform.TransformDirection(forceDir),out hit)) {
					forceDir=Vector3.zero;
				}
			}
		}
		return forceDir;
	}

}
