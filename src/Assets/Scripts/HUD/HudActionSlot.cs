/*
 * Holds one action bar button's contents for every side: a type and action id per side, a cooldown
 * per side, and one busy timer shared by all sides. The texture and tint come from the shown
 * side's entry, with spell, attack and skill data fetched through the owning bar at the player's
 * current rank. Use fires the action when its cooldown is nearly over and starts a new cooldown.
 * When nothing fires, it plays a fail sound and shows a short busy flash instead. Update counts
 * the timers down, sizes the cooldown overlay and disables the component once every timer has run
 * out; starting a timer enables it again.
 */
using UnityEngine;

public class HudActionSlot : MonoBehaviour {

    //Inspector
    public HudActionBar actionBarRef;
    public GUITexture cooldownIcon;
    public GUITexture busyIcon;
    public Texture emptyIcon;

    private int side;
    /// <summary>
    /// Type 0 marks an empty side; other values are the ItemSlot.ItemType codes, and actionType
    /// holds the value of the matching enum.
    /// </summary>
    private int[] slotType = new int[Constants.MAX_ACTIONBAR_SIDES];
    private int[] actionType = new int[Constants.MAX_ACTIONBAR_SIDES];
    private float[] coolDownTime = new float[Constants.MAX_ACTIONBAR_SIDES];
    /// <summary>
    /// Duration each cooldown started with, kept so Update can draw the overlay as a fraction of
    /// it.
    /// </summary>
    private float[] coolDownTimeMax = new float[Constants.MAX_ACTIONBAR_SIDES];
    private float busyTime;
    private float iconSizeMult;

    void Awake()
    {
        // Full overlay height is 35 scaled by the style multiplier; with multiplier 1, a fresh
        // cooldown covers 35 pixels.
        iconSizeMult = WindowStyle.GetIconSizeMultiplier() * 35f;
    }

    public void ShowSide(int newSide)
    {
        side = newSide;
        Draw();

        // Switching sides ends any busy flash, and the overlay follows the cooldown of the newly
        // shown side.
        cooldownIcon.guiTexture.enabled = coolDownTime[side] > 0;
        busyTime = 0;
        busyIcon.guiTexture.enabled = false;
    }

    public void SetAttack(AttackType attackID, int side)
    {
        slotType[side] = (int)ItemSlot.ItemType.Attack;
        actionType[side] = (int)attackID;

		// A new action on a side starts without a cooldown; busyTime is shared, so this clears it
		// for every side.
		coolDownTime[side] = 0;
		busyTime = 0;
		Draw();
    }

    public void SetSpell(SpellType spellID, int side)
    {
        slotType[side] = (int)ItemSlot.ItemType.Spell;
        actionType[side] = (int)spellID;

		coolDownTime[side] = 0;
		busyTime = 0;
		Draw();
    }
	
	public void SetSkill(SkillType skillID, int side)
	{
		slotType[side] = (int)ItemSlot.ItemType.Skill;
		actionType[side] = (int)skillID;
		
		coolDownTime[side] = 0;
		busyTime = 0;
		Draw();
	}	

	public void SetEmpty(int side)
	{
		// actionType is left as it is, because only slotType decides whether the side counts as
		// empty.
		slotType[side] = 0;
		coolDownTime[side] = 0;
		busyTime = 0;
		Draw();
	}
	
	public bool IsEmpty(int side)
	{
		return slotType[side] == 0;
	}

