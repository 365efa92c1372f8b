/*
 * Equips a ring trinket into the player character's single ring slot. Equipping unequips any ring
 * already worn, stores this ring in the slot, can play a hand visual effect, and then runs the
 * shared base equip step. Equipping and unequipping both do nothing while the character's
 * animations are busy. Equip state is read back by comparing the slot with this instance.
 */
using UnityEngine;

public class InventoryItemRing : InventoryItem
{
        #region Properties

        public override ItemClassificationType Classification
        {
            get { return ItemClassificationType.Trinket; }
        }

        public override string Type
        {
            get { return ("Ring"); }
        }

        #endregion

        /// <summary>
        /// isAnimated only decides whether the hand effect plays; the slot change and the base
        /// equip step run either way.
        /// </summary>
        public override void Equip( bool isAnimated )
        {
            if (!Player.Character.Animations.Busy) {

                // Unequip the existing ring.
                if (Player.Character.Ring != null) {
                    Player.Character.Ring.Unequip();
                }

                // Equip the new ring.
                Player.Character.Ring = this;

                // Perform the equip animation.
                if (isAnimated) {
                    VisualEffect.ApplyToCreature(Player.Character, ModelNodeType.Hand, VisualEffectType.Equip, 1f);
                }

                // Perform common item equip actions.
                base.Equip();
            }
        }

        public override void Equip()
        {
            this.Equip(true);
        }

        /// <summary>
        /// Base unequip runs while the slot still references this ring, and the slot is cleared
        /// before ValidateEquipment checks the remaining gear.
        /// </summary>
        public override void Unequip()
        {
            if (!Player.Character.Animations.Busy) {

                // Perform common item unequip actions.
                base.Unequip();

                // Unequip the existing ring.
                Player.Character.Ring = null;

                ValidateEquipment();
            }    
        }

        public override bool IsEquippable()
        {
            return (true);
        }

        public override bool IsEquipped()
        {
            return (Player.Character.Ring == this);
        }
}
