using UnityEngine;
using System.Collections;

/// <summary>
/// Quest specific AI behavior.
/// </summary>
public class AI_Malaeficus : CombatAI
{
	public SpellIceBolt mySpell;

	public void Start()
	{
		ShaderManager shaderManager = this.gameObject.GetComponent< ShaderManager >();
		shaderManager.Ghost = true;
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
		if (mySpell != null)
		{ return mySpell.GetSpellRange(); }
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
		yield return StartCoroutine(CastIceBeam(self, target));
	}

	/// <summary>
	/// Casts the ice bolt spell.
	/// </summary>
	private IEnumerator CastIceBeam(Combatant self, Combatant target)
	{
		yield return StartCoroutine(mySpell.PlayCastAnimation((Character)self, (Character)target));
		
		// may have died from interrupting the attack
		if (self.Alive)
		{ yield return StartCoroutine(mySpell.Cast(self, target)); }
	}
}
