/*
 * Defines an equippable weapon and its side of an attack. Attack fills an attack record: it
 * ray-tests what is actually struck, may retarget, and rolls the result. Fire takes that record
 * and re-checks contact results with a forward ray, dispatches to Hit, Block, Dodge, Miss or
 * Immune, and then lets the attack resolve its own effects. Equip and Unequip keep the player's
 * single weapon slot filled, falling back to the default weapon. The damage array is shared state
 * owned by the weapon: GetDamage rewrites it, and Hit and Block replace it with rolled damage.
 */
using UnityEngine;
using System.Collections;

public class InventoryItemWeapon : InventoryItem
{
        public WeaponModel		Model;
        public WeaponType		weaponType;
        public MaterialType		material;
        public DamageType		damageType;
        public DeathType		deathType;
        /// <summary>
        /// Core damage scale: Description shows it as the range damageDice to twice damageDice, and
        /// GetDamage uses twice its value as the maximum roll.
        /// </summary>
        public int				damageDice = 1;
        public bool				twoHanded;
        public float			weaponSpeed = 1f;
        /// <summary>
        /// Length of the forward rays in HitTest and HitVerify, and added to the target's combat
        /// distance in GetCombatDistance.
        /// </summary>
        public float			weaponRange = 1.75f;
        public AnimationSet		Animations;
        public SoundSetWeapon	soundSet;
        /// <summary>
        /// Reused buffer. Slot zero holds core damage and later slots take damage properties and
        /// the coating. Its size caps how many extra damage sources fit. GetDamage returns this
        /// same array each call.
        /// </summary>
        protected Damage[]      damage = new Damage[1 + Constants.MAX_WEAPON_PROPS];

        #region Properties

        public override ItemClassificationType Classification
        {
            get { return ItemClassificationType.Weapon; }
        }

        public override string Type
        {
            get { 
                // Maps each weapon type to its display label; types not listed fall back to the
                // base item's type.
                switch (weaponType) {
                    case WeaponType.BattleAxe: return("Axe (2H)");
                    case WeaponType.Club: return("Blunt Weapon");
                    case WeaponType.Flintlock: return("Ranged Weapon");
                    case WeaponType.CrossBow: return("Ranged Weapon (2H)");
                    case WeaponType.Dagger: return("Short Blade");
                    case WeaponType.HandAxe: return("Axe");
                    case WeaponType.LongBow: return("Ranged Weapon (2H)");
                    case WeaponType.LongSword: return("Long Blade");
                    case WeaponType.Mace: return("Blunt Weapon");
                    case WeaponType.Scimitar: return("Long Blade");
                    case WeaponType.ShortSword: return("Short Blade");
                    case WeaponType.TwoHandedSword: return("Long Blade (2H)");
                    case WeaponType.Wand: return("Wand");
                }

                return (base.Type); 
            }
        }

        public override string Description
        {
            // Prefixes a damage range line, e.g. damageDice 3 gives "3 - 6 Damage", then a newline
            // and the base description.
            get { return(this.damageDice + " - " + (this.damageDice * 2) + " Damage" + System.Environment.NewLine + base.Description); }
        }

        /// <summary>
        /// Gives subclasses the base description without the damage line that this class's
        /// Description override adds.
        /// </summary>
        protected string DescriptionBase
        {
            get { return(base.Description); }
        }

        #endregion

        #region Behaviors

        public override bool IsEquippable()
        {
            return (true);
        }

        public override bool CanEquipNow()
        {
            return (true);
        }

        public override string GetEquipRestriction()
        {
            // Null means no restriction text, which matches CanEquipNow always allowing the equip.
            return (null);
        }

        public override void Equip()
        {
            // Can't change gear while combat is taking place.
            if (this.CanPlayerChangeGear())
            {
                // When the old weapon is of this class, its Unequip resets the slot to the default
                // weapon and drops the coating effect, so the slot is assigned only after this
                // call.
                if (Player.Character.Weapon != null)
                {
                    Player.Character.Weapon.Unequip();
                }

                // Unequip the conflicting shield if we're equipping a two-handed weapon.
                if (this.GetIsTwoHanded() && Player.Character.Shield != null)
                {
                    Player.Character.Shield.Unequip();
                }

                // The slot is set before base.Equip, so IsEquipped already reports true while the
                // base class runs.
                Player.Character.Weapon = this;
                base.Equip();
            }
        }

