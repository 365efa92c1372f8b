/*
 * Base class for drinkable potions. Use hands the potion to the player's drink action, and the
 * ActionDrink coroutine plays the drinking sequence and then calls Drink, which subclasses
 * override to apply their effect. Human drinkers get a tinted bottle in the hand from Grasp, the
 * drink animation and timed sounds. Other drinkers skip straight to the impact sound.
 */
using System.Collections;
using UnityEngine;

public abstract class InventoryItemPotion : InventoryItem
{
	/// <summary>
	/// The drink sound plays 0.3 s into the animation, and the bottle is destroyed 0.9 s after
	/// that, 1.2 s in all.
	/// </summary>
	const float mouthContactTime = 0.3f;
	const float bottleDestroyTime = 0.9f;

	public AudioClip drinkSound;
	public AudioClip impactSound;
	public GameObject model;

	public Color color;

	protected InventoryItemPotion()
	{
	}

	public override string Type 
	{
		get { return "Potion"; }
	}

	public override ItemClassificationType Classification
	{
		get { return ItemClassificationType.Potion; }
	}

	public override int Use()
	{
		Player.Character.ActionDrink(this);

		return 0;
	}

	public virtual IEnumerator ActionDrink(Character drinker)
	{
		if (drinker.race == RacialType.Human)
		{
			GameObject bottle = Grasp(drinker);

			drinker.Animations.PlayDrink();
			yield return new WaitForSeconds(mouthContactTime);
			Player.HUD.PlaySound(drinkSound);

			yield return new WaitForSeconds(bottleDestroyTime);
			Object.Destroy(bottle);
		}

		Player.HUD.PlaySound(impactSound);

		// The effect is skipped if the drinker is no longer alive, for example after dying during
		// the waits.
		if (drinker.Alive)
		{
			Drink(drinker);
		}
	}

	protected virtual void Drink(Character drinker)
	{
	}

	private GameObject Grasp(Character drinker)
	{
		// Returns null when there is no model, no hand node, or the instantiated object is not a
		// GameObject.
		GameObject newBottle = null;

		if (model != null)
		{
			Transform node = drinker.GetModelNode(ModelNodeType.Hand);
			if (node != null)
			{
				newBottle = Object.Instantiate(model, node.position, node.rotation) as GameObject;
				if (newBottle != null)
				{
					newBottle.renderer.material.color = color;
					newBottle.layer = drinker.gameObject.layer;
					// Parenting the bottle to the hand makes it follow the animation. The local
					// offset and rotation are set after parenting, so they are relative to the
					// hand.
					newBottle.transform.parent = node;
					newBottle.transform.localPosition = new Vector3(0, 0, -0.16f);
					newBottle.transform.localRotation = Quaternion.Euler(90, 0, 0);
				}
			}
		}

		return newBottle;
	}
}
