using UnityEngine;
using System.Collections;

/// <summary>
/// Quest specific AI behavior.
/// </summary>
public class AI_Maljiin : CombatAI
{
	/// <summary>
	/// The dark energy spell.
	/// </summary>
	public Spell blastSpell;
	
	/// <summary>
	/// The shield spell.
	/// </summary>
	public Spell shieldSpell;
	
	/// <summary>
	/// Casting VFX.
	/// </summary>
	public GameObject castVfx;
	
	/// <summary>
	/// Bellissary prefab.
	/// </summary>
	public GameObject bellissaryBlueprint;
	
	/// <summary>
	/// Teleport points.
	/// </summary>
	public GameObject[] teleportPoints;
	
	/// <summary>
	/// Bellissary points.
	/// </summary>
	public GameObject[] summonPoints;
	
	/// <summary>
	/// Automatically invoked when the AI is loaded.
	/// </summary>
	private void Awake()
	{
		castVfx.SetActive(false);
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
	/// Gets the maximum attack range.
	/// </summary>
	/// <returns>Maximum attack range.</returns>
	protected override float GetMaximumAttackRange(Combatant self)
	{
		return 20.0f;
	}

	/// <summary>
	/// Attack function.
	/// </summary>
	/// <param name="self">Combatant using this AI</param>
	/// <param name="target">Combatant being attacked.</param>
	public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
		// apply shield if one doesn't exist
		if (self.GetHasEffect(EffectType.FrontShield) == false)
		{ yield return StartCoroutine(CastShield(self)); }
		
		// summon bellissary
		if (CanSummonBellissary(self))
		{ yield return StartCoroutine(SummonBellissary(self)); }
		
		// can self heal
		if (CanCastHealSpell(self, 1))
		{ yield return StartCoroutine(CastHealSpell(self, null)); }
		
		// teleport
		yield return StartCoroutine(Teleport(self, target));
		
		// cast dark energy
		yield return StartCoroutine(CastDarkEnergyBlast(self, target));
		
		// companion shouts once, after the other shout has been played
		if (Party.Companion != null)
		{
			if (PlotTable.GetPlotFlag("NPC_MALJIIN", "ZehiraShout") == 2)
			{
				if (PlotTable.GetPlotFlag("NPC_MALJIIN", "DavornShout") == 0)
				{
					PlotTable.SetPlotFlag("NPC_MALJIIN", "DavornShout", 1);
					
					if (Party.Companion.Alive)
					{ Party.Companion.ActionPlayVoice("vsm_davorn_misc1_maljiin"); }
				}
			}
		}
		
		yield return new WaitForSeconds(2.0f);
    }
	
    /// <summary>
    /// Casts the dark energy blast spell.
    /// </summary>
    private IEnumerator CastDarkEnergyBlast(Combatant self, Combatant target)
    {
		yield return StartCoroutine(blastSpell.PlayCastAnimation((Character)self, (Character)target));
		
		// show VFX
		castVfx.SetActive(true);
		
		yield return new WaitForSeconds(1.0f);
		
		// hide VFX
		castVfx.SetActive(false);
		
		// may have died from interrupting the attack
		if (self.Alive)
		{
			// cast spell
			yield return StartCoroutine(blastSpell.Cast(self, target));
		}
    }
	
	/// <summary>
	/// Casts the shield spell.
	/// </summary>
	private IEnumerator CastShield(Combatant self)
	{
		yield return StartCoroutine(shieldSpell.PlayCastAnimation((Character)self, null));

		// may have died from interrupting the attack
		if (self.Alive)
		{ yield return StartCoroutine(shieldSpell.Cast(self, self)); }
	}
	
    /// <summary>
    /// Checks if Bellissary can be summoned.
    /// </summary>
    private bool CanSummonBellissary(Combatant self)
    {
		int maxHealth = self.GetMaxHealthPoints();
		int health = self.GetHealthPoints();
		
		if (health <= (maxHealth * 0.35f))
		{
			if (PlotTable.GetPlotFlag("NPC_MALJIIN", "Sum35") == 0)
			{
				PlotTable.SetPlotFlag("NPC_MALJIIN", "Sum35", 1);
				return true;
			}
		}
		else
		if (health <= (maxHealth * 0.65f))
		{
			if (PlotTable.GetPlotFlag("NPC_MALJIIN", "Sum65") == 0)
			{
				PlotTable.SetPlotFlag("NPC_MALJIIN", "Sum65", 1);
				return true;
			}
		}
		
		return false;
    }
	
	/// <summary>
	/// Spawns bellissary.
	/// </summary>
	private IEnumerator SummonBellissary(Combatant self)
	{
		GameObject wp = Script.FindSafeTeleportWaypoint(summonPoints);
		if (wp != null)
		{
			GameObject go = Instantiate(bellissaryBlueprint, wp.transform.position, wp.transform.rotation) as GameObject;
			if (go != null)
			{
				go.name = bellissaryBlueprint.name;
				
				Enemy enemy = go.GetComponent(typeof(Enemy)) as Enemy;
				if (enemy != null)
				{ enemy.Target = Player.Character; }
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Teleport between points.
	/// </summary>
	private IEnumerator Teleport(Combatant self, Combatant target)
	{
		// disappear
		GameObject poof = VisualEffect.ApplyAtLocation(self.transform.position, VisualEffectType.Teleport, 0.0f);
		float duration = self.Animations.PlayCastSpell();
		yield return new WaitForSeconds(duration);
		
		// stop visual effect
		VisualEffect.Stop(poof);
		Destroy(poof, 1.5f);
		
		// may have died from interrupting the attack
		if (self.Alive)
		{
			// find a waypoint to teleport to
			GameObject wp = Script.FindSafeTeleportWaypoint(teleportPoints);
			if (wp  != null)
			{
				// teleport to that position
				poof = VisualEffect.ApplyAtLocation(wp.transform.position, VisualEffectType.Teleport, 0.0f);
				yield return new WaitForSeconds(0.5f);
				self.transform.position = new Vector3(wp.transform.position.x, wp.transform.position.y, wp.transform.position.z);

				// face player
				if (target != null)
				{ self.transform.LookAt(target.transform.position); }

				yield return new WaitForSeconds(0.5f);
				
				// stop visual effect
				VisualEffect.Stop(poof);
				Destroy(poof, 1.0f);
			}
		}
	}
}
