/*
 * Keeps game-wide statistics in static fields that gameplay code updates through the Peg methods,
 * some of which also unlock achievements through AchievementEngine. OnSaveData packs every field
 * into a ByteStream stored under the "_Stats" key. OnLoadData clears the fields and then reads
 * them back in the same order, so the write and read sequences must stay aligned. Clear resets
 * every field to zero or an empty string.
 */
using UnityEngine;

public class Stats
{
    /// <summary>
    /// Counts Enemy kills; only the Enemy overload of PegDeath increments it, and a null enemy is
    /// ignored there.
    /// </summary>
    private static int numberOfKills=0;
	private static string mostPowerfulKillName = string.Empty;
	private static int mostPowerfulKillLevel=0;
	private static int mostPowerfulKillHp=0;
	
	public static int NumberOfKills
	{
		get {
			
			return numberOfKills;
		}
	}
	
	public static string MostPowerfulKill
	{
		get {return mostPowerfulKillName;}
	}
	
	public static void PegDeath(Enemy enemy)
	{
		if(enemy != null)
		{
			numberOfKills++;
			// A kill replaces the record when its level is higher, or when the level is equal and
			// its max health is at least as high. For example, a record of level 5 with 40 HP is
			// replaced by a level 5 enemy with 40 HP, so ties go to the latest kill.
			if((enemy.level > mostPowerfulKillLevel) || ((enemy.level == mostPowerfulKillLevel) && (enemy.GetMaxHealthPoints() >= mostPowerfulKillHp)) )
			{
				mostPowerfulKillLevel = enemy.level;
				mostPowerfulKillHp = enemy.GetMaxHealthPoints();
				mostPowerfulKillName = enemy.DisplayName;
			}
		}
	}
	
	private static int mostDamage=0;
	private static string mostDamageName = string.Empty;
	
	public static int MostDamageAmount
	{
		get {
			return mostDamage;
		}
	}
	
	public static string MostDamageCreature
	{
		get {
			return mostDamageName;
		}
	}
	
	public static void PegDamage(Enemy enemy, int amount)
	{
		if(enemy != null)
		{
			// The comparison is strictly greater, so a hit equal to the record keeps the earlier
			// creature's name.
			if(amount > mostDamage)
			{
				mostDamage = amount;
				mostDamageName = enemy.DisplayName;
			}
			// This check is independent of the record, so any single hit of 30 or more unlocks
			// AC109.
			if(amount >= 30) { AchievementEngine.Add("AC109"); }
		}
	}


	private static int numCompanionDeaths=0;
	public static int CompanionDeaths
	{
		get {return numCompanionDeaths;}
	}
	
	public static void PegDeath(Companion companion)
	{
		numCompanionDeaths ++;
	}
	
	private static int numPetDeaths=0;
	public static int PetDeaths
	{
		get {return numPetDeaths;}
	}
	
	public static void PegDeath(Pet pet)
	{
		numPetDeaths ++;
	}
	
	private static int chestsUnlocked=0;
	public static int ChestsUnlocked
	{
		get {return chestsUnlocked;}
	}
	public static void PegUnlockChest(Container chest)
	{
		chestsUnlocked ++;
	}
	
	private static int trapsDisarmed =0;
	public static int TrapsDisarmed
	{
		get {return trapsDisarmed;}
	}
	public static void PegTrapDisarm(Trap trap)
	{
		trapsDisarmed ++;
	}
	
	private static int questsCompleted = 0;
	public static int QuestsCompleted
	{
		get {return questsCompleted;}
	}
	
	public static void PegQuestCompleted()
	{
		questsCompleted ++;
	}
	
	private static int areasEntered = 0;
	/// <summary>
	/// Holds entered area names, each followed by "|" (for example "Town|Cave|"). It lets each area
	/// be counted once and is saved as a single string.
	/// </summary>
	private static string areasEnteredList = string.Empty;
	public static int AreasEntered
	{
		get {return areasEntered;}
	}
	
	public static void PegAreaEnter(string areaName)
	{
		string areaAndMarker =  areaName + "|";
		// Entering the same name again finds its marked copy and changes nothing.
		if(!areasEnteredList.Contains(areaAndMarker))
		{
			areasEnteredList += areaAndMarker;
			areasEntered ++;
			
			// Runs each time a new area is added once the count reaches Constants.NUM_AREAS.
			if (areasEntered >= Constants.NUM_AREAS) { AchievementEngine.Add("AC101"); }
		}
	}
	
	private static int secretsFound = 0;
	public static int SecretsFound
	{
		get {return secretsFound;}
	}
	public static void PegSecret()
	{
		secretsFound ++;
	}

