/*
 * Ambient behaviour for idle enemies that wander near their spawn point and turn back to their
 * original heading. Awake records the start position, forward direction and yaw, and each Invoke
 * runs the routine chosen by package. The moved flag links calls. After a walk, the next call
 * turns the creature back if it faces more than 90 degrees from its start; otherwise it rolls for
 * a fresh walk or an animation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnemyAI : AmbientAI {
	
	public AmbientMovementType package = AmbientMovementType.Jitter;
	public float moveDistance = 2f;
	public float moveRadius = 4f;
	public bool run = true;
	public AudioClip moveSound;
	
	private float startAngle;
	private bool moved;
	private Vector3 facing;
	private Vector3 startForward;
	private Vector3 startPos;

	protected override void Awake() {
		base.Awake();
		startPos = transform.position;
		startForward = transform.forward;
		// A point ten units ahead of the spawn along the initial forward, used as the turn-back
		// target.
		facing = startPos + transform.TransformDirection(Vector3.forward * 10);
		// Yaw in degrees from Atan2(x, z): forward along +z gives 0 and along +x gives 90.
		startAngle = Mathf.Atan2(startForward.x, startForward.z) * Mathf.Rad2Deg;
	}

	public override void Invoke(Character self) {
		
		if (package == AmbientMovementType.Jitter) {
			Jitter(self);
		} else if (package == AmbientMovementType.Patrol) {
			Patrol(self);
		} else if (package == AmbientMovementType.Social) {
			Social(self);
		} else if (package == AmbientMovementType.Solo) {
			Solo(self);
		}
	}
	
	private void Jitter(Character self) {
		// Jitter plays moveSound and prepares pathwalking on every call, including calls that only
		// turn.
		self.Movement.InitializePathwalking();
		self.ActionPlaySound(moveSound);
		if (!moved || !RotateRequired()) {
			// Walk targets come from the spawn point with moveRadius and moveDistance, which keeps
			// the creature near home.
			Vector3 jitterPath = self.Movement.GetJitterPath(startPos, moveRadius, moveDistance);
			StartCoroutine(TravelJitterPath(self, jitterPath));
			moved = true;
		} else {
			StartCoroutine(self.TurnTowards(facing, Constants.ROTATION_SPEED_SLOW));
			moved = false;
		}
	}
	
	private void Patrol(Character self) {
		if (moved && RotateRequired()) {
			StartCoroutine(self.TurnTowards(facing, Constants.ROTATION_SPEED_SLOW));
			moved = false;
		} else {
			// moved is cleared first so that only a walk on this call sets it again.
			moved = false;
			// n is 1 to 9: rolls 1–3 walk, 4–6 play nervous, 7 yawns, and 8 and 9 look left or
			// right.
			int n = UnityEngine.Random.Range(1, 10);
			if (n <= 3) {
				self.Movement.InitializePathwalking();
				Vector3 jitterPath = self.Movement.GetJitterPath(startPos, moveRadius, moveDistance);
				StartCoroutine(TravelJitterPath(self, jitterPath));
				moved = true;
			} else if (n <= 6) {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Nervous);
			} else if (n == 7) {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Yawn);
			} else if (n == 8) {
				self.Animations.PlayLookLeft();
			} else if (n == 9) {
				self.Animations.PlayLookRight();
			}
		}
	}

	private void Social(Character self) {
		if (moved && RotateRequired()) {
			StartCoroutine(self.TurnTowards(facing, Constants.ROTATION_SPEED_SLOW));
			moved = false;
		} else {
			moved = false;
			// n is 1 to 19: rolls 1–3 walk, 4–11 play one animation each, and 12–19 do nothing, so
			// this package acts on eleven rolls in nineteen.
			int n = UnityEngine.Random.Range(1, 20);
			if (n <= 3) {
				self.Movement.InitializePathwalking();
				Vector3 jitterPath = self.Movement.GetJitterPath(startPos, moveRadius, moveDistance);
				StartCoroutine(TravelJitterPath(self, jitterPath));
				moved = true;
			} else if (n == 4) {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Yawn);
			} else if (n == 5) {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Taunt);
			} else if (n == 6) {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Angry);
			} else if (n == 7)	{
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Nervous);
			} else if (n == 8) {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Listening);
			} else if (n == 9)	{
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Victory);
			} else if (n == 10) {
				self.Animations.PlayLookLeft();
			} else if (n == 11)	{
				self.Animations.PlayLookRight();
			}
		}
	}
	
	private void Solo(Character self) {
		if (moved && RotateRequired()) {
			StartCoroutine(self.TurnTowards(facing, Constants.ROTATION_SPEED_SLOW));
			moved = false;
		} else {
			moved = false;
			// n is 1 to 17: rolls 1–3 walk, 4–9 play animations, and 10–17 do nothing.
			int n = UnityEngine.Random.Range(1, 18);
			if (n <= 3) {
				self.Movement.InitializePathwalking();
				Vector3 jitterPath = self.Movement.GetJitterPath(startPos, moveRadius, moveDistance);
				StartCoroutine(TravelJitterPath(self, jitterPath));
				moved = true;
			} else if (n == 4) {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Yawn);
			} else if (n == 5) {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Taunt);
			} else if (n == 6)	{
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Nervous);
			} else if (n == 7) {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Victory);
			} else if (n == 8) {
				self.Animations.PlayLookLeft();
			} else if (n == 9) {
				self.Animations.PlayLookRight();
			}
		}
	}
	
	private bool RotateRequired()
	{
		// DeltaAngle wraps across ±180, so a start of 170 and a current −170 differ by 20, not
		// 340. Facing straight back differs by 180 and returns true.
		float angle = Mathf.Atan2(transform.forward.x, transform.forward.z) * Mathf.Rad2Deg;
		return Mathf.Abs(Mathf.DeltaAngle(startAngle, angle)) > 90;
	}
	
	private IEnumerator TravelJitterPath(Character self, Vector3 jitterPath) {
		
		int count = 0;
		float maxFrames = Clock.ConvertSecondsToFrames(3);
		
		// Wait a bit
		yield return new WaitForEndOfFrame();

		// The prefix increment allows at most maxFrames − 1 steps, stopping early within 0.15 of
		// the target; run is passed through to MoveTowards.
		while (++count < maxFrames && !Geometry.IsWithinDistance(self.transform.position, jitterPath, 0.15f)) {
			self.MoveTowards(jitterPath, run, 0f, 0f);
			yield return new WaitForEndOfFrame();
		}
		self.ActionStop();
	}
}
