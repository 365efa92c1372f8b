using UnityEngine;
using System.Collections;

/// <summary>
/// Quest specific AI behavior.
/// </summary>
public class AI_Gorgoth : CombatAI
{
	/// <summary>
	/// Dust cloud VFX.
	/// </summary>
	public GameObject dustCloudVfx;
	
	/// <summary>
	/// Cached reference to the right foot.
	/// </summary>
	private Transform rightFoot;
	
	/// <summary>
	/// Cached reference to the right hand.
	/// </summary>
	private Transform rightHand;
	
	/// <summary>
	/// Automatically invoked when the AI is loaded.
	/// </summary>
	private void Awake()
	{
		dustCloudVfx.SetActive(false);
		rightHand = Geometry.GetChild(this.transform, "Bip001 R Hand");
		rightFoot = Geometry.GetChild(this.transform, "Bip001 R Toe0");
	}

	/// <summary>
	/// Called before the attack to determine whether the attack should be performed.
	/// </summary>
	/// <param name="self">Combatant using this AI.</param>
	/// <param name="target">Combatant being attacked.</param>
	/// <returns>True to invoke attacking.</returns>
	public override bool CheckInvoke(Combatant self, Combatant target)
	{
		return true;
	}

	/// <summary>
	/// Attack function.
	/// </summary>
	/// <param name="self">Combatant using this AI.</param>
	/// <param name="target">Combatant being attacked.</param>
	public override IEnumerator AttackTarget(Combatant self, Combatant target)
	{
		if ((Random.Range(0, 100) <= 50))
		{
			// pounding stomp (50% chance)
			yield return StartCoroutine(Stomp(self, target));
		}
		else
		{
			// pound the ground (50% chance)
			yield return StartCoroutine(Pound(self, target));
		}
	}

	/// <summary>
	/// Runs the stomp animation that generates a dust cloud VFX.
	/// </summary>
	private IEnumerator Stomp(Combatant attacker, Combatant target)
	{
		while (true)
		{
			AttackInfoType attackInfo = Attack(attacker, 2, target);
			float animTime = attacker.Weapon.Animate(attacker, target, attackInfo);

			float impactTime = 1.1f;
			yield return StartCoroutine(TrackTarget(target, impactTime));
			
			if (!attacker.Alive || !attacker.Active) { break; }

			attackInfo.result = attacker.Weapon.Fire(attacker, attackInfo, target);
			float vfxTime = ShowDustCloud(rightFoot);
			yield return new WaitForSeconds(vfxTime);

			HideDustCloud();
			if (!attacker.Alive || !attacker.Active) { break; }

			yield return StartCoroutine(TrackTarget(target, animTime - impactTime - vfxTime));
			break;
		}
		
		dustCloudVfx.SetActive(false);
	}
	
	/// <summary>
	/// Runs the pound animation that generates a dust cloud VFX.
	/// </summary>
	private IEnumerator Pound(Combatant attacker, Combatant target)
	{
		while (true)
		{
			AttackInfoType attackInfo = Attack(attacker, 1, target);
			float animTime = attacker.Weapon.Animate(attacker, target, attackInfo);

			float impactTime = 1.35f;
			yield return StartCoroutine(TrackTarget(target, impactTime));

			if (!attacker.Alive || !attacker.Active) { break; }
			
			attackInfo.result = attacker.Weapon.Fire(attacker, attackInfo, target);
			float vfxTime = ShowDustCloud(rightHand);
			yield return new WaitForSeconds(vfxTime);

			HideDustCloud();
			if (!attacker.Alive || !attacker.Active) { break; }

			yield return StartCoroutine(TrackTarget(target, animTime - impactTime - vfxTime));
			break;
		}
		
		dustCloudVfx.SetActive(false);
	}

	/// <summary>
	/// Builds the attack information. 
	/// </summary>
	/// <returns>The attack information.</returns>
	/// <param name="attacker">Combatant attacking.</param>
	/// <param name="attackNumber">Selected attack animation for the attack.</param>
	/// <param name="target">Combatant being attacked.</param>
	private AttackInfoType Attack(Combatant attacker, int attackNumber, Combatant target)
	{
		AttackInfoType attackInfo = attacker.Weapon.Attack(attacker, null, target, 0, false);
		attackInfo.number = attackNumber;

		if (attackInfo.result == AttackResultType.Block ||
			attackInfo.result == AttackResultType.Dodge)
		{
			attackInfo.result = AttackResultType.Hit;
		}
		
		return attackInfo;
	}
	
	/// <summary>
	/// Shows the dust cloud.
	/// </summary>
	/// <returns>The duration of the dust cloud.</returns>
	/// <param name="location">Location of the dust cloud.</param>
	private float ShowDustCloud(Transform location)
	{
		dustCloudVfx.transform.position = location.position;

		StartCoroutine(Player.Camera1.Shake(0.2f, 0.2f));

		dustCloudVfx.SetActive(true);
		VisualEffect.Start(dustCloudVfx);
		return 0.25f;
	}
	
	/// <summary>
	/// Hides the dust cloud VFX.
	/// </summary>
	private void HideDustCloud()
	{
		VisualEffect.Stop(dustCloudVfx);
	}

	/// <summary>
	/// Applies the damage to the target.
	/// </summary>
	private void ApplyDamage(Combatant attacker, Combatant target)
	{
		if (target.Alive)
		{
			target.Animations.PlayDamage();
			Damage[] damages = attacker.Weapon.GetDamage(attacker, target);
			target.ApplyDamage(attacker, damages, DeathType.Normal);
		}
	}
	
	/// <summary>
	/// Tracks the target.
	/// </summary>
	/// <returns>The target.</returns>
	/// <param name="target">Combatant being tracked.</param>
	/// <param name="duration">Duration to track over.</param>
	private IEnumerator TrackTarget(Combatant target, float duration)
	{
		if (target != null)
		{
			Transform targetTransform = target.transform;
			float endTime = Time.time + duration;
			
			while (Time.time < endTime)
			{
				if (target != null)
				{
					Vector3 facingPoint = targetTransform.position;
					facingPoint.y = this.transform.position.y;
					this.transform.LookAt(facingPoint);
				}
				
				yield return new WaitForEndOfFrame();
			}
		}
	}
}
