/*
 * Lets the Maljiin take damage only from an attacker behind it. The first ApplyImmune call sets
 * the ZehiraShout flag to 1 and, if Zehira is alive, plays her warning; the flag becomes 2 when
 * the warning ends. After taking damage, the Maljiin may switch its target to the attacker.
 */
using System.Collections;
using UnityEngine;

public class Maljiin : Enemy
{    
	public override bool IsDamagePossible(Combatant attacker)
	{
		if (attacker != null)
			return attacker.IsBehind(this);
		else
			return false;
	}
	
	public override void ApplyImmune(Combatant attacker)
	{
		base.ApplyImmune(attacker);
		
		if (PlotTable.GetPlotFlag("NPC_MALJIIN", "ZehiraShout") == 0)
		{
			PlotTable.SetPlotFlag("NPC_MALJIIN", "ZehiraShout", 1);
			Character zehira = Script.GetCharacter("Zehira");
			if (zehira != null && zehira.Alive)
			{
				StartCoroutine(ZehiraShoutsWarning(zehira));
			}
		}
	}
	
	public override void ApplyDamage(Combatant attacker, Damage[] damage, DeathType deathType)
	{
		base.ApplyDamage(attacker, damage, deathType);
		
		// Integer Random.Range excludes its upper bound, so it gives 0 to 2 and this is a
		// one-in-three chance.
		if (attacker != null && Random.Range (0,3) == 1)
		{
			Target = attacker;
		}
	}
	
	private IEnumerator ZehiraShoutsWarning(Character zehira)
	{
		AudioClip clip = Resources.Load("VO/vsf_zehira_misc1_maljiin") as AudioClip;
		if (clip != null)
		{
			float delay = zehira.ActionPlaySound(clip);
			yield return new WaitForSeconds(delay);
			
			Resources.UnloadAsset(clip);
		}
		
		yield return new WaitForSeconds(1.0f);
		
		PlotTable.SetPlotFlag("NPC_MALJIIN", "ZehiraShout", 2);
	}
}
