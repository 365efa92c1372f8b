/*
 * Ambient behaviour for townsfolk. Each Invoke picks one idle routine by package and rolls to
 * choose an animation, or none. Wander instead walks to a jittered point near the current spot for
 * up to three seconds. The mute and sit flags change the Trigger child and the idle animation
 * through their properties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonerAI : AmbientAI {

	public AmbientAnimationType package;
	public bool sit;
	public bool mute;
	
	public AmbientAnimationType Package {
		get { return package; }
		set { package = value; }
	}
	
	public bool Mute {
		get { return mute; }
		set {
			mute = value;
			// Muting deactivates the child named Trigger and unmuting reactivates it; with no such
			// child only the flag changes.
			Transform child = transform.FindChild("Trigger");
			if (child != null)
				child.gameObject.SetActive(!mute);
		}
	}
	
	public bool Sit {
		get { return sit; }
		set {
			sit = value;
			// The seated idle applies only to the Idle package and only when set through this
			// property; clearing Sit does not restore the previous idle name.
			if (sit && package == AmbientAnimationType.Idle) {
				AnimationManager a = gameObject.GetComponent<AnimationManager>();
				if (a != null)
					a.IdleAnimationName = "hub15_Un";
			}
		}
	}

	// Our head twitch animator disables itself when speaking,
	// which is problematic for mute characters.
	protected override void Awake() {
		base.Awake();
		// Only Mute is reapplied here; the serialized sit value is not pushed through its setter.
		if (mute)
			Mute = true;
	}

	public override void Invoke(Character self) {
		
		// Packages with no branch here, such as Idle, do nothing on Invoke.
		if (package == AmbientAnimationType.Fidget) {
			Fidget(self);
		} else if (package == AmbientAnimationType.Pray) {
			Pray(self);
		} else if (package == AmbientAnimationType.Chat) {
			Chat(self);
		} else if (package == AmbientAnimationType.Drink) {
			Drink(self);
		} else if (package == AmbientAnimationType.Sick) {
			Sick(self);
		} else if (package == AmbientAnimationType.Sleep) {
			Sleep(self);
		} else if (package == AmbientAnimationType.Clean) {
			Clean(self);
		} else if (package == AmbientAnimationType.Angry) {
			Angry(self);
		} else if (package == AmbientAnimationType.Wander) {
			Wander(self);
		} else if (package == AmbientAnimationType.Beg) {
			Beg(self);
		}
	}
	
	private void Fidget(Character self) {
		// Random.Range with ints excludes the maximum, so n is 1 to 9. Rolls 1–6 play an animation
		// and 7–9 play nothing, so six calls in nine animate.
		int n = UnityEngine.Random.Range(1, 10);
		if (n == 1) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Confused);
		} else if (n == 2) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Yawn);
		} else if (n == 3) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.DustOff);
		} else if (n == 4) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.HandsOnBelt);
		} else if (n == 5) {
			self.Animations.PlayLookLeft();
		} else if (n == 6) {
			self.Animations.PlayLookRight();
		}
	}
	
	private void Chat(Character self) {
		// Same 1 to 9 roll as Fidget: six outcomes animate and three do nothing.
		int n = UnityEngine.Random.Range(1, 10);
		if (n == 1) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Confused);
		} else if (n == 2) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Laugh);
		} else if (n == 3) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Yawn);
		} else if (n == 4) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.DustOff);
		} else if (n == 5) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Taunt);
		} else if (n == 6) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.ArmsCrossed);
		}
	}
	
	private void Angry(Character self) {
		// Rolls 1–5 play Angry, five in nine. Rolls 6–8 play one each of taunt, threaten and hands
		// on hips, and 9 plays nothing.
		int n = UnityEngine.Random.Range(1, 10);
		if (n <= 5) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Angry);
		} else if (n <= 6) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Taunt);
		} else if (n <= 7) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Threaten);
		} else if (n <= 8) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.HandsOnHips);
		}
	}
	
	private void Drink(Character self) {
		// Drinks on one roll in nine, using the seated variant when sit is set.
		int n = UnityEngine.Random.Range(1, 10);
		if (n == 1) {
			if (!sit) {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.Drink);
			} else {
				self.Animations.PlayConversationAnimation(ConversationAnimationType.SitDrink);
			}
		}
	}
	
	private void Sick(Character self) {
		self.Animations.PlayConversationAnimation(ConversationAnimationType.Sick, true);
	}
	
	private void Sleep(Character self) {
		self.Animations.PlayConversationAnimation(ConversationAnimationType.Asleep, true);
	}
	
	private void Pray(Character self) {
		self.Animations.PlayConversationAnimation(ConversationAnimationType.Worship, true);
	}
	
	private void Clean(Character self) {
		// Rolls 1–5 yawn and 6–9 play the disarm-trap animation.
		int n = UnityEngine.Random.Range(1, 10);
		if (n <= 5) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Yawn);
		} else {
			self.Animations.PlayDisarmTrap();
		}
	}
	
	private void Beg(Character self) {
		int n = UnityEngine.Random.Range(1, 10);
		// Rolls 1–8 plead and the remaining 9 always gives Dejected, so every roll animates.
		if (n <= 8) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Plead);
		} else if (n <= 9) {
			self.Animations.PlayConversationAnimation(ConversationAnimationType.Dejected);
		}
	}
	
	private void Wander(Character self) {
		self.Movement.InitializePathwalking();
		// The target is jittered around this component's current position, with radius and
		// distance both 8, not around a remembered start point.
		Vector3 jitterPath = self.Movement.GetJitterPath(transform.position, 8, 8);
		StartCoroutine(WanderPath(self, jitterPath));
	}
	
	private IEnumerator WanderPath(Character self, Vector3 destination) {
		int count = 0;
		// Caps the walk at three seconds' worth of frames so an unreachable point cannot keep the
		// character moving.
		float maxFrames = Clock.ConvertSecondsToFrames(3);

		// Wait a bit
		yield return new WaitForEndOfFrame();
		
		// Stops once within 0.15 of the target or past the frame cap; ActionStop runs in both
		// cases.
		while (!Geometry.IsWithinDistance(self.transform.position, destination, 0.15f)) {
			if (++count > maxFrames)
				break;
			self.MoveTowards(destination);
			yield return new WaitForEndOfFrame();
		}
		self.ActionStop();
	}
}
