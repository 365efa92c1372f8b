/*
 * Builds a static table of learnable skill, spell and attack entries from an XML string and serves
 * them by type, id and rank. Load parses each child N element under the root N element, creates
 * the matching Skill subclass, and fills in the active flag, category, title, texts, cooldown,
 * mana and stat requirements. Cooldown and mana are read from components under the player
 * character's Attacks, Spells and Skills children, so Player.Character and those children must
 * exist before Load runs. The GetSkill overloads look entries up with the same Type/Id/Rank key
 * that CreateSkill stores.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;

public class SkillEngine
{
	//
	// Static Members
	//

	private static Dictionary<string, Skill> skillTable = new Dictionary<string, Skill>();
	/// <summary>
	/// Set by the first Load, so later calls do nothing even when they pass different XML.
	/// </summary>
	private static bool isLoaded = false;


	//
	// Methods
	//

	public static void Load(string skillString)
	{
		if (!isLoaded)
		{
			StringReader sr = new StringReader(skillString);
			XmlDocument document = new XmlDocument();
			// With no resolver, external resources referenced by the XML are not fetched.
			document.XmlResolver = null;

			document.Load(sr);
			sr.Close();

			skillTable.Clear();
			isLoaded = true;

			XmlNode root = document.SelectSingleNode("N");    
			XmlNodeList nodes = root.SelectNodes("N");

			foreach (XmlNode node in nodes)
			{
				string type = node.Attributes["Type"].Value;
				string id = node.Attributes["Id"].Value;
				string rank = node.Attributes["Rank"].Value;                

				// create base skill type
				Skill skill = CreateSkill(type, id, rank);

				// check if active
				if (node.Attributes["Use"] != null)
				{
					// Any Use attribute, whatever its value, marks the entry active.
					skill.active = true;
				}

				// read category
				string category = node.Attributes["Category"].Value;
				// Category is an integer attribute cast straight to SkillClassificationType.
				skill.category = (SkillClassificationType) Convert.ToInt32(category);

				// read title
				skill.title = node.Attributes["Title"].Value;

				// read description
				XmlNode tmp = node.SelectSingleNode("Text");
				if (tmp != null)
				{
					skill.description = tmp.InnerText;
				}

				// read details
				tmp = node.SelectSingleNode("Detail");
				if (tmp != null)
				{
					skill.details = tmp.InnerText;
				}

				// read cooldown
				if (type == "Spell")
				{
					// Only spells read a mana cost; Attack and Skill entries get no mana value
					// here.
					skill.cooldown = GetSpellCooldown(id, rank);
					skill.mana = GetSpellManaCost(id, rank);
				}
				if (type == "Attack")
				{
					skill.cooldown = GetAttackCooldown(id, rank);
				}
				if (type == "Skill")
				{
					skill.cooldown = GetSkillCooldown(id, rank);
				}

				// read requirements
				XmlNode conditions = node.SelectSingleNode("C");  

				// A missing C element or a missing attribute leaves that requirement at 0.
				skill.reqLevel = GetRequirementValue(conditions, "LVL");
				skill.reqEND = GetRequirementValue(conditions, "END");
				skill.reqSTR = GetRequirementValue(conditions, "STR");
				skill.reqINT = GetRequirementValue(conditions, "INT");
				skill.reqDEX = GetRequirementValue(conditions, "DEX");
				skill.reqCHA = GetRequirementValue(conditions, "CHA");
				skill.reqPER = GetRequirementValue(conditions, "PER");
			}
		}
	}

	private static Skill CreateSkill(string type, string sid, string srank)
	{
		Skill skill = null;

		int id = Convert.ToInt32(sid);
		int rank = Convert.ToInt32(srank);

		if (type == "Spell")
		{
			skill = new SkillSpell((SpellType) id, rank);
		}
		else if (type == "Attack")
		{
			skill = new SkillAttack((AttackType) id, rank);
		}
		else if (type == "Skill")
		{
			skill = new SkillBasic((SkillType) id, rank);
		}

		// Keys look like Spell/4/2; Dictionary.Add throws on a repeated Type/Id/Rank triple.
		string index = GetSkillKey(type, id, rank);
		skillTable.Add(index, skill);

		return skill;
	}

	public static Skill GetSkill(SkillType skill, int rank)
	{
		string key = GetSkillKey("Skill", (int) skill, rank);

		// The indexer throws KeyNotFoundException if Load has not added this type and rank.
		return skillTable[key];
	}

	public static Skill GetSkill(SpellType spell, int rank)
	{
		string key = GetSkillKey("Spell", (int) spell, rank);

		return skillTable[key];
	}

	public static Skill GetSkill(AttackType attack, int rank)
	{
		string key = GetSkillKey("Attack", (int) attack, rank);

		return skillTable[key];
	}

	/// <summary>
	/// The id is the enum's integer value, so the key matches the one CreateSkill built from the
	/// parsed XML number.
	/// </summary>
	private static string GetSkillKey(string type, int id, int rank)
	{
		return (type + "/" + id + "/" + rank);
	}

	private static int GetRequirementValue(XmlNode node, string name)
	{
		int value = 0;

		if (node != null)
		{
			if (node.Attributes[name] != null)
			{
				string temp = node.Attributes[name].Value;
				if (temp != null)
				{
					// Convert.ToInt32 throws FormatException on non-numeric text.
					value = Convert.ToInt32(temp);
				}
			}
		}

		return value;
	}

	private static float GetAttackCooldown(string id, string rank)
	{
		float cooldown = 0;

		// determine attack
		AttackType attack = (AttackType) Convert.ToInt32(id);
		int level = Convert.ToInt32(rank);
		
		Transform attacksRoot = Player.Character.transform.FindChild("Attacks");
		int count = attacksRoot.childCount;

		// Scans each child for an Attack component that matches both type and rank; the first
		// match wins, and no match leaves the cooldown at 0.
		for (int i = 0; i < count; i++)
		{
			Attack script = (Attack) attacksRoot.GetChild(i).GetComponent(typeof(Attack));
			if (script.GetAttackType() == attack)
			{
				if (script.GetAttackRank() == level)
				{
					cooldown = script.GetCooldownTime();
					break;
				}
			}
		}

		return cooldown;
	}

	private static float GetSpellCooldown(string id, string rank)
	{
		float cooldown = 0;

		// determine spell
		SpellType spell = (SpellType) Convert.ToInt32(id);
		int level = Convert.ToInt32(rank);
		
		Transform spellsRoot = Player.Character.transform.FindChild("Spells");
		int count = spellsRoot.childCount;
		for (int i = 0; i < count; i++)
		{
			Spell script = (Spell) spellsRoot.GetChild(i).GetComponent(typeof(Spell));
			if (script.GetSpellType() == spell)
			{
				if (script.GetSpellRank() == level)
				{
					cooldown = script.GetCooldownTime();
					break;
				}
			}
		}

		return cooldown;
	}

	private static float GetSkillCooldown(string id, string rank)
	{
		float cooldown = 0;

		// determine skill
		SkillType skill = (SkillType) Convert.ToInt32(id);

		// Active skill cooldowns do not depend on rank: the first SkillActive of the type gives
		// the cooldown for every rank.
		Transform skillsRoot = Player.Character.transform.FindChild("Skills");
		int count = skillsRoot.childCount;
		for (int i = 0; i < count; i++)
		{
			SkillActive script = (SkillActive) skillsRoot.GetChild(i).GetComponent(typeof(SkillActive));
			if (script.GetSkillType() == skill)
			{
				cooldown = script.GetCooldownTime();
				break;
			}
		}

		return cooldown;
	}

	private static int GetSpellManaCost(string id, string rank)
	{
		int cost = 0;

		// determine spell
		SpellType spell = (SpellType) Convert.ToInt32(id);
		int level = Convert.ToInt32(rank);
		
		Transform spellsRoot = Player.Character.transform.FindChild("Spells");
		int count = spellsRoot.childCount;
		// Same search as GetSpellCooldown, but it returns the spell's mana cost, or 0 if no spell
		// matches.
		for (int i = 0; i < count; i++)
		{
			Spell script = (Spell) spellsRoot.GetChild(i).GetComponent(typeof(Spell));
			if (script.GetSpellType() == spell)
			{
				if (script.GetSpellRank() == level)
				{
					cost = script.GetSpellManaCost();
					break;
				}
			}
		}

		return cost;
	}
}