        public override void Unequip()
        {
            // Can't change gear while combat is taking place.
            if (this.CanPlayerChangeGear())
            {
                base.Unequip();
                // A coating therefore does not carry over to the next weapon equipped.
                Player.Character.RemoveEffect(EffectType.WeaponCoating);

                // Since weapons must always be available, default back to the empty hands.
                Player.Character.Weapon = Player.Character.defaultWeapon;

                // Runs after the slot holds the default weapon, so it sees the final equipment
                // state.
                ValidateEquipment();
            }
        }

        public override bool IsEquipped()
        {
            // Identity comparison with the player's slot, so a weapon used by any other combatant
            // is never reported as equipped.
            return (Player.Character.Weapon == this);
        }

        /// <summary>
        /// Instantiates Model at the hand chosen by GetHand (right here) and parents it so it moves
        /// with that hand. Returns null if the hand or Model is missing or the instance is not a
        /// WeaponModel.
        /// </summary>
        public virtual WeaponModel Grasp(Transform rightHandNode, Transform leftHandNode)
        {
            WeaponModel    model = null;

            Transform hand = rightHandNode;
            if (this.GetHand() == HandType.Left) {
                hand = leftHandNode;
            }

            if (hand != null && Model != null)
            {
                model = Instantiate(Model, hand.position, hand.rotation) as WeaponModel;
                if (model != null)
                {
                    model.transform.parent = hand;
                }
            }

            return (model);
        }

        public virtual Damage[] GetDamage(Combatant attacker, Combatant defender)
        {
            // Flat bonus is the attacker's damage rating minus the defender's armour, unless the
            // weapon penetrates armour; e.g. rating 5 against armour 3 gives +2.
            int damageBonus = attacker.GetDamageRating();
            if (!this.GetIsPenetrating()) {
                damageBonus -= defender.GetArmourRating();
            }

            // Use the maximum damage roll against weak/vulnerable targets.
            int value;
            // Whatever branch runs, the value is then floored at zero; e.g. a bonus of -5 plus a
            // roll of 2 gives -3, which clamps to 0, while non-negative values are unchanged.
            if (this.GetWeaponGroup() == WeaponGroup.Blunt && defender.GetHasEffect(EffectType.Frozen)) 
            {
                // Twice the dice is the top of the range, e.g. 2 dice with a +2 bonus gives 6.
                value = damageBonus + (damageDice * 2);
            }
            else if (this.GetWeaponGroup() == WeaponGroup.Ranged && defender.GetHasEffect(EffectType.Stun))
            {
                value = damageBonus + (damageDice * 2);
            }
            else
            {
                // Any other pairing uses the Rules.d2 roll, including Flintlock, which has no
                // weapon group.
                value = damageBonus + Rules.d2(damageDice);
            }

            // Adjust damage to clamp between the minimal and our calculated values.
            value = Mathf.Clamp(value, 0, value);

            // Damage index zero is reserved for core weapon damage.
            damage[0] = new Damage(damageType, value);

            // Weapon properties beyond the core damage values are
            // appended to the damage array in order of inheritance.
            int index = 1;
            // Properties are taken in component order. One whose type matches the core damage
            // merges into slot zero, e.g. a fire weapon with a +2 fire property gets 2 more core
            // damage. Other types take the next free slot, and those beyond capacity are dropped.
            foreach (InventoryItemPropertyDamage property in GetComponents(typeof(InventoryItemPropertyDamage)))
            {
                Damage damageProperty = property.GetDamage();
                if (damage[0].type == damageProperty.type)
                {
                    damage[0].amount += damageProperty.amount;
                }
                else if (index < damage.Length)
                {
                    damage[index++] = damageProperty;
                }
            }

            // Append the damage of the weapon coating.
            if (attacker.WeaponCoating != null && attacker.WeaponCoating.Property is InventoryItemPropertyDamage)
            {
                // Coating damage always takes its own slot, even when it matches the core type,
                // and is dropped if the array is already full.
                Damage effectDamage = (attacker.WeaponCoating.Property as InventoryItemPropertyDamage).GetDamage();
                if (index < damage.Length)
                {
                    damage[index++] = effectDamage;
                }
            }

            // Clear entries left over from earlier calls.
            System.Array.Clear(damage, index, damage.Length - index);

            // Return all damage values.
            return (damage);
        }

