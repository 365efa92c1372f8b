/*
 * Holds a skill's text, cost and stat requirements, and checks a character against them.
 * GetReqInfo builds the requirements text on its first call and caches it in reqString, so
 * requirement values changed after that call do not appear in it. CanLearn compares each ability
 * and the level with its minimum, while the learn and unlearn methods are virtual defaults that do
 * nothing.
 */
using UnityEngine;

// Base class for all skills.
public abstract class Skill
{
	// Fields.
	public string title;
	public SkillClassificationType category;
	public string description;
	public string details;
	public bool active;
	public float cooldown;
	public int mana;
	public int rank;

	// Skill Requirements
	public int reqEND;	// Endurance
	public int reqDEX;	// Dexterity
	public int reqINT;	// Intelligence
	public int reqSTR;	// Strength
	public int reqCHA;	// Charisma
	public int reqPER;	// Perception
	public int reqLevel;

	// Representations in text form.
	protected string reqString = null;
	protected string usageString = null;

	// Methods.
	public string GetReqInfo()
	{
		if (this.reqString == null)
		{
			// Only positive requirements are listed, each followed by a space; for example,
			// reqLevel 3 and reqSTR 5 give "Requirements: Level 3 STR 5 ".
			string r = string.Empty;
			if (this.reqLevel > 0)
				r += "Level " + this.reqLevel + " ";
			if (this.reqEND > 0)
				r += "END " + this.reqEND + " ";
			if (this.reqDEX > 0)
				r += "DEX " + this.reqDEX + " ";
			if (this.reqINT > 0)
				r += "INT " + this.reqINT + " ";
			if (this.reqSTR > 0)
				r += "STR " + this.reqSTR + " ";
			if (this.reqCHA > 0)
				r += "CHA " + this.reqCHA + " ";
			if (this.reqPER > 0)
				r += "PER " + this.reqPER + " ";
			// If no requirement is above zero, the text becomes "Requirements: None".
			if (r == string.Empty)
				r = "None";

			this.reqString = "Requirements: " + r;
		}

		return (this.reqString);
	}

	public virtual string GetUsageInfo ()
	{ return (string.Empty); }

	public virtual bool IsActive()
	{ return (this.active); }

	public virtual bool CanLearn (Character c)
	{
		// Every minimum must be met, and the first unmet one returns false.
		if (c.GetAbility(AbilityType.Strength) < this.reqSTR)
		{ return (false); }
		if (c.GetAbility(AbilityType.Intelligence) < this.reqINT)
		{ return (false); }
		if (c.GetAbility(AbilityType.Dexterity) < this.reqDEX)
		{ return (false); }
		if (c.GetAbility(AbilityType.Endurance) < this.reqEND)
		{ return (false); }
		if (c.GetAbility(AbilityType.Charisma) < this.reqCHA)
		{ return (false); }
		if (c.GetAbility(AbilityType.Perception) < this.reqPER)
		{ return (false); }
		if (c.GetLevel() < this.reqLevel)
		{ return (false); }

		return (true);
	}

	/// <summary>
	/// By default a skill can be unlearned only once it has been learned, and the base HasLearned
	/// always reports false.
	/// </summary>
	public virtual bool CanUnlearn (Character c)
	{ return (HasLearned (c)); }

	public virtual bool HasLearned (Character c)
	{ return (false); }

	public virtual void Learn (Player c)
	{ return; }

	public virtual void Unlearn (Player c)
	{ return; }
}
