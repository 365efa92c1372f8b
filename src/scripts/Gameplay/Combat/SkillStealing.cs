/*
 * Pickpocket skill: Use picks a nearby living commoner or enemy, turns the owner toward it, and
 * plays the steal animation. It then rolls Rules.RollStealingCheck and moves pocket money and/or
 * the pocket item to the player according to the owner's Stealing rank. A target circle effect,
 * created once in Start, is moved onto the victim while a steal runs outside combat. Each path
 * ends in a HUD popup that reports success, failure or an empty pocket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillStealing : SkillActive
{	
	//
	// Constants
	//

	private const float maximumStealDistance = 2f;


	//
	// Members
	//

	public AudioClip coinsSound;

	/// <summary>
	/// Target circle, parented to this object while hidden and to the victim while shown.
	/// </summary>
	private GameObject myTargetCircleVfx;


	//
	// Methods
	//

	void Start()
	{
		GameObject prefab = Game.Instance.GetResource(GameResourceType.CharacterTargetCircle);
		// Created once and reused for every steal; it starts hidden.
		myTargetCircleVfx = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
		myTargetCircleVfx.SetActive(false);
		if (Settings.AnimationDetail == SettingsType.None)
		{
			myTargetCircleVfx.animation.enabled = false;
		}
		myTargetCircleVfx.transform.parent = this.transform;
		myTargetCircleVfx.layer = Constants.LAYER_IGNORERAYS;
	}

	public override float GetCooldownTime()
	{
		return 6f;
	}

	public override SkillType GetSkillType()
	{
		return SkillType.Stealing;
	}

	public override string GetSkillName()
	{
		return "Steal";
	}

	public override IEnumerator Use(Combatant owner)
	{
		// attempt to steal from an enemy or commoner in range
		Character victim = GetTarget(owner);

		if (victim != null) 
		{
			// Set the Target

			if (owner.Combat)
			{
				// In combat the victim becomes the player character's target instead of being
				// marked by the circle.
				if (Player.Character.Target != victim)
				{
					Combatant target = victim as Combatant;
					if (target != null)
					{
						Player.Character.Target = target;
					}
				}
			}
			else 
			{
				DrawTargetCircle(victim, true);
			}

			yield return StartCoroutine(owner.TurnTowards(victim.transform.position, Constants.ROTATION_SPEED_SLOW));

			// play animation
			float delay = owner.Animations.PlaySteal();
			yield return new WaitForSeconds(delay);

			DrawTargetCircle(victim, false);
		}
		else 
		{
			// play animation
			float delay = owner.Animations.PlayConversationAnimation(ConversationAnimationType.Confused);
			// Without a victim only the confused animation is waited for, and the steal then
			// reports that no targets are in range.
			yield return new WaitForSeconds(delay);
		}

		// aquire steal stats
		int rank = owner.GetSkillRank(SkillType.Stealing);
		bool success = false;
		InventoryItem item = null;
		int coins = 0;

		// determine victim has a target and if we succeed
		if (victim != null)
		{
			// Nothing is taken on a failed roll, and a failure while in stealth mode drops the
			// owner to attack mode.
			success = Rules.RollStealingCheck(owner, victim);
			if (success)
			{
				// handle tier one steal
				if (rank == 1)
				{
					// steal coins
					coins = victim.PocketMoney;
					victim.PocketMoney = 0;
				}
				
				// handle tier two steal
				if (rank == 2)
				{
					// Random.Range yields 0 to 99, so <= 50 takes coins on 51 of 100 outcomes;
					// otherwise it takes the item, falling back to coins when there is none.
					if (UnityEngine.Random.Range(0, 100) <= 50)
					{
						// steal coins
						coins = victim.PocketMoney;
						victim.PocketMoney = 0;
					}
					else
					{
						// steal item
						item = victim.PocketItem;
						victim.PocketItem = null;

						// fallback
						if (item == null)
						{
							// steal coins
							coins = victim.PocketMoney;
							victim.PocketMoney = 0;
						}
					}
				}

				// handle tier three steal
				if (rank == 3)
				{
					// steal coins and item
					coins = victim.PocketMoney;
					// Rank 3 takes the money and the item together; a rank outside 1 to 3 takes
					// nothing even on success.
					item = victim.PocketItem;

					victim.PocketMoney = 0;
					victim.PocketItem = null;
				}
			}
			else if (owner.CombatMode == CombatModeType.Stealth)
			{
				owner.CombatMode = CombatModeType.Attack;
			}
		}

		bool done = false;

		// check for valid target
		if (victim == null)
		{
			Player.HUD.DisplayMessage("Stealing Failed: No Targets In Range", HudMessageType.Popup);
			done = true;
		}

		// check for no valid items on victim (can't fail due to the player)
		if (!done && !success && victim.PocketItem == null && victim.PocketMoney == 0)
		{
			// This is checked before the failure message, so an empty pocket is reported as such
			// even when the roll also failed.
			Player.HUD.DisplayMessage("Stealing: " + victim.DisplayName + " Has No Items", HudMessageType.Popup);
			done = true;
		}

		// check for failure 
		if (!done && !success)
		{
			// player failed to succeed due to diceroll
			if (rank < Rules.GetMaximumSkillRank())
			{
				// Below the maximum rank the message names the next tier, e.g. rank 1 asks for
				// Tier 2.
				Player.HUD.DisplayMessage("Stealing Failed: Tier " + (rank + 1) + " Stealing Skill Required", HudMessageType.Popup);
			}
			else
			{
				Player.HUD.DisplayMessage("Stealing Failed: Impossible", HudMessageType.Popup);
			}
			
			done = true;
		}

		// check for success with grand fortune
		if (!done)
		{
			// Success is split by what was taken: item only, coins only, both, or nothing when the
			// pocket was empty; only the first three count in Stats.
			if (item != null && coins <= 0)
			{
				// received item
				Stats.PegPickPocketSuccess();
				Player.Inventory.AddInventoryItem(item);
				Player.HUD.DisplayStatusMessage("Received: " + item.DisplayName);
				Player.HUD.DisplayMessage("Stealing Successful From: " + victim.DisplayName, item.pickupSound, HudMessageType.Popup);
			}
			else if (item == null && coins > 0)
			{
				// received coins
				Stats.PegPickPocketSuccess();
				Player.Character.ApplyCoins(coins);
				Player.HUD.DisplayStatusMessage("Received: " + Money.ToString(coins));
				Player.HUD.DisplayMessage("Stealing Successful From: " + victim.DisplayName, coinsSound, HudMessageType.Popup);
			}
			else if (item != null && coins > 0)
			{
				// received bags of loot
				Stats.PegPickPocketSuccess();
				Player.Character.ApplyCoins(coins);
				Player.Inventory.AddInventoryItem(item);
				Player.HUD.DisplayStatusMessage("Received: " + item.DisplayName);
				Player.HUD.DisplayStatusMessage("Received: " + Money.ToString(coins));
				Player.HUD.DisplayMessage("Stealing Successful From: " + victim.DisplayName, item.pickupSound, HudMessageType.Popup);
			}
			else if (item == null && coins <= 0)
			{
				// No Loot here, Lionheart!
				Player.HUD.DisplayMessage("Stealing Failed: " + victim.DisplayName + " Has No Items", HudMessageType.Popup);
			}
		}
	}

	private Character GetTarget(Combatant owner)
	{
		// use current target first
		if (owner.Combat)
		{
			if (owner.Target != null)
			{
				// The current target is kept only in combat and only within maximumStealDistance
				// (2 units); otherwise the nearest valid character inside that radius is searched
				// for.
				if (Geometry.IsWithinDistance(owner.transform.position, owner.Target.transform.position, maximumStealDistance))
				{
					return owner.Target;
				}
			}
		}

		// cross check surroundings for acceptable target with loose cone constraints
		Character target = null;
		float distance = float.MaxValue;

		int mask = Constants.LAYER_MASK_COMMONER | Constants.LAYER_MASK_ENEMY;
		Collider[] colliders = Physics.OverlapSphere(this.transform.position, maximumStealDistance, mask);

		for(int i = 0; i < colliders.Length; i++)
		{
			// Squared distances are compared only with each other, so no square root is needed;
			// the closest collider that is in sight and has a living Character wins.
			float d = Vector3.SqrMagnitude(transform.position - colliders[i].transform.position);
			if (d < distance)
			{
				// get character
				Transform t = colliders[i].transform;
				if (Geometry.IsWithinSight(t.position, owner.transform.position))
				{
					Character c = (Character) t.GetComponent(typeof(Character));
					if (c != null && c.Alive)
					{
						target = c;
						distance = d;
					}
				}
			}
		}

		return target;
	}

	private void DrawTargetCircle(Character victim, bool isDrawn)
	{
		if  (myTargetCircleVfx != null)
		{
			if (isDrawn)
			{
				// Parenting to the victim makes the circle follow it until it is hidden again.
				myTargetCircleVfx.transform.parent = victim.transform;
				myTargetCircleVfx.transform.position = victim.transform.position;
				myTargetCircleVfx.SetActive(true);
			}
			else
			{
				myTargetCircleVfx.SetActive(false);
				myTargetCircleVfx.transform.parent = this.transform;
				myTargetCircleVfx.transform.position = this.transform.position;
			}
		}
	}
}