        /// <summary>
        /// Builds "low-high" text from the dice of the weapon, its damage properties and the
        /// coating, plus the attacker's damage rating; armour and the maximum-roll cases are not
        /// included.
        /// </summary>
        public virtual string GetDamageDescription(Combatant attacker)
        {
            // Damage bonuses for proficiency, weapon properties and weapon coating.
            int baseDice = damageDice;
            int attackerBonus = attacker.GetDamageRating();

            // Check each property for a damage component.
            foreach (InventoryItemPropertyDamage property in GetComponents(typeof(InventoryItemPropertyDamage)))
            {
                baseDice += property.damageDice;
            }

            // Add the damage dice of the weapon coating.
            if (attacker.WeaponCoating != null && attacker.WeaponCoating.Property is InventoryItemPropertyDamage)
            {
                baseDice += (attacker.WeaponCoating.Property as InventoryItemPropertyDamage).damageDice;
            }

            // E.g. weapon dice 2 with one property of dice 1 and a rating of 4: baseDice 3, giving
            // "7-10".
            int lowerDamageBound = baseDice + attackerBonus;
            int upperDamageBound = (2 * baseDice) + attackerBonus;

            return (lowerDamageBound + "-" + upperDamageBound);
        }

        public virtual AttackResultType Fire(Combatant attacker, AttackInfoType attackInfo, Combatant target)
        {
            // Hit, Block and Immune imply contact, so they are re-checked with a forward ray from
            // the attacker's current pose; a failed check turns them into a Miss. Dodge and Miss
            // skip the check.
            if (attackInfo.result == AttackResultType.Hit || attackInfo.result == AttackResultType.Block || attackInfo.result == AttackResultType.Immune)
            {
                if (!this.HitVerify(attacker, target))
                {
                    attackInfo.result = AttackResultType.Miss;
                }
            }

            // At most one handler runs for the final result; other result values run none.
            if (attackInfo.result == AttackResultType.Hit)
            {
                this.Hit(attacker, target, attackInfo);
            }
            else if (attackInfo.result == AttackResultType.Block)
            {
                this.Block(attacker, target, attackInfo);
            }
            else if (attackInfo.result == AttackResultType.Dodge)
            {
                this.Dodge(attacker, target, attackInfo);
            }
            else if (attackInfo.result == AttackResultType.Miss)
            {
                this.Miss(attacker, target, attackInfo);
            }
            else if (attackInfo.result == AttackResultType.Immune)
            {
                this.Immune(attacker, target, attackInfo);
            }

            // Allow the attack to resolve all of its effects.
            if (attackInfo.attack != null)
            {
                // Runs for every result, including misses and downgraded hits.
                attackInfo.attack.Resolve(attacker, attackInfo, target);
            }

            return (attackInfo.result);
        }

