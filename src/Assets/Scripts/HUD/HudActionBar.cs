/*
 * Keeps a player's action bar, made of up to six slot components found among this object's
 * children. Each slot holds one attack, spell or skill per side, and one side is shown at a time.
 * Adding an action picks the lowest side that still has an empty slot and takes its first empty
 * slot; each setter first clears the same action from all slots and sides. Toggle moves to the
 * next side that has content and sets the flag that keeps the base bar's roll-out open longer.
 * ToArray and FromArray turn the shown side and each slot's type and action per side into a flat
 * int stream.
 */
using UnityEngine;

public class HudActionBar : HudBar {

    public Spell[] spellList;
    public Attack[] attackList;
    public SkillActive[] skillList;

    /// <summary>
    /// Fixed at six entries. Start fills them in child order, so any entries beyond the number of
    /// slot children stay null, which is why Draw and the HudBar overrides check for null.
    /// </summary>
    private HudActionSlot[] slots = new HudActionSlot[6]; 

	/// <summary>
	/// Index of the side currently shown; Toggle and FromArray change it and push it to every slot
	/// through ShowSide.
	/// </summary>
	private int side;
		
	protected override void Start () {
		base.Start ();
		
		// fill the slots array
		int k = 0;
		// k counts only children that carry a HudActionSlot, so other children are skipped without
		// leaving gaps in the array.
		for (int i = 0; i < transform.childCount; i++)
		{
			HudActionSlot slot = (HudActionSlot)transform.GetChild(i).GetComponent(typeof(HudActionSlot));
			if (slot != null)
			{
				slots[k] = slot;
				k++;
			}
		}
	}
	
	public int GetSlotCount()
	{
		return slots.Length;
	}
	
	public int GetSideCount()
	{
		return Constants.MAX_ACTIONBAR_SIDES;
	}

