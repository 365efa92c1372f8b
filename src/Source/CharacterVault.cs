/*
 * Holds a list of ready-made player characters, read once from an XML string, and applies one of
 * them to the player. Load fills a static table keyed 0, 1, 2… in document order, and Count and
 * Get read that table. Play copies the chosen entry's names, then for keys 0 to 4 sets a
 * hard-coded appearance, abilities, skills, attacks, spells and action bar slots. Load must run
 * before Get or Play, since the table starts empty.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class CharacterVault
{
    /// <summary>
    /// Keys are positions in the XML, so the first child element is key 0, and Play's n == 0 preset
    /// is applied to it.
    /// </summary>
    private static Dictionary<int, CharacterVaultEntry> vaultTable
        = new Dictionary<int, CharacterVaultEntry>();

    public static void Load(string vaultString)
    {
        // A second call after a successful load is ignored, even with different XML; if
        // XmlDocument.Load throws, the flag stays false and a later call parses again.
        if (!isLoaded)
        {
            StringReader reader = new StringReader(vaultString);
            XmlDocument vaultDocument = new XmlDocument();
            vaultDocument.Load(reader);
            reader.Close();

            // reset the table and set the load flag
            vaultTable.Clear();
            // The flag is set before any entry is read, so an exception while reading entries
            // still leaves Load marked as done with the entries read up to that point.
            isLoaded = true;

            int n = 0;
            // Selects the root element named N, then its direct child elements named N; each child
            // becomes one entry.
            XmlNode vaults = vaultDocument.SelectSingleNode("N");
            XmlNodeList vaultNodes = vaults.SelectNodes("N");
            foreach (XmlNode entry in vaultNodes)
            {
                CharacterVaultEntry myEntry = new CharacterVaultEntry();
                // FN and LN are required: a missing attribute makes the indexer return null, and
                // reading .Value then throws.
                myEntry.firstName = entry.Attributes["FN"].Value;
                myEntry.lastName = entry.Attributes["LN"].Value;

                // text (optional)
                XmlNode myText = entry.SelectSingleNode("Text");
                // Text and Detail are optional child elements; when absent, description and
                // background keep their default values.
                if (myText != null)
                {
                    myEntry.description = myText.InnerText;
                }

                // detail (optional)
                XmlNode myDetail = entry.SelectSingleNode("Detail");
                if (myDetail != null)
                {
                    myEntry.background = myDetail.InnerText;
                }

                // n counts only the entries stored so far, so keys stay contiguous from 0 to Count
                // - 1.
                vaultTable[n] = myEntry;
                n++;
            }
        }
    }

    private static bool isLoaded = false;

    /// <summary>
    /// Number of entries loaded; 0 before Load has run.
    /// </summary>
    public static int Count { get { return vaultTable.Count; } }

    /// <summary>
    /// A key outside 0 to Count - 1 makes the Dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public static CharacterVaultEntry Get(int n)
    {
        return vaultTable[n];
    }

    /// <summary>
    /// Applies entry n to Player.Character and the HUD action bar. Get runs after the two point
    /// calls, so an unknown n throws only after those calls have already been made.
    /// </summary>
    public static void Play(int n)
    {
        // Both point calls pass -100 before any preset runs; the preset blocks then set abilities
        // and learn skills, attacks and spells with a second argument of 1.
        Player.Character.ApplyAbilityPoints(-100);
        Player.Character.ApplySkillPoints(-100);
        CharacterVaultEntry myEntry = Get(n);
        Player.Character.firstName = myEntry.firstName;
        Player.Character.lastName = myEntry.lastName;

        // Each preset sets the six abilities to values that add up to 35, here 6 + 6 + 6 + 4 + 5 +
        // 8 = 35, and each places Heal at action bar position 0, 5.
        if (n == 0)
        {
            Player.Character.SetAppearance(GenderType.Male, SkinColorType.White, HairColorType.Brown, "bald");
            Player.Character.SetAbility(AbilityType.Charisma, 6);
            Player.Character.SetAbility(AbilityType.Dexterity, 6);
            Player.Character.SetAbility(AbilityType.Endurance, 6);
            Player.Character.SetAbility(AbilityType.Intelligence, 4);
            Player.Character.SetAbility(AbilityType.Perception, 5);
            Player.Character.SetAbility(AbilityType.Strength, 8);
            Player.Character.ActionLearnSkill(SkillType.Toughness, 1);
            Player.Character.ActionLearnSkill(SkillType.Intimidate, 1);
            Player.Character.ActionLearnSkill(SkillType.Sword, 1);
            Player.Character.ActionLearnAttack(AttackType.MightyBlow, 1);
            Player.Character.ActionLearnAttack(AttackType.Rage, 1);
            Player.HUD.ActionBar.SetAttack(AttackType.MightyBlow, 0, 0);
            Player.HUD.ActionBar.SetAttack(AttackType.Rage, 0, 1);
            Player.HUD.ActionBar.SetSpell(SpellType.Heal, 0, 5);
        }

        if (n == 1)
        {
            Player.Character.SetAppearance(GenderType.Female, SkinColorType.White, HairColorType.Red, "braids");
            Player.Character.SetAbility(AbilityType.Charisma, 5);
            Player.Character.SetAbility(AbilityType.Dexterity, 8);
            Player.Character.SetAbility(AbilityType.Endurance, 5);
            Player.Character.SetAbility(AbilityType.Intelligence, 6);
            Player.Character.SetAbility(AbilityType.Perception, 6);
            Player.Character.SetAbility(AbilityType.Strength, 5);
            Player.Character.ActionLearnSkill(SkillType.Knife, 1);
            Player.Character.ActionLearnSkill(SkillType.Stealth, 1);
            Player.Character.ActionLearnSkill(SkillType.Unlock, 1);
            Player.Character.ActionLearnSkill(SkillType.Untrap, 1);
            Player.Character.ActionLearnAttack(AttackType.Cripple, 1);
            Player.HUD.ActionBar.SetSkill(SkillType.Stealth, 0, 0);
            Player.HUD.ActionBar.SetAttack(AttackType.Cripple, 0, 1);
            Player.HUD.ActionBar.SetSpell(SpellType.Heal, 0, 5);
        }

        if (n == 2)
        {
            Player.Character.SetAppearance(GenderType.Female, SkinColorType.Brown, HairColorType.Brown, "cleo");
            Player.Character.SetAbility(AbilityType.Charisma, 6);
            Player.Character.SetAbility(AbilityType.Dexterity, 6);
            Player.Character.SetAbility(AbilityType.Endurance, 6);
            Player.Character.SetAbility(AbilityType.Intelligence, 8);
            Player.Character.SetAbility(AbilityType.Perception, 5);
            Player.Character.SetAbility(AbilityType.Strength, 4);
            Player.Character.ActionLearnSkill(SkillType.Gifted, 1);
            Player.Character.ActionLearnSkill(SkillType.Persuade, 1);
            Player.Character.ActionLearnSpell(SpellType.Fire, 1);
            Player.Character.ActionLearnSpell(SpellType.Earth, 1);
            Player.Character.ActionLearnSpell(SpellType.Shield, 1);
            Player.HUD.ActionBar.SetSpell(SpellType.Fire, 0, 2);
            Player.HUD.ActionBar.SetSpell(SpellType.Earth, 0, 3);
            Player.HUD.ActionBar.SetSpell(SpellType.Shield, 0, 4);
            Player.HUD.ActionBar.SetSpell(SpellType.Heal, 0, 5);
        }

        if (n == 3)
        {
            Player.Character.SetAppearance(GenderType.Male, SkinColorType.Black, HairColorType.Black, "corn");
            Player.Character.SetAbility(AbilityType.Charisma, 7);
            Player.Character.SetAbility(AbilityType.Dexterity, 5);
            Player.Character.SetAbility(AbilityType.Endurance, 6);
            Player.Character.SetAbility(AbilityType.Intelligence, 5);
            Player.Character.SetAbility(AbilityType.Perception, 6);
            Player.Character.SetAbility(AbilityType.Strength, 6);
            Player.Character.ActionLearnSkill(SkillType.Club, 1);
            Player.Character.ActionLearnSkill(SkillType.Shield, 1);
            Player.Character.ActionLearnSkill(SkillType.Barter, 1);
            Player.Character.ActionLearnSkill(SkillType.Lucky, 1);
            Player.Character.ActionLearnSpell(SpellType.Curse, 1);
            Player.HUD.ActionBar.SetSpell(SpellType.Curse, 0, 4);
            Player.HUD.ActionBar.SetSpell(SpellType.Heal, 0, 5);
        }

        // Last preset: any n above 4 skips every block, so such an entry changes only the names
        // and gets the two point calls.
        if (n == 4)
        {
            Player.Character.SetAppearance(GenderType.Male, SkinColorType.Brown, HairColorType.Brown, "short");
            Player.Character.SetAbility(AbilityType.Charisma, 5);
            Player.Character.SetAbility(AbilityType.Dexterity, 6);
            Player.Character.SetAbility(AbilityType.Endurance, 5);
            Player.Character.SetAbility(AbilityType.Intelligence, 6);
            Player.Character.SetAbility(AbilityType.Perception, 8);
            Player.Character.SetAbility(AbilityType.Strength, 5);
            Player.Character.ActionLearnSkill(SkillType.Bow, 1);
            Player.Character.ActionLearnSkill(SkillType.Trap, 1);
            Player.Character.ActionLearnAttack(AttackType.Flurry, 1);
            Player.Character.ActionLearnAttack(AttackType.PreciseStrike, 1);
            Player.Character.ActionLearnSpell(SpellType.Earth, 1);
            Player.HUD.ActionBar.SetSkill(SkillType.Trap, 0, 0);
            Player.HUD.ActionBar.SetAttack(AttackType.Flurry, 0, 2);
            Player.HUD.ActionBar.SetAttack(AttackType.PreciseStrike, 0, 3);
            Player.HUD.ActionBar.SetSpell(SpellType.Earth, 0, 4);
            Player.HUD.ActionBar.SetSpell(SpellType.Heal, 0, 5);
        }
    }
}