        public virtual AttackInfoType Attack(Combatant attacker, Attack attack, Combatant target, int attackChain = 0, bool isMiss = false)
        {
            AttackInfoType attackInfo = new AttackInfoType();
            attackInfo.attack = attack;
            // The attack number comes from the attacker's animation set for this chain step; the
            // other flags come from Rules and the weapon.
            attackInfo.number = attacker.Animations.SelectAttack(attackChain);
            attackInfo.chain = attackChain;
            // Starts as Miss, so any path that skips the roll below stays a miss.
            attackInfo.result = AttackResultType.Miss;
            attackInfo.isCritical = Rules.IsCritical(attacker, attackInfo);
            attackInfo.isSneaky = Rules.IsSneakAttack(attacker);
            attackInfo.isLucky = Rules.RollLuckCheck(attacker, 50);
            attackInfo.isRanged = this.GetIsRanged();
            attackInfo.isLeap = false;
            attackInfo.speed = Rules.GetAttackSpeed(attacker);
            attackInfo.knockbackModifier = 0;
            attackInfo.damageModifier = 0;
            attackInfo.contactTime = this.GetAnimationContactTime(attackInfo);
            attackInfo.distance = 0;

            // If we don't have a valid target then don't even bother testing for a hit.
            if (!isMiss && target != null && attacker.Alive && target.Alive)
            {
                // Determine actual hit target for forward attacks.
                Combatant actualTarget = this.HitTest(attacker, ref attackInfo, target);
                // Null when nothing on the attack layer was struck or the struck root has no
                // Combatant, which leaves the result at Miss.
                if (actualTarget != null)
                {
                    // Swap targets when something else was struck first.
                    if (actualTarget.gameObject != target.gameObject)
                    {
                        // Both the local target and the attacker's own target switch, so the roll
                        // below is made against the combatant actually struck.
                        target = actualTarget;
                        attacker.Target = actualTarget;
                    }

                    attackInfo.result = Rules.RollAttack(attacker, attackInfo, target);
                }
            }

            return (attackInfo);
        }

        public virtual float Animate(Combatant attacker, Combatant target, AttackInfoType attackInfo)
        {
            // Stays zero for a dead attacker; only player attackers play the swing sound.
            float attackDuration = 0;

            // Play the attack animation.
            if (attacker.Alive)
            {
                // Play the swing sound.
                if (attacker is Player && soundSet != null)
                {
                    this.PlayAudioClip(attacker, soundSet.GetSwingSound(attacker));
                }

                attackDuration = attacker.Animations.PlayAttack(attackInfo);
            }

            return (attackDuration);
        }

        public virtual void Hit(Combatant attacker, Combatant target, AttackInfoType attackInfo)
        {
            if (target != null && target.Alive)
            {
                // The hit reaction and the attacker callback come before damage. The damage is
                // rolled by Rules and stored in the damage field, replacing the buffer that
                // GetDamage fills.
                target.ApplyHit(attacker, this, attackInfo);
                attacker.OnAttackHit(target, attackInfo.isCritical);

                // Roll for damage and apply it.
                this.damage = Rules.RollDamage(attacker, attackInfo, target);
                target.ApplyDamage(attacker, this.damage, this.deathType);

                // Apply properties of the weapon when it hits.
                if (target.Alive)
                {
                    // On-hit properties run in component order and the loop stops once the target
                    // dies; each later stage rechecks Alive because earlier damage or effects may
                    // have killed it.
                    foreach (InventoryItemPropertyHit item in GetComponents(typeof(InventoryItemPropertyHit)))
                    {
                        if (target.Alive)
                        {
                            item.OnHit(attacker, attackInfo, target);
                        }
                        else
                        {
                            break;
                        }

                    }
                }

                // Apply ongoing effect of weapon coating.
                if (target.Alive && attacker.WeaponCoating != null && attacker.WeaponCoating.Property is InventoryItemPropertyHit)
                {
                    InventoryItemPropertyHit propertyHit = attacker.WeaponCoating.Property as InventoryItemPropertyHit;
                    propertyHit.OnHit(attacker, attackInfo, target);
                }

                // Knock the target back or play its damage animation.
                if (target.Alive)
                {
                    if (Rules.IsKnockback(attacker, attackInfo, target))
                    {
                        // Critical hits knock back the major distance. Knockback and the damage
                        // animation are alternatives, never both.
                        float distance = Constants.KNOCKBACK_MINOR_DISTANCE;
                        if (attackInfo.isCritical)
                        {
                            distance = Constants.KNOCKBACK_MAJOR_DISTANCE;
                        }

                        target.Knockback(attacker, distance);
                        attacker.OnKnockbackHit(target, attackInfo.isCritical);
                    }
                    else
                    {
                        // Play the damage animation of the blow.
                        target.Animations.PlayDamage(attackInfo.chain, 1f);
                    }
                }
            }
        }

