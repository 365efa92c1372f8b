/*
 * Defines a trap kit item with a fixed type name and requirement text. It counts as usable, and
 * CanUse needs a Trap skill rank above zero, but CanUseNow always returns false.
 */
using UnityEngine;

public class InventoryItemTrapKit : InventoryItem
{
        #region Properties

        public override string Type
        {
            get { return ("Kit"); }
        }

        public override string Requirements
        {
            get { return ("Requires Set Traps Rank: 1"); }
        }

        #endregion

        #region Behaviors

        public override bool IsUsable()
        {
            return (true);
        }

        public override bool CanUse()
        {
            return (Player.Character.GetSkillRank(SkillType.Trap) > 0);
        }

        public override bool CanUseNow()
        {
            return (false);
        }

        #endregion
}
