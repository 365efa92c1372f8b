using UnityEngine;
using System.Collections;

/// <summary>
/// Quest specific AI behavior.
/// </summary>
public class AI_Head : CombatAI
{
	/// <summary>
	/// Reference to the eye beam spell asset.
	/// </summary>
	public SpellEyebeam myEyeSpell;
	
	/// <summary>
	/// Reference to the howl spell asset.
	/// </summary>
	public SpellHowl myHowlSpell;

	/// <summary>
	/// Casting VFX.
	/// </summary>
	public GameObject castVfx;

	/// <summary>
	/// Counter to track when an eye ray attack is casted or howl.
	/// </summary>
	private int attackCounter;
	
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
		if (myEyeSpell != null)
		{ return myEyeSpell.GetSpellRange(); }
		else
		{ return 20.0f; }
	}

    /// <summary>
    /// Attack function.
    /// </summary>
    /// <param name="self">Combatant using this AI</param>
    /// <param name="target">Combatant being attacked.</param>
    public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
		int attackState = PlotTable.GetPlotFlag("MQ205_HEAD", "AttackState");
		bool actionTaken = false;

		// sleeping (does nothing)
		if (attackState == 0)
		{
			attackState = 1;
			actionTaken = true;
			yield return new WaitForSeconds(5.0f);
		}
		
		// waking cast howl
		if (attackState == 1 && !actionTaken)
		{
			attackState = 2;
			actionTaken = true;
			yield return StartCoroutine(CastHowl(self, target));
		}
		
		// healing (must heal to 50% HP)
		if (attackState == 2 && !actionTaken && self.GetHealthPoints() < (self.GetMaxHealthPoints() / 2))
		{
			attackState = 3;
			actionTaken = true;
			int healAmount = (self.GetMaxHealthPoints() / 2) - self.GetHealthPoints();
			if (healAmount > 0)
			{ self.ApplyHealth(healAmount); }
			
			Script.CutscenePlay("Cutscene - Body Rises");
		}
		
		// cast regular spell
		if (!actionTaken)
		{
			if (attackCounter >= 2)
			{
				attackCounter = 0;
				yield return StartCoroutine(CastHowl(self, target));
			}
			else
			{
				attackCounter++;
				yield return StartCoroutine(CastEyebeam(self, target));
			}
		}

		PlotTable.SetPlotFlag("MQ205_HEAD", "AttackState", attackState);
    }

    /// <summary>
    /// Casts the eye beam spell.
    /// </summary>
    private IEnumerator CastEyebeam(Combatant self, Combatant target)
    {
		// show VFX
		if (castVfx != null)
		{ castVfx.SetActive(true); }
		
		yield return new WaitForSeconds(1.0f);
		
		// cast spell
		if (myEyeSpell != null)
		{ yield return StartCoroutine(myEyeSpell.Cast(self, target)); }
		
		// hide VFX
		if (castVfx != null)
		{ castVfx.SetActive(false); }
    }
	
    /// <summary>
    /// Casts the howl spell.
    /// </summary>
    private IEnumerator CastHowl(Combatant self, Combatant target)
    {
		// cast spell
		if (myHowlSpell != null)
		{ yield return StartCoroutine(myHowlSpell.Cast(self, target)); }
    }
}
