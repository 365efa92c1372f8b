using UnityEngine;
using System.Collections;

/// <summary>
/// Quest specific AI behavior.
/// </summary>
public class AI_Lich : CombatAI
{
	/// <summary>
	/// Name of the lich's minions.
	/// </summary>
	private const string minionName = "j.minion";

	/// <summary>
	/// Reference to the ice bolt spell asset.
	/// </summary>
	public SpellIceBolt mySpell;

    /// <summary>
    /// Reference to the risen minion prefab used to spawn minions.
    /// </summary>
    public GameObject risenBlueprint;

	/// <summary>
	/// List of waypoint used to calculate the return point after teleporting out of combat.
	/// </summary>
	public GameObject[] waypoints;

	public AudioClip teleportSound;
	public AudioClip summonSpellSound;
	public AudioClip iceSpellSound;

	/// <summary>
	/// Actor's height.
	/// </summary>
	private float myHeight;
	
	/// <summary>
	/// Counter to track when a minion is summoned or spell should be cast.
	/// </summary>
	private int attackCounter;

	/// <summary>
	/// Whether or not the boss health bar has been set.
	/// </summary>
	private bool barsAdjusted;
	
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Awake()
	{
		CharacterController controller = base.GetComponent(typeof(CharacterController)) as CharacterController;

		myHeight = 3.0f * controller.height;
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
		bool actionTaken = false;
		
		attackCounter++;
		
		if (!barsAdjusted)
		{
			barsAdjusted = true;
			
			Enemy enemy = self.GetComponent(typeof(Enemy)) as Enemy;
			if (enemy != null)
			{
				enemy.Billboard.Initialize();
				enemy.HealthBar.Initialize(self);
			}
		}
		
		// teleports every 2nd attack
		if (attackCounter == 2)
		{
			actionTaken = true;
			
			yield return StartCoroutine(Teleport(self, target));
		}
		
		// can self heal
		if (!actionTaken && CanCastHealSpell(self, 1))
		{
			actionTaken = true;
			
			yield return StartCoroutine(CastHealSpell(self, null));
		}
		
		// can summon minions every 4th attack and if there are fewer than two minions
		if (!actionTaken && attackCounter >= 4)
		{
			attackCounter = 0;

			// summon minions
			if (CanSummonRisen() == true)
			{
				actionTaken = true;
				yield return StartCoroutine(SummonRisen(self));
			}
		}
		
		if (!actionTaken)
		{
			yield return StartCoroutine(CastIceBeam(self, target));
		}
	}
	
	/// <summary>
	/// Checks if minions can be summoned.
	/// </summary>
	/// <returns>True if minions can be summoned.</returns>
	private bool CanSummonRisen()
	{
		int existingMinionCount = 0;
		
		Object[] enemies = FindObjectsOfType(typeof(Enemy));
		if (enemies != null)
		{
			for (int i = 0; i < enemies.Length; i++)
			{
				if (enemies[i].name == minionName)
				{ existingMinionCount++; }
				
				if (existingMinionCount >= 2)
				{ break; }
			}
		}
		
		return (existingMinionCount < 2);
	}
	
	/// <summary>
	/// Casts the ice spell.
	/// </summary>
	private IEnumerator CastIceBeam(Combatant self, Combatant target)
	{
		// speak
		self.ActionPlaySound(iceSpellSound);
		
		float castingTime = self.Animations.PlayOnce("c_castatk1");
		float currTime = 0.0f;
		while (currTime < castingTime)
		{
			currTime += Time.deltaTime;
			self.RotateTowards(target.transform.position);			
			yield return new WaitForEndOfFrame();
		}
		
		if (mySpell != null)
		{ yield return StartCoroutine(mySpell.Cast(self, target)); }
	}

	/// <summary>
	/// Summons the risen.
	/// </summary>
	private IEnumerator SummonRisen(Combatant self)
	{
		// speak
		self.ActionPlaySound(summonSpellSound);

		// play animation
		float castingTime = self.Animations.PlayOnce("c_castatk2");
		
		// wait for animation to get to point where minion should be spawned
		yield return new WaitForSeconds(castingTime);
		
		// spawn risen
		GameObject go = SpawnRisen();
		if (go)
		{
			Show(go, false);
			go.SendMessage("EventSpawn");
		}
	}
	
	/// <summary>
	/// Spawns the risen.
	/// </summary>
	private GameObject SpawnRisen()
	{
		GameObject summonedActor = null;
		
		// go to the waypoint
		GameObject wp = Script.FindSafeTeleportWaypoint(waypoints);
		if (wp != null)
		{
			summonedActor = Instantiate(risenBlueprint, wp.transform.position, wp.transform.rotation) as GameObject;
			if (summonedActor != null)
			{
				summonedActor.name = minionName;
				
				// summoned minions of hostile liches will be hostile
				if (PlotTable.GetPlotFlag("NPC_LICH", "Hostile") != 0)
				{
					Enemy enemy = summonedActor.GetComponent(typeof(Enemy)) as Enemy;
					if (enemy)
					{ enemy.Hostile = true; }
				}
			}
		}
		
		return summonedActor;
	}
	
	/// <summary>
	/// Show the specified actor.
	/// </summary>
	/// <remarks>
	/// Used as a way to make an actor invisible on spawn.
	/// </remarks>
	private void Show(GameObject go, bool isVisible)
	{
		Renderer[] renderers = go.GetComponentsInChildren< Renderer >();
		foreach (Renderer renderer in renderers)
		{ renderer.enabled = isVisible; }
	}
	
	/// <summary>
	/// Casts the teleport spell.
	/// </summary>
	private IEnumerator Teleport(Combatant self, Combatant target)
	{
		// disappear
		GameObject bampf = VisualEffect.ApplyAtLocation(self.transform.position, VisualEffectType.Teleport, 0.0f);
		self.ActionPlaySound(teleportSound);
		self.Invulnerable = true;
		float duration = self.Animations.Play("c_hub1_c-hide", WrapMode.Once, 0.0f, 1.0f);
		yield return new WaitForSeconds(duration);

		// move below ground
		self.transform.position = new Vector3(self.transform.position.x, self.transform.position.y - myHeight, self.transform.position.z);
		
		// stop visual effect
		VisualEffect.Stop(bampf);
		Destroy(bampf, 1.0f);
				
		// wait before reappearing
		yield return new WaitForSeconds(1.5f);
		
		// find a waypoint to teleport to
		GameObject wp = Script.FindSafeTeleportWaypoint(waypoints);
		if (wp  != null)
		{
			// teleport to that position
			bampf = VisualEffect.ApplyAtLocation(wp.transform.position, VisualEffectType.Teleport, 0.0f);
			self.ActionPlaySound(teleportSound);
			yield return new WaitForSeconds(0.5f);
			self.transform.position = new Vector3(wp.transform.position.x, wp.transform.position.y, wp.transform.position.z);
			duration = self.Animations.Play("c_hide_c-hub1", WrapMode.Once, 0.0f, 1.0f);

			// face player
			if (target != null)
			{ self.transform.LookAt(target.transform.position); }

			yield return new WaitForSeconds(duration);
			
			// stop visual effect
			VisualEffect.Stop(bampf);
			Destroy(bampf, 1.0f);
		}
		else
		{
			// revert to original position
			self.transform.position = new Vector3(self.transform.position.x, self.transform.position.y + myHeight, self.transform.position.z);
		}

		self.Invulnerable = false;
	}
}