	public void Toggle()
	{
		side = GetNextSide();

		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].ShowSide(side);
		}
		// HudBar.RollBar reads this flag and keeps the bar out four more seconds for each time it
		// finds it set.
		toggled = true;
	}

    public void SetAttack(AttackType attackID, int side, int slot)
    {
        // Clearing this action from every slot and side first means that placing it moves it
        // rather than showing it twice.
        RemoveAction((int)ItemSlot.ItemType.Attack, (int)attackID);
		slots[slot].SetAttack(attackID, side);
    }

    public void SetSpell(SpellType spellID, int side, int slot)
    {
		RemoveAction((int)ItemSlot.ItemType.Spell, (int)spellID);
		slots[slot].SetSpell(spellID, side);
    }
	
	public void SetSkill(SkillType skillID, int side, int slot)
	{
		RemoveAction((int)ItemSlot.ItemType.Skill, (int)skillID);
		slots[slot].SetSkill(skillID, side);
	}	
	
	public void Add(AttackType attackID)
	{
		// GetFirstEmptySide returns a side only when some slot on it is empty, so the slot search
		// below finds an index there; -1 means every side is full and the action is not added.
		int side = GetFirstEmptySide();
		if (side >= 0)
		{
			int firstEmptySlot = GetFirstEmptySlot(side);
			SetAttack(attackID, side, firstEmptySlot);
		}
	}
	
	public void Add(SkillType skillID)
	{
		int side = GetFirstEmptySide();
		if (side >= 0)
		{		
			int firstEmptySlot = GetFirstEmptySlot(side);
			SetSkill(skillID, side, firstEmptySlot);
		}
	}
	
	public void Add(SpellType spellID)
	{
		int side = GetFirstEmptySide();
		if (side >= 0)
		{
			int firstEmptySlot = GetFirstEmptySlot(side);
			SetSpell(spellID, side, firstEmptySlot);
		}
	}	

	public void SetEmpty(int side, int slot)
	{
		slots[slot].SetEmpty(side);
	}
	
	public void RemoveAttack(AttackType attackID)
	{
		RemoveAction((int)ItemSlot.ItemType.Attack, (int)attackID); 
	}

	public void RemoveSpell(SpellType spellID)
	{
		RemoveAction((int)ItemSlot.ItemType.Spell, (int)spellID); 
	}
	
	public void RemoveSkill(SkillType skillID)
	{
		RemoveAction((int)ItemSlot.ItemType.Skill, (int)skillID); 
	}

	public Texture GetSlotIcon(int side, int slot)
	{
		return slots[slot].GetIcon(side);
	}

	public Spell GetPlayerSpell(SpellType spell, int rank)
	{
		// The list holds three ranks per type, in type order starting at value 1; for example type
		// 2 at rank 3 gives (2 - 1) * 3 + 3 - 1 = 5.
		int i = ((int)spell - 1) * 3 + rank - 1;
		return spellList[i];
	}
	
	public Attack GetPlayerAttack(AttackType attack, int rank)
	{
		int i = ((int)attack - 1) * 3 + rank - 1;
		return attackList[i];
	}
	
	/// <summary>
	/// Only these three skill types map to an entry in the list; any other type returns null.
	/// </summary>
	public SkillActive GetPlayerSkill(SkillType skill)
	{
		switch (skill)
		{
		case SkillType.Stealth:
			{
				return skillList[0];
			}
		case SkillType.Stealing:
			{
				return skillList[1];
			}
		case SkillType.Trap:
			{
				return skillList[2];
			}
		}
		return null;
	}
	
	#region Serialization

    /// <summary>
    /// Layout is the current side, the slot count and the side count, then a type and an action int
    /// for each side of each slot; FromArray reads the counts back from the stream rather than from
    /// the constants.
    /// </summary>
    public byte[] ToArray()
	{
        ByteStream bs = new ByteStream();
        bs.WriteInt(side);
        bs.WriteInt(slots.Length);
        bs.WriteInt(Constants.MAX_ACTIONBAR_SIDES);
        for (int i=0; i<slots.Length; i++)
        {
            for (int j = 0; j < Constants.MAX_ACTIONBAR_SIDES; j++)
            {
                bs.WriteInt(slots[i].GetSlotType(j));
                bs.WriteInt(slots[i].GetSlotAction(j));
            }
        }
        return bs.ToArray();
    }

    public void FromArray(byte[] data)
	{
        ByteStream bs = new ByteStream(data);
        side = bs.ReadInt();
        int slotLength = bs.ReadInt();
        int sideLength = bs.ReadInt();
        for (int i=0; i<slotLength; i++)
        {
            for (int j = 0; j < sideLength; j++)
            {
                int slotType = bs.ReadInt();
                int slotAction = bs.ReadInt();
                // Type 0 (empty) and unlisted types set nothing, so that side of the slot keeps
                // whatever it held before the load.
                switch (slotType)
                {
                    case (int)ItemSlot.ItemType.Spell:
                        slots[i].SetSpell((SpellType)slotAction, j);
                        break;
                    case (int)ItemSlot.ItemType.Attack:
                        slots[i].SetAttack((AttackType)slotAction, j);
                        break;
                    case (int)ItemSlot.ItemType.Skill:
                        slots[i].SetSkill((SkillType)slotAction, j);
                        break;
                }
            }
        }
		// Once all sides are loaded, every slot is switched to the restored side.
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].ShowSide(side);
		}
	}
	
	#endregion Serialization
	
    public void Draw()
    {
        for (int i = 0; i < slots.Length; i ++)
		{
			if (slots[i] != null)
			{
        		slots[i].Draw();
			}
		}
    }

    #region HudBar Implementation

	protected override void ClearSlots()
	{
		for (int j = 0; j < GetSideCount(); j++)
		{
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i] != null)
				{
					slots[i].SetEmpty(j);
				}
			}
		}
	}

    protected override void ResetSlots()
    {
        for (int i = 0; i < slots.Length; i++)
        {
			if (slots[i] != null)
			{
				slots[i].Reset();
			}
		}
    }

    protected override void DrawSlots(bool b)
    {
        for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] != null)
			{
				slots[i].Draw(b);
			}
		}
    }

    protected override bool IsBarHidable()
    {
        // After its timed display the bar retracts only while the player is out of combat.
        return (!Player.Character.Combat);
    } 
	
    #endregion HudBar Implementation
	
	#region Private Methods
	
	/// <summary>
	/// Pre-increments side, then returns the first side from there whose slots are not all empty;
	/// past the last side, or when every later side is empty, it wraps to 0. For example, with
	/// three sides, side 0 showing and side 1 empty, side 2 is chosen if it has content, else side
	/// 0.
	/// </summary>
	private int GetNextSide()
	{
		int retVal = ++side;
		if (retVal >= Constants.MAX_ACTIONBAR_SIDES)
		{
			return 0;
		}
		else
		{		
			for (int k = retVal; k < Constants.MAX_ACTIONBAR_SIDES; k++)
			{
				if (!IsSideEmpty(retVal))
				{
					return retVal;
				}
				retVal++;
			}
		}
		return 0;
	}
	
	private bool IsSideEmpty(int side)
	{
		for (int i = 0; i < slots.Length; i ++)
		{
			if (!slots[i].IsEmpty(side))
			{
				return false;
			}
		}
		return true;
	}
	
	public bool Contains(SkillType skillID)
	{
		return ContainsAction((int)ItemSlot.ItemType.Skill, (int)skillID);
	}

	public bool Contains(SpellType spellID)
	{
		return ContainsAction((int)ItemSlot.ItemType.Spell, (int)spellID);
	}

	public bool Contains(AttackType attackID)
	{
		return ContainsAction((int)ItemSlot.ItemType.Attack, (int)attackID);
	}
	
	/// <summary>
	/// Type and action are matched together, because action values from different enums can be
	/// equal.
	/// </summary>
	private bool ContainsAction(int slotType, int actionType)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			for (int j = 0; j < Constants.MAX_ACTIONBAR_SIDES; j ++)
			{
				if (slots[i].GetSlotType(j) == slotType && slots[i].GetSlotAction(j) == actionType)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	private void RemoveAction(int slotType, int actionType)
	{
		for (int i=0; i < slots.Length; i++)
		{
			for (int j = 0; j < Constants.MAX_ACTIONBAR_SIDES; j ++)
			{
				if (slots[i].GetSlotType(j) == slotType && slots[i].GetSlotAction(j) == actionType)
				{
					slots[i].SetEmpty(j);
				}
			}
		}	
	}
	
	/// <summary>
	/// Scans side by side, so a lower side fills completely before a higher one is used.
	/// </summary>
	private int GetFirstEmptySide()
	{
		for (int j = 0; j < Constants.MAX_ACTIONBAR_SIDES; j++)
		{
			for (int i = 0; i < slots.Length; i ++)
			{
				if (slots[i].IsEmpty(j))
				{
					return j;
				}
			}
		}
		return -1;
	}
	
	private int GetFirstEmptySlot(int side)
	{
		for (int i = 0; i < slots.Length; i ++)
		{
			if (slots[i].IsEmpty(side))
			{
				return i;
			}
		}
		return -1;
	}
	
	#endregion Private Methods
}