	public static void PegSkillLearned(SkillType type, int rank)
	{
		int max = Rules.GetMaximumSkillRank();
		// Achievements are checked only when the learned rank equals the maximum exactly.
		if(rank == max)
		{
			if(type == SkillType.Axe) { AchievementEngine.Add("AC106");}
			if(type == SkillType.Bow) { AchievementEngine.Add("AC105");}
			if(type == SkillType.Sword) { AchievementEngine.Add("AC104");}
			if(type == SkillType.Knife) { AchievementEngine.Add("AC107");}
			
			// This runs whichever skill just reached the maximum, so the last of these four to
			// reach it completes the set.
			if(
				(Player.Character.GetSkillRank(SkillType.Stealth) == max)
				&& (Player.Character.GetSkillRank(SkillType.Evasion) == max)
				&& (Player.Character.GetSkillRank(SkillType.Unlock) == max)
				&& (Player.Character.GetSkillRank(SkillType.Untrap) == max)
			)
			{
				AchievementEngine.Add("AC103");
			}
			
			if(
				(Player.Character.GetSkillRank(SkillType.Barter) == max)
				&& (Player.Character.GetSkillRank(SkillType.Intimidate) == max)
				&& (Player.Character.GetSkillRank(SkillType.Persuade) == max)
			)
			{
				AchievementEngine.Add("AC102");
			}
		}
	}
	
	public static void PegSkillLearned(SpellType type, int rank)
	{
		// Spell ranks are compared against the same maximum that skills use.
		int max = Rules.GetMaximumSkillRank();
		if(rank == max)
		{
			if(
				(Player.Character.GetSpellRank(SpellType.Curse) == max)
				&& (Player.Character.GetSpellRank(SpellType.Earth) == max)
				&& (Player.Character.GetSpellRank(SpellType.Fire) == max)
				&& (Player.Character.GetSpellRank(SpellType.Heal) == max)
				&& (Player.Character.GetSpellRank(SpellType.Ice) == max)
				&& (Player.Character.GetSpellRank(SpellType.Shield) == max)
			)
			{
				AchievementEngine.Add("AC100");
			}
		}
	}
	
	/// <summary>
	/// Accepts attack-type ranks without recording anything.
	/// </summary>
	public static void PegSkillLearned(AttackType type, int rank)
	{
	}
	
	private static int coinsFound = 0;
	public static int CoinsFound
	{
		get {return coinsFound;}
	}
	
	public static void PegCoinsFound(int coins)
	{
		coinsFound += coins;
		// Tests the character's current coin total rather than the accumulated coinsFound.
		if(Player.Character.Coins >= 250000) { AchievementEngine.Add("AC110"); }
	}
	
	private static int pickPocketsSuccess=0;
	public static int PickPocketSuccess
	{
		get{return pickPocketsSuccess;}
	}
	
	public static void PegPickPocketSuccess()
	{
		pickPocketsSuccess ++;
	}
	
	public static string PlayTime
	{
		get {return Clock.GetPlayTime();}
	}
	
	public static void OnSaveData()
	{
		ByteStream writer = new ByteStream();
		writer.WriteInt(numberOfKills);
		writer.WriteString(mostPowerfulKillName);
		writer.WriteInt(mostPowerfulKillLevel);
		writer.WriteInt(mostPowerfulKillHp);
        writer.WriteInt(mostDamage);
		writer.WriteString(mostDamageName);
		writer.WriteInt(secretsFound);
		
		writer.WriteInt(chestsUnlocked);
		writer.WriteInt(trapsDisarmed);
		writer.WriteInt(areasEntered);
		writer.WriteString(areasEnteredList);
		writer.WriteInt(questsCompleted);
		
		writer.WriteInt(coinsFound);
		writer.WriteInt(pickPocketsSuccess);
		writer.WriteInt(numPetDeaths);
		writer.WriteInt(numCompanionDeaths);
		
		// Reserved but unused ints
		writer.WriteInt(0);
		writer.WriteInt(0);
		writer.WriteInt(0);
		writer.WriteInt(0);
		writer.WriteInt(0);
        Game.SetObjectData("_Stats", writer.ToArray());
	}
	
	public static void OnLoadData()
	{
		// Resetting first means a save without a "_Stats" record loads as zeros and empty strings
		// instead of keeping the previous session's values.
		Clear();
		int unused;
		byte[] buffer;
		if (Game.GetObjectData(null, "_Stats", out unused,out buffer))
		{
			// Reads the fields in exactly the order OnSaveData writes them; the five reserved
			// trailing ints are left unread.
			ByteStream reader = new ByteStream(buffer);
			numberOfKills = reader.ReadInt();
			mostPowerfulKillName = reader.ReadString();
			mostPowerfulKillLevel = reader.ReadInt();
			mostPowerfulKillHp = reader.ReadInt();
            mostDamage = reader.ReadInt();
            mostDamageName = reader.ReadString();
			secretsFound = reader.ReadInt();
			
			chestsUnlocked = reader.ReadInt();
			trapsDisarmed = reader.ReadInt();
			areasEntered = reader.ReadInt();
			areasEnteredList = reader.ReadString();
			questsCompleted = reader.ReadInt();
			
			coinsFound = reader.ReadInt();
			pickPocketsSuccess = reader.ReadInt();
			numPetDeaths =reader.ReadInt();
			numCompanionDeaths = reader.ReadInt();
		}
	}
	
	public static void Clear()
	{
		numberOfKills=0;
		mostPowerfulKillName = string.Empty;
		mostPowerfulKillLevel=0;
		mostPowerfulKillHp=0;
		mostDamage = 0;
		mostDamageName = string.Empty;
		secretsFound = 0;
		chestsUnlocked=0;
		trapsDisarmed =0;
		questsCompleted = 0;
		areasEntered = 0;
		areasEnteredList = string.Empty;
		coinsFound = 0;
		pickPocketsSuccess=0;
		numPetDeaths=0;
		numCompanionDeaths=0;
	}
}
