/*
 * Gives a quest combatant a one-time splash move: when a plot flag is unset and it is active below
 * half health, the attack sets the flag and, over water, knocks the party down, strips the
 * player's weapon coatings and heals itself.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Quest specific AI behavior.
/// </summary>
public class AI_Cleaver : CombatAI
{
	protected override float GetMaximumAttackRange(Combatant self)
	{
		return 4.0f;
	}
	
	public override bool CheckInvoke(Combatant self, Combatant target)
	{
		// AttackTarget sets this flag before the water check, so an attempt on dry land still uses
		// up the move.
		if (PlotTable.GetPlotFlag("SQ003_CLEAVER", "Splashed") == 0)
		{
			// Integer division: with 75 maximum health, the threshold is 37.
			if (self.GetHealthPoints() < (self.GetMaxHealthPoints() / 2))
			{
				if (self.Active)
				{
					return true;
				}
			}
		}
		return false;
	}

	public override IEnumerator AttackTarget(Combatant self, Combatant target)
	{
		PlotTable.SetPlotFlag("SQ003_CLEAVER", "Splashed", 1);
		
		if (IsInWater())
		{ yield return StartCoroutine(SplashAttack(self, target)); }
	}

	private IEnumerator SplashAttack(Combatant self, Combatant target)
	{
		self.ActionPlayAnimation("c-atk2");
		yield return new WaitForSeconds(0.15f);
		
		StartCoroutine(Player.Camera1.Shake(1.0f, 0.1f));
		VisualEffect.ApplyAtLocation(self.transform.position, VisualEffectType.Splash, 1.0f);
			
		yield return new WaitForSeconds(0.25f);
		
		Player.Character.Knockdown(self, 3);
		if (Party.Companion != null)
		{ Party.Companion.Knockdown(self, 3); }
		
		if (Party.Pet != null)
		{ Party.Pet.Knockdown(self, 3); }

		yield return new WaitForSeconds(0.25f);
		
		if (Player.Character.GetHasEffect(EffectType.WeaponCoating))
		{ Player.Character.RemoveEffect(EffectType.WeaponCoating); }
		
		if (Player.Character.GetHasEffect(EffectType.WeaponCoatingPoison))
		{ Player.Character.RemoveEffect(EffectType.WeaponCoatingPoison); }
			
		yield return new WaitForSeconds(0.25f);
				
		// With 75 maximum health, this heals 18.
		self.ApplyHealth(self.GetMaxHealthPoints() / 4);
	}
	
	private bool IsInWater()
	{
		// Casts from one unit above the pivot along local down for 5 units.
		Vector3 start = new Vector3(this.transform.position.x, this.transform.position.y + 1, this.transform.position.z);
		Vector3 direction = this.transform.TransformDirection(Vector3.down);
		RaycastHit hitInfo;
		
		if (Physics.Raycast(start, direction, out hitInfo, 5.0f, Constants.LAYER_MASK_WATER))
		{ return true; }
		
		return false;
	}
}