        public virtual void Block(Combatant attacker, Combatant target, AttackInfoType attackInfo)
        {
            if (target != null && target.Alive)
            {
                // Let the model play it's parry animation.
                target.Animations.PlayBlock(attacker, attackInfo);
                target.ApplyBlock(attacker);

                // Play the block sound from the target or the parry sound from the attacker.
                if (attacker.GetComponent<AudioSource>() != null)
                {
                    if (target.Shield != null)
                    {
                        if (target.Shield.soundSet != null)
                        {
                            this.PlayAudioClip(target, target.Shield.soundSet.GetBlockSound());
                        }
                    }
                    else
                    {
                        if (soundSet != null)
                        {
                            this.PlayAudioClip(attacker, soundSet.GetParrySound());
                        }
                    }
                }

                // Stagger the attacker when the blow is blocked.
                if (attacker.Alive)
                {
                    attacker.OnAttackBlocked(target);
                    attacker.Animations.PlayDamage();
                }

                // Reduce the base damage by the parry rating.
                attackInfo.damageModifier -= Rules.GetParryDamageReduction(attacker, attackInfo, target);
                // A blocked blow still rolls and applies damage, with damageModifier already
                // lowered by the parry reduction.
                this.damage = Rules.RollDamage(attacker, attackInfo, target);
                target.ApplyDamage(attacker, this.damage, this.deathType);
            }
        }

        public virtual void Dodge(Combatant attacker, Combatant target, AttackInfoType attackInfo)
        {
            if (target != null && target.Alive)
            {
                // Let the model play it's dodge animation.
                target.Animations.PlayDodge(attacker, attackInfo);
                target.ApplyDodge(attacker);
            }
        }

        /// <summary>
        /// Nothing happens here; Fire still calls the attack's Resolve afterwards.
        /// </summary>
        public virtual void Miss(Combatant attacker, Combatant target, AttackInfoType attackInfo)
        {
        }

        public virtual void Immune(Combatant attacker, Combatant target, AttackInfoType attackInfo)
        {
            target.ApplyImmune(attacker);
        }

        public virtual IEnumerator Reload(Combatant attacker, WeaponModel model)
        {
            // Yields one null step and does nothing else, matching GetIsReloadRequired returning
            // false.
            yield return (null);
        }

        private bool HitVerify(Combatant attacker, Combatant target)
        {
            if (target != null)
            {
                // Create a ray to test if the target actually was struck.
                RaycastHit hit;
                // The ray starts one unit above the attacker's origin and runs forward for the
                // weapon range. Only the first hit on the attack layer counts, so anything else in
                // front makes the check fail.
                Vector3 position = new Vector3(attacker.transform.position.x, attacker.transform.position.y + 1, attacker.transform.position.z);
                if (Physics.Raycast(position, attacker.transform.forward, out hit, this.GetWeaponRange(), attacker.GetAttackLayer()))
                {   
                    // Check if we hit the target this weapon is aimed at.
                    Combatant hitCombatant = (Combatant)hit.transform.root.GetComponent(typeof(Combatant));
                    if (hitCombatant != null)
                    {
                        return (hitCombatant.gameObject == target.gameObject);
                    }
                }
            }

            return (false);
        }