    public void Draw()
    {
        if (slotType[side] == 0)
        {
            guiTexture.color = new Color(0.5f, 0.5f, 0.5f);
            guiTexture.texture = emptyIcon;			
        }
        else if (slotType[side] == (int)ItemSlot.ItemType.Spell)
        {
            // A spell the player lacks the mana for is drawn darker, at 0.1 grey instead of 0.5.
            if (!Spell.HasEnoughMana(Player.Character))
			{
                guiTexture.color = new Color(0.1f, 0.1f, 0.1f);
			}
			else
			{
                guiTexture.color = new Color(0.5f, 0.5f, 0.5f);
			}
            guiTexture.texture = Spell.icon;
        }
        else if (slotType[side] == (int)ItemSlot.ItemType.Attack)
        {
            guiTexture.color = new Color(0.5f, 0.5f, 0.5f);
            guiTexture.texture = Attack.icon;
        }
		else if (slotType[side] == (int)ItemSlot.ItemType.Skill)
		{
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f);
			guiTexture.texture = Skill.Icon;
		}
    }
	
	/// <summary>
	/// When the bar is hidden, both overlays go off and any busy time is dropped.
	/// </summary>
	public void Draw(bool isVisible)
    {
		if (isVisible)
		{
	        cooldownIcon.guiTexture.enabled = coolDownTime[side] > 0;
    	    busyIcon.guiTexture.enabled = busyTime > 0;
		}
		else
		{
	        cooldownIcon.guiTexture.enabled = false;
    	    busyIcon.guiTexture.enabled = false;
			busyTime = 0;
		}
    }
	
	public void Use()
	{
		bool bActivatedSlot = false;
		
		// An action can be used again while up to half a second of cooldown remains.
		if (coolDownTime[side] <= 0.5)
		{
			// Trigger action
			if (slotType[side] == (int)ItemSlot.ItemType.Spell)
			{
				if (Spell.IsCastingAllowed(Player.Character))
				{
					if (Player.Character.ActionCastSpell(Spell))
					{
						StartCooldownTimer(Spell.GetCooldownTime());
						bActivatedSlot = true;
					}
				}
			}
			else if (slotType[side] == (int)ItemSlot.ItemType.Attack)
			{
				if (Attack.IsAttackAllowed(Player.Character))
				{
					if (Player.Character.ActionSpecialAttack(Attack))
					{
	                    StartCooldownTimer(Attack.GetCooldownTime());
						bActivatedSlot = true;
					}
                }
			}
			else if (slotType[side] == (int)ItemSlot.ItemType.Skill)
			{
				// The skill runs as a coroutine on this slot, and its cooldown starts at once
				// instead of waiting for a result.
				if (Skill.IsSkillAllowed(Player.Character) && !Player.Character.Animations.Busy)
				{
					StartCoroutine(Player.Character.ActionUseSkill(Skill));
					StartCooldownTimer(Skill.GetCooldownTime());
					bActivatedSlot = true;
				}
			}
		}
		
		// Any press that fired nothing, including one blocked by the cooldown, shows the busy icon
		// for 0.33 s.
		if (!bActivatedSlot)
		{
			StartBusyTimer(0.33f);
		}
		else
		{
			busyTime = 0;
		}
	}

    public void Reset()
    {
        for (int i = 0; i < Constants.MAX_ACTIONBAR_SIDES; i++)
            coolDownTime[i] = 0;

        // Returns the overlay's vertical offset to 0.
        var r = cooldownIcon.guiTexture.pixelInset;
        r.y = 0;
        cooldownIcon.guiTexture.pixelInset = r;
        cooldownIcon.guiTexture.enabled = false;

        busyTime = 0;
        busyIcon.guiTexture.enabled = false;
    }
    #region Private

	/// <summary>
	/// Looked up on each access from the shown side's id and the player's rank, so a rank change
	/// takes effect without setting the slot again.
	/// </summary>
	private Spell Spell
	{
		get
		{
			SpellType spellType = (SpellType)actionType[side];
			int spellRank = Player.Character.GetSpellRank(spellType);
			return actionBarRef.GetPlayerSpell(spellType, spellRank);
		}
	}

	private Attack Attack
	{
		get
		{
			AttackType attackType = (AttackType)actionType[side];
			int attackRank = Player.Character.GetAttackRank(attackType);
			return actionBarRef.GetPlayerAttack(attackType, attackRank);
		}
	}

	private SkillActive Skill
	{
		get
		{
			SkillType skillType = (SkillType)actionType[side];
			return actionBarRef.GetPlayerSkill(skillType);
		}
	}

    void Update()
    {
        if (!Game.Paused)
        {
            // Counts timers still running after this frame's decrement; cooldowns on hidden sides
            // count too, so the component stays enabled until they end.
            int timersActive = 0;
            if (busyTime > 0)
                busyTime -= Time.deltaTime;
            if (busyTime > 0)
                timersActive++;

            for (int i = 0; i < Constants.MAX_ACTIONBAR_SIDES; i++)
            {
                if (coolDownTime[i] > 0)
                    coolDownTime[i] -= Time.deltaTime;
                if (coolDownTime[i] > 0)
                    timersActive++;
            }

            if (busyTime > 0)
            {
                busyIcon.guiTexture.enabled = true;
            }
            else
            {
                busyIcon.guiTexture.enabled = false;
            }
            if (coolDownTime[side] > 0)
            {
                cooldownIcon.guiTexture.enabled = true;
                Rect r = this.guiTexture.pixelInset;
                // Overlay height shrinks with the fraction of cooldown left; for example 2 s left
                // of 4 s with multiplier 1 gives (int)(0.5 * 35) = 17 pixels. The rect starts from
                // this button's own inset and is then trimmed by one scaled pixel on each side and
                // two at the lower edge.
                r.height = (int)((coolDownTime[side] / coolDownTimeMax[side]) * iconSizeMult);
                r.xMin += 1 * WindowStyle.GetIconSizeMultiplier();
                r.width -= 1 * WindowStyle.GetIconSizeMultiplier();
                r.yMin += 2 * WindowStyle.GetIconSizeMultiplier();
                cooldownIcon.guiTexture.pixelInset = r;
            }
            if (timersActive == 0)
            {
                cooldownIcon.guiTexture.enabled = false;
                busyIcon.guiTexture.enabled = false;
                // Disabling stops Update until StartCooldownTimer or StartBusyTimer turns the
                // component back on.
                this.enabled = false;
            }
        }
    }	

	public int GetSlotType(int side)
	{
		return slotType[side];
	}
	
	public int GetSlotAction(int side)
	{
		return actionType[side];
	}
	
	/// <summary>
	/// Unlike Draw, this works for any side, not only the one shown; an empty side gives emptyIcon.
	/// </summary>
	public Texture GetIcon(int side)
	{
		if (slotType[side] == (int)ItemSlot.ItemType.Spell)
		{
			SpellType spellType = (SpellType)actionType[side];
			int spellRank = Player.Character.GetSpellRank(spellType);
			return actionBarRef.GetPlayerSpell(spellType, spellRank).icon;
		}
		if (slotType[side] == (int)ItemSlot.ItemType.Attack)
		{
			AttackType attackType = (AttackType)actionType[side];
			int attackRank = Player.Character.GetAttackRank(attackType);
			return actionBarRef.GetPlayerAttack(attackType, attackRank).icon;
		}
		if (slotType[side] == (int)ItemSlot.ItemType.Skill)
		{
			SkillType skillType = (SkillType)actionType[side];
			return actionBarRef.GetPlayerSkill(skillType).Icon;
		}
		return emptyIcon;
	}

	/// <summary>
	/// Plays the click sound and stores the cooldown on the shown side only.
	/// </summary>
	public void StartCooldownTimer(float seconds)
	{
		Player.HUD.PlaySound(Player.GUI.guiSoundClickButton);
		coolDownTime[side] = seconds;
        coolDownTimeMax[side] = seconds;
		this.enabled = true;
	}
	
	private void StartBusyTimer(float seconds)
	{
		Player.HUD.PlaySound(Player.GUI.guiSoundFail);
		busyTime = seconds;
		this.enabled = true;
	}
	
	#endregion Methods

}
