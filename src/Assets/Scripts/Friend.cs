/*
 * A player-side ally combatant that fights alongside the player. After Start it runs two
 * coroutines: a once-per-second loop that ticks effects and copies the player's combat flag, and a
 * targeting loop. While in combat, the targeting loop acquires a target within perception range
 * and waits on a combat loop that chases, faces and attacks it until it is lost or out of sight.
 * Each attack runs in order: animate, wait for the contact time, fire, wait out the animation,
 * reload if needed, then pause. Its state is saved and restored as Level object data keyed by
 * guid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Friend : Combatant
{
	public InventoryItemWeapon weaponBlueprint;
	public InventoryItemShield shieldBlueprint;
	public float attackDelayTime=1.0f;
		
	public int armourRating=0;
	public int damageRating=0;
	public int parryRating=0;
	
	/// <summary>
	/// Faction is fixed to Player, so any assigned value is discarded.
	/// </summary>
	public override FactionType Faction {
		get { return FactionType.Player; }
		set {}
	}

	public override void Awake ()
	{
		base.Awake();
		this.myCharacterController=(CharacterController)GetComponent(typeof(CharacterController));
		if (weaponBlueprint !=null) {
			this.Weapon=(InventoryItemWeapon)weaponBlueprint.GetComponent(typeof(InventoryItemWeapon));
		}
		if (shieldBlueprint !=null) {
			this.Shield=(InventoryItemShield)shieldBlueprint.GetComponent(typeof(InventoryItemShield));
		}
		OnLoadData();
	}
	
	public override void Start ()
	{
		base.Start();
		StartCoroutine(OneSecondLoop());
		StartCoroutine(TargetingLoop());
	}
	
	private IEnumerator OneSecondLoop() {
		while (true) {
			if (!Game.Paused && !Cutscene.Playing && !ConversationEngine.Playing) {
				
				if (effectList!=null) {
					effectList.Tick();
				}
				// Combat mirrors the player's state, so the friend enters and leaves combat with
				// the player, with up to a second of lag.
				this.Combat=Player.Character.Combat;
		
			}
			yield return new WaitForSeconds(1);
		}
	}
	
	private IEnumerator TargetingLoop() {
		while (true) {
			if (Alive && this.Combat) {
				if (this.Target==null) {
					this.Target=AquireTarget(Rules.GetPerceptionRange(perceptionType));
				}
				if (this.Target!=null) {
					// The targeting loop is suspended until combat ends, then ActionStop is called
					// before polling resumes.
					yield return StartCoroutine(CombatLoop());
					ActionStop();
				}
			}
			yield return new WaitForSeconds(1);
		}
	}
	
	private IEnumerator CombatLoop() {
		while (Alive) {
			if (IsCombatActionPossible() == true) {
				if (!IsTargetValid(this.Target)) {
					this.Target=AquireTarget(Rules.GetPerceptionRange(perceptionType));
				}
				if (!this.Target) {
					// No valid target could be found, so leave the loop and let TargetingLoop poll
					// again.
					break;
				}
				if (IsObjectVisible(TargetTransform)) {
					if (IsTargetInRange(this.Target)) {
						RotateTowards(TargetTransform.position);
						
						if (IsAttackPossible()) {
							yield return StartCoroutine(AttackTarget());
						}
					} else {
						// If the target is out of range, the friend approaches it, stopping at the
						// weapon's combat distance for that target.
						MoveTowards(TargetTransform.position,true,this.Weapon.GetCombatDistance(this.Target));
					}
				} else {
					// Losing sight ends combat but keeps Target set, so TargetingLoop re-enters
					// combat on the next poll.
					break;
				}
			}
			yield return null;
		}
	}
	
	private IEnumerator AttackTarget() {

		// The body runs at most once because of the final break; the loop lets any early break
		// fall through to the pause.
		while (IsTargetValid(this.Target)) {		
			yield return StartCoroutine(TurnTowards(TargetTransform.transform.position,Constants.ROTATION_SPEED_NORMAL));
			if (!Alive || !Active) {
				break;
			}
			AttackInfoType attackInfo=this.Weapon.Attack(this,null,this.Target);
			float animTime=this.Weapon.Animate(this,this.Target,attackInfo);
			float impactTime=this.Weapon.GetAnimationContactTime(attackInfo);
			if (weaponModel!=null) {
				weaponModel.Animate(this,this.Target,impactTime);
			}
			// For example, with animTime 1.2 and impactTime 0.4, Fire happens 0.4s in and tracking
			// continues for the remaining 0.8s.
			yield return StartCoroutine(TrackTarget(TargetTransform,impactTime));
			if (!Alive || !Active) {
				break;
			}
			attackInfo.result=this.Weapon.Fire(this,attackInfo,this.Target);
			if (weaponModel!=null) {
				weaponModel.Fire(this,this.Target);
			}
			OnAttackImpactPoint();
			float animDur=animTime-impactTime;
			yield return StartCoroutine(TrackTarget(TargetTransform,animDur));
			if (!Alive || !Active) {
				break;
			}
			if (this.Weapon.GetIsReloadRequired()) {
				yield return StartCoroutine(this.Weapon.Reload(this,weaponModel));
			}
			break;
		} 
		// The pause is started without being awaited, so AttackTarget returns at once.
		StartCoroutine(PauseBetweenAttacks(attackDelayTime));
	}
	
	public override int GetDamageRating ()
	{
		// The base rating plus the adjustment stored at the RatingType.Damage index.
		return damageRating+ratingAdjustments[(int)RatingType.Damage];
	}
	
	public override int GetArmourRating ()
	{
		return armourRating+ratingAdjustments[(int)RatingType.Armour];
	}
	
	public override int GetAttackLayer ()
	{
		return Constants.LAYER_MASK_ENEMY;
	}
	
	public override void OnSaveData ()
	{
		ByteStream stream=new ByteStream();
		// The write order must match the read order in OnLoadData exactly.
		stream.WriteInt((int)SceneState);
		stream.WriteByteArray(effectList.ToArray());
		stream.WriteInt(currentHealthPoints);
		stream.WriteBool(isActive);
		stream.WriteBool(canStealItem);
		stream.WriteBool(canStealMoney);
		stream.WriteInt(lastStealRank);
		Level.SetObjectData(guid,stream.ToArray());
	}
	
	public override void OnLoadData ()
	{
		int size;
		byte[] data;
		// With no saved data, the fields keep their inspector values.
		if (Level.GetObjectData(gameObject,guid,out size,out data)) {
			ByteStream stream=new ByteStream(data);
			SceneState=(SceneStateType)stream.ReadInt();
			if (effectList!=null) {
				effectList.FromArray(stream.ReadByteArray());
			}
			currentHealthPoints=stream.ReadInt();
			isActive=stream.ReadBool();
			canStealItem=stream.ReadBool();
			canStealMoney=stream.ReadBool();
			lastStealRank=stream.ReadInt();
		}
		if (SceneState==SceneStateType.Destroyed) {
			Destroy(gameObject);
		}
	}
	
	public override void ApplyDeath (Combatant attacker, DeathType deathType)
	{
		// Death does not remove the friend: health is reset to 1 and the target is dropped.
		currentHealthPoints=1;
		this.Target=null;
	}
}