        private Combatant HitTest(Combatant attacker, ref AttackInfoType attackInfo, Combatant target)
        {
            RaycastHit hit;
            // Same origin, one unit above the attacker, as in HitVerify.
            Vector3 position = new Vector3(attacker.transform.position.x, attacker.transform.position.y + 1, attacker.transform.position.z);

            // Strafe to the exact target for ranged weapons.
            if (this.GetIsRanged())
            {
                // Ranged weapons cast a line to one unit above the target. The first blocker on
                // the attack layer is returned, so a combatant in between takes the shot.
                if (target != null)
                {
                    Vector3 targetPos = new Vector3(target.transform.position.x, target.transform.position.y + 1, target.transform.position.z);
                    if (Physics.Linecast(position, targetPos, out hit, attacker.GetAttackLayer()))
                    {
                        attackInfo.distance = hit.distance;
                        return ((Combatant)hit.transform.root.GetComponent(typeof(Combatant)));
                    }
                }
            }
            else
            {
                // Basic directed melee attack raycast.
                if (Physics.Raycast(position, attacker.transform.forward, out hit, this.GetWeaponRange(), attacker.GetAttackLayer()))
                {
                    // The distance of the melee contact is stored in the attack record.
                    attackInfo.distance = hit.distance;
                    return ((Combatant)hit.transform.root.GetComponent(typeof(Combatant)));
                }
                else
                {
                    // Test for a leap attack with a player attacker and a forward leap animation.
                    if (Player.IsPlayer(attacker.gameObject) && this.GetAllowsLeapAttacks())
                    {
                        // Only player attackers with a weapon allowing leaps get this second,
                        // longer ray using the attacker's attack range; a hit there marks the
                        // attack as a leap.
                        if (Physics.Raycast(position, attacker.transform.forward, out hit, attacker.GetAttackRange(), attacker.GetAttackLayer()))
                        {
                            attackInfo.distance = hit.distance;
                            attackInfo.isLeap = true;
                            return ((Combatant)hit.transform.root.GetComponent(typeof(Combatant)));
                        }
                    }
                }
            }

            return (null);
        }

        public virtual float GetAnimationContactTime(AttackInfoType info)
        {
            return (this.Animations.GetAttackContactTime(info));
        }

        public virtual bool GetAllowsSpecialAttacks()
        {
            return (true);
        }

        public virtual bool GetAllowsLeapAttacks()
        {
            return (true);
        }

        public virtual bool GetAllowsCoatings()
        {
            return (true);
        }

        public virtual bool GetIsReloadRequired()
        {
            return (false);
        }

        public virtual float GetWeaponRange()
        {
            return (this.weaponRange);
        }

        public virtual float GetCombatDistance(Combatant target)
        {
            // E.g. combat distance 0.5 plus the default 1.75 gives 2.25. The field is used
            // directly, so an override of GetWeaponRange does not change this.
            return (target.CombatDistance + this.weaponRange);
        }

        public virtual bool GetIsTwoHanded()
        {
            return (this.twoHanded);
        }

        public virtual HandType GetHand()
        {
            return (HandType.Right);
        }

        public virtual bool GetIsRanged()
        {
            return (false);
        }

        public virtual bool GetIsPenetrating()
        {
            return (false);
        }

        public virtual WeaponGroup GetWeaponGroup()
        {
            // Flintlock and any unlisted type return None, so neither the blunt nor the ranged
            // maximum-roll case in GetDamage applies to them.
            if (this.weaponType == WeaponType.Dagger || this.weaponType == WeaponType.ShortSword)
            {
                return (WeaponGroup.Knife);
            }
            else if (this.weaponType == WeaponType.LongBow || this.weaponType == WeaponType.CrossBow)
            {
                return (WeaponGroup.Ranged);
            }
            else if (this.weaponType == WeaponType.Scimitar || this.weaponType == WeaponType.LongSword || this.weaponType == WeaponType.TwoHandedSword)
            {
                return (WeaponGroup.Sword);
            }
            else if (this.weaponType == WeaponType.Club || this.weaponType == WeaponType.Mace)
            {
                return (WeaponGroup.Blunt);
            }
            else if (this.weaponType == WeaponType.HandAxe || this.weaponType == WeaponType.BattleAxe)
            {
                return (WeaponGroup.Axe);
            }
            else if (this.weaponType == WeaponType.Wand)
            {
                return (WeaponGroup.Wand);
            }

            return (WeaponGroup.None);
        }

        // Sets the speed at which melee animations play.
        public virtual float GetAnimationSpeed(Combatant attacker)
        {
            return (this.weaponSpeed);
        }

        public virtual Vector3 GetStowOffset(Combatant attacker)
        {
            return (Vector3.zero);
        }

        public virtual Quaternion GetStowRotation(Combatant attacker)
        {
            return (Quaternion.identity);
        }

        protected void PlayAudioClip(Combatant attacker, AudioClip clip)
        {
            // A null combatant is skipped, so nothing plays.
            if (attacker != null)
            {
                attacker.ActionPlaySound(clip);
            }
        }

        #endregion
}
