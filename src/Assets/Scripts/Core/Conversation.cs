/*
 * A Unity component that supplies the conditions and actions a conversation can invoke on the
 * object it is attached to. Condition methods (CNC_ prefix) do not return a value: each stores its
 * outcome in conditionResult, so a condition must run before GetConditionResult is read. Action
 * methods (CNA_ prefix) change inventory, coins, companions, pets, counters, screen fades and
 * world objects through the game's static services. Arguments arrive as one string, and methods
 * that need several values split it on the pipe character with GetParameter. The two coroutines
 * hold ConversationEngine.Paused true while a screen fade plays.
 */
using UnityEngine;
using System.Collections;

public class Conversation : MonoBehaviour
{
    // Counter Variable Base Name
    const string counterBaseName = "_CC";

    // Conversation Properties
    public TextAsset    ConversationFile;               // XML Input File
    public string       greeting;                       // Greeting For Debugging
    public bool         FacePlayer = true;              // Face Player Flag
    public float        CameraHeight = 1.0f;            // Height of Conversation Camera

    // Condition and Action Methods ==================================================================================

    #region Conditions

    // Condition Helper
    private bool conditionResult;                       // Condition Result

    // Tally Function For Testing Conditions
    public bool GetConditionResult()
    { 
        // Returns whatever the most recently run condition method stored; the field keeps its
        // value between calls and starts as false.
        return conditionResult; 
    }    

    // CNC_HasItem
    public void CNC_HasItem(string s)
    {
        // The whole argument is one item name; no pipe splitting here.
        conditionResult = Player.Inventory.ContainsItem(s);
    }

    // CNC_HasItems
    public void CNC_HasItems(string s)          
    {
        // Expects "item|count", e.g. "Apple|3": param1 is "Apple", param2 is "3", and the result
        // is true when the inventory holds at least three. Without a count, param2 is null and
        // int.Parse throws.
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        int count = int.Parse(param2);
        conditionResult = ( Player.Inventory.CountItems(param1) >= count );
    }

    // CNC_HasSomeItems
    public void CNC_HasSomeItems(string s)
    {
        // Reset first so that a list with no owned item leaves the result false.
        conditionResult = false;

        int index = 1;

        // Index runs from 1 to 9, so at most nine names are checked. For "A|B|C" it checks A, B
        // and C, then index 4 returns null and the loop stops.
        while (index < 10)
        {
            string param = GetParameter(s, index++);

            // GetParameter returns null once the index passes the last token, which ends the list
            // early.
            if (param == null)
                break;

            if (Player.Inventory.ContainsItem(param))
            {
                conditionResult = true;
                break;
            }
        }
    }

    // CNC_HasEquipped
    public void CNC_HasEquipped(string s) 
    {
        // Start false; any one of the six equipment slots whose object name equals s sets it true,
        // and empty slots are skipped.
        conditionResult = false;

        // Shield
        if ((Player.Character.Shield != null) && (Player.Character.Shield.name == s))
            conditionResult = true;

        // Weapon
        if ((Player.Character.Weapon != null) && (Player.Character.Weapon.name == s))
            conditionResult = true;

        // Ring
        if ((Player.Character.Ring != null) && (Player.Character.Ring.name == s))
            conditionResult = true;

        // Necklace
        if ((Player.Character.Necklace != null) && (Player.Character.Necklace.name == s))
            conditionResult = true;

        // Armour
        if ((Player.Character.Armour != null) && (Player.Character.Armour.name == s))
            conditionResult = true;

        // Helm
        if ((Player.Character.Helm != null) && (Player.Character.Helm.name == s))
            conditionResult = true;
    }

    // CNC_HasCoins
    public void CNC_HasCoins(string coins)        
    {
        // Plain integer argument; true when the player has at least that many coins.
        int numCoins = int.Parse(coins);
        conditionResult = (Player.Character.Coins >= numCoins);
    }

    // CNC_HasCompanion
    public void CNC_HasCompanion(string name)   
    {
        conditionResult = false;

        // Only the current party companion is checked, so with no companion the result stays
        // false.
        if (Party.Companion != null)
            conditionResult = (Party.Companion.name == name);
    }

    // CNC_HasInfluence
    public void CNC_HasInfluence(string s)  
    {
        // Expects "companionName|minimum". Unlike CNC_HasCompanion, the companion need not be in
        // the party.
        conditionResult = false;

        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        int value = int.Parse(param2);

        // A leading "/" makes GameObject.Find search only root objects of the scene hierarchy.
        GameObject companionObject = GameObject.Find("/" + param1);

        if (companionObject != null)
        {
            Companion companion = (companionObject.GetComponent(typeof(Companion))) as Companion;

            if (companion != null)
                conditionResult = (companion.Influence >= value);
        }            
    }

    // CNC_HasInterjection
    public void CNC_HasInterjection(string s)   
    {
        conditionResult = false;

        // The companion is found by this conversation object's own name, and the result is true
        // only when its current interjection equals the given index.
        int index = int.Parse(s);

        Companion companion = Script.GetCompanion(gameObject.name);

        if (companion != null)
            conditionResult = (companion.InterjectionCurrent == index);

    }

    // CNC_IsMale
    public void CNC_IsMale()
    {
        conditionResult = (Player.Character.gender == GenderType.Male);
    }

    // CNC_IsFemale
    public void CNC_IsFemale()
    {
        conditionResult = (Player.Character.gender == GenderType.Female);
    }

    // CNC_SkillPersuade
    public void CNC_SkillPersuade(string rank)
    {
        int skillRank = int.Parse(rank);
        conditionResult = (Player.Character.GetSkillRank(SkillType.Persuade) >= skillRank);
    }

    // CNC_SkillIntimidate
    public void CNC_SkillIntimidate(string rank)
    {
        int skillRank = int.Parse(rank);
        conditionResult = (Player.Character.GetSkillRank(SkillType.Intimidate) >= skillRank);
    }

    // CNC_SkillUnlock
    public void CNC_SkillUnlock(string rank)
    {
        // The companion is checked first and the player second, so either one reaching the rank is
        // enough. Example: companion rank 3, player rank 1, required "2" gives true from the
        // companion.
        int skillRank = int.Parse(rank);

        // Check Companion First
        if (Party.Companion != null && Party.Companion.GetSkillRank(SkillType.Unlock) >= skillRank)
        {            
            conditionResult = true;
            return;
        }

        // Check Character Second
        conditionResult = (Player.Character.GetSkillRank(SkillType.Unlock) >= skillRank);   
    }

    // CNC_AbilityCharisma
    public void CNC_AbilityCharisma(string rank)
    {
        int abilityRank = int.Parse(rank);
        conditionResult = (Player.Character.GetAbility(AbilityType.Charisma) >= abilityRank);
    }

    // CNC_StoreContainsItem
    public void CNC_StoreContainsItem(string s)
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);
        
        // Both pipe-separated values are passed in order to Script.StoreContainsItem, which
        // decides the outcome.
        conditionResult = Script.StoreContainsItem(param1, param2);
    }   

    // CNC_Random
    public void CNC_Random(string percent)
    {        
        int chance = int.Parse(percent);
        // Random.Range with integers excludes the upper bound, so the roll is 0 to 99. "25" is
        // true for 25 of the 100 values, "0" is never true and "100" is always true.
        conditionResult = (Random.Range(0, 100) < chance);
    }  

    // CNC_False
    public void CNC_False()
    {
        conditionResult = false;
    }

    // CNC_DiceGameWon
    public void CNC_DiceGameWon()
    {        
        // Won, lost and draw share one test: the last game result is positive, negative or zero,
        // counted only after the game is over.
        conditionResult = false;

        DiceWindow window = Player.Character.GetComponent(typeof(DiceWindow)) as DiceWindow;

        if (window != null)
        {
            conditionResult = window.IsGameOver() && (window.GetLastGameResult() > 0);
        }
    }   

    // CNC_DiceGameLost
    public void CNC_DiceGameLost()
    {
        conditionResult = false;

        DiceWindow window = Player.Character.GetComponent(typeof(DiceWindow)) as DiceWindow;

        if (window != null)
        {
            conditionResult = window.IsGameOver() && (window.GetLastGameResult() < 0);
        }
    }

    // CNC_DiceGameDraw
    public void CNC_DiceGameDraw()
    {
        conditionResult = false;

        DiceWindow window = Player.Character.GetComponent(typeof(DiceWindow)) as DiceWindow;

        if (window != null)
        {
            conditionResult = window.IsGameOver() && (window.GetLastGameResult() == 0);
        }
    }

    // CNC_InHideout
    public void CNC_InHideout()
    {
        // True only while the loaded level's name equals this fixed scene name.
        conditionResult = (Application.loadedLevelName == "AR1301");
    }

    // CNC_CounterEquals
    public void CNC_CounterEquals(string s)       
    {
        // Expects "counterName|value". Counters live in the PlotTable under counterBaseName, the
        // same place CNA_CounterClear and CNA_CounterIncrement write.
        string counterName = GetParameter(s, 1);
        string param = GetParameter(s, 2);

        int value = int.Parse(param);

        int current = PlotTable.GetPlotFlag(counterBaseName, counterName);

        conditionResult = (current == value);
    }

    // CNC_LevelBelow
    public void CNC_LevelBelow(string s)        
    {
        // Strict less-than, so "5" is true for levels 1 to 4.
        int level = int.Parse(s);
        conditionResult = (Player.Character.GetLevel() < level);

    }

    #endregion

    #region Actions

    // Action Methods
    public void CNA_AddCodex(string s)          
    {
        // Expects "key|value" for the codex entry; CNA_AddJournal uses the same format for the
        // journal.
        string key = GetParameter(s, 1);
        string val = GetParameter(s, 2);
        CodexEngine.AddCodexEntry(key, val);
    }

    public void CNA_AddJournal(string s)       
    {
        string key = GetParameter(s, 1);
        string val = GetParameter(s, 2);
        JournalEngine.AddJournalEntry(key, val);
    }

    public void CNA_GiveItem(string s)         
    {
        // give player a reward
        Script.PlayerGiveItem(s);
    }

    public void CNA_TakeItem(string s)          
    {
        // take from player
        Script.PlayerTakeItem(s);
    }

    /// <summary>
    /// Expects "item|count"; one item is taken per loop pass, and a count of zero or less takes
    /// nothing.
    /// </summary>
    public void CNA_TakeItems(string s)         
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        int n = int.Parse(param2);

        for (int i = 0; i < n; i++)
            Player.Inventory.TakeInventoryItem(param1);
    }

    /// <summary>
    /// Sells every copy of an item at a unit price given as "item|price". With price 10 and three
    /// copies, all three are removed and 30 coins are paid. A price of zero or less, or no copies
    /// held, does nothing.
    /// </summary>
    public void CNA_BuyItem(string s)           
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        int value = int.Parse(param2);

        if (value > 0)
        {
            // The count is taken before removal because the payment uses it after the loop has
            // emptied the stack.
            int n = Player.Inventory.CountItems(param1);

            if (n > 0)
            {
                while (Player.Inventory.ContainsItem(param1))
                    Player.Inventory.TakeInventoryItem(param1);

                Player.Character.ApplyCoins(value * n);
                // This message goes through ConversationEngine.Message, while CNA_GiveCoins uses
                // the HUD status line.
                ConversationEngine.Message = "Received: " + Money.ToString(value * n);
                ConversationEngine.MessageColor = Color.yellow;
            }
        }
    }

    public void CNA_DropItem(string s)          
    {
        // Drop item at given object location
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);     
        Script.DropItem(param1, param2);
    }

    public void CNA_GiveCoins(string coins)     
    {
        int num = int.Parse(coins);

        // Only positive amounts are applied; zero or a negative value does nothing.
        if (num > 0)
        {
            Player.Character.ApplyCoins(num);
            Player.HUD.DisplayStatusMessage("Received: " + Money.ToString(num));
        }
    }

    public void CNA_TakeCoins(string coins)    
    {
        int num = int.Parse(coins);

        if (num > 0)
        {
            // Coins are removed by passing a negated amount to ApplyCoins.
            Player.Character.ApplyCoins(-num);
            Player.HUD.DisplayStatusMessage("Lost: " + Money.ToString(num));
        }
    }

    public void CNA_GiveXP(string s)  
    {
        int num = int.Parse(s);

        if (num > 0)
        {
            Player.Character.ApplyExperiencePoints(num);
        }   
    }

    public void CNA_OpenStore(string s)         
    {        
        // The store is found among root objects by name. The conversation is aborted before the
        // store opens, and nothing happens if either the object or its Store component is missing.
        GameObject storeObj = GameObject.Find("/" + s);

        if (storeObj != null)
        {
            Store store = (storeObj.GetComponent(typeof(Store))) as Store;

            if (store != null)
            {  
                ConversationWindow window = Player.Character.GetComponent(typeof(ConversationWindow)) as ConversationWindow;
                window.Abort();

                store.Open(Player.Object);
            }
        }
    }

    public void CNA_CompanionJoin(string s)     
    {
        // A companion joins only when the party has none, so an existing companion is never
        // replaced.
        if (Party.Companion == null)
        {
            GameObject party = GameObject.Find("/" + s);

            if (party != null)
            {
                Companion companion = (party.GetComponent(typeof(Companion))) as Companion;

                if (companion != null)
                    Party.Companion = companion;
            }
        }
    }

    public void CNA_CompanionInterjection(string s)
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        // Expects "companionName|id"; the id is parsed to int before being handed to Script.
        int id = int.Parse(param2);
    
        Script.CompanionInterjection(param1, id);
    }

    public void CNA_ClearInterjection(string s)
    {
        // Clears both pending and current interjection. It prefers the party companion; otherwise
        // it uses the companion named after this conversation object.
        if (Party.Companion != null)
        {
            Party.Companion.InterjectionPending = 0;
            Party.Companion.InterjectionCurrent = 0;
        }
        else
        {
            Companion companion = Script.GetCompanion(gameObject.name);

            if (companion != null)
            {
                companion.InterjectionPending = 0;
                companion.InterjectionCurrent = 0;
            }
        }
    }   

    public void CNA_CompanionLeave(string s)    
    {
        Party.Companion = null;
    }
           
    /// <summary>
    /// Expects "companionName|delta". With "Guard|-5", Influence drops by 5 and "Approval: -5"
    /// shows in red; with 3 it shows "+3" in green. A delta of 0 shows "0" in red.
    /// </summary>
    public void CNA_CompanionInfluence(string s)    
    {        
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        int inf = int.Parse(param2);

        GameObject companionObject = GameObject.Find("/" + param1);

        if (companionObject != null)
        {
            Companion companion = (companionObject.GetComponent(typeof(Companion))) as Companion;

            if (companion != null)
            {
                companion.Influence += inf;

                string infText = (inf > 0) ? ("+" + inf.ToString()) : (inf.ToString());

                ConversationEngine.Message = "Approval: " + infText;
                ConversationEngine.MessageColor = (inf > 0) ? Color.green : Color.red;
            }
        }
    }

    public void CNA_PetStay()           
    {
        // Stay is set on the Pet type itself, not on a particular pet instance.
        Pet.Stay = true;
    }

    public void CNA_PetFollow()         
    {
        Pet.Stay = false;
    }

    public void CNA_PetGift(string s)           
    {
        // When no pet is in the party, this falls back to the pet that Script.GetPet returns for
        // "Dog"; the other pet actions repeat this lookup.
        Pet pet = Party.Pet;

        if (pet == null)
            pet = Script.GetPet("Dog");

        if (pet != null)
        {
            // Expects "item|delta". Influence and the loyalty message are applied before the item
            // is taken, then the beg animation plays. CNA_PetToy is the same except that it plays
            // the play animation.
            string param1 = GetParameter(s, 1);
            string param2 = GetParameter(s, 2);

            int inf = int.Parse(param2);

            pet.Influence += inf;
            
            string infText = (inf > 0) ? ("+" + inf.ToString()) : (inf.ToString());

            ConversationEngine.Message = "Loyalty: " + infText;
            ConversationEngine.MessageColor = (inf > 0) ? Color.green : Color.red;       

            Player.Inventory.TakeInventoryItem(param1);

            pet.ActionPlayAnimation("c-beg1");            
        }       
    }

    public void CNA_PetToy(string s)
    {
        Pet pet = Party.Pet;

        if (pet == null)
            pet = Script.GetPet("Dog");

        if (pet != null)
        {
            string param1 = GetParameter(s, 1);
            string param2 = GetParameter(s, 2);

            int inf = int.Parse(param2);

            pet.Influence += inf;

            string infText = (inf > 0) ? ("+" + inf.ToString()) : (inf.ToString());

            ConversationEngine.Message = "Loyalty: " + infText;
            ConversationEngine.MessageColor = (inf > 0) ? Color.green : Color.red;

            Player.Inventory.TakeInventoryItem(param1);
            pet.ActionPlayAnimation("c-play1");
        }
    }

    public void CNA_PetPlay(string s)           
    {
        Pet pet = Party.Pet;

        if (pet == null)
            pet = Script.GetPet("Dog");

        if (pet != null)
            pet.ActionPlayAnimation("c-play1");
    }

    public void CNA_PetLeave()          
    {
        Party.Pet = null;
    }

    public void CNA_PetCombatMode(string s)     
    {
        Pet pet = Party.Pet;

        if (pet == null)
            pet = Script.GetPet("Dog");

        if (pet != null)
        {
            string param1 = GetParameter(s, 1);
            
            // Only the exact text "attack" selects Attack; any other value, including empty or
            // null, selects Defend.
            if (param1 == "attack")
                pet.CombatMode = CombatModeType.Attack;
            else
                pet.CombatMode = CombatModeType.Defend;
        }
    }

    public void CNA_Hostile(string s)
    {
        // An empty argument means this conversation's own object; many of the following actions
        // use the same default.
        if (s == string.Empty)
            s = gameObject.name;

        Script.SetHostile(s, true);
    }

    public void CNA_HostileAll(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        Script.SetHostileAll(s, true);
    }

    public void CNA_Destroy(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        // The destroy is delayed 0.25 seconds, and the conversation fade time is set to one
        // second.
        ConversationEngine.FadeTime = 1.0f;

        Script.DestroyObject(s, 0.25f);

        // The HUD is cleared only when the player is not in combat.
        if (!Player.Character.Combat)
            Player.HUD.Clear();
    }

    public void CNA_DestroyAll(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        Script.DestroyObjectAll(s);

        if (!Player.Character.Combat)
            Player.HUD.Clear();
    }

    public void CNA_Unlock(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        // The object is activated before it is unlocked.
        Script.SetActive(s, true);
        Script.SetLocked(s, false);
    }

    public void CNA_SetInvisible(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        Script.SetVisible(s, false);
    }

    public void CNA_Teleport(string s)
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        // The conversation is aborted and the screen blanked before the teleport starts; both pipe
        // values go unchanged to ActionTeleport.
        ConversationWindow window = Player.Character.GetComponent(typeof(ConversationWindow)) as ConversationWindow;
        window.Abort();

        Player.HUD.BlankScreen(true);
        Player.Character.ActionTeleport(param1, param2);
    }

    public void CNA_TeleportOther(string s)
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        Character character  = Script.GetCharacter(param1);
        GameObject destination = Script.GetObject(param2);

        // Expects "character|destinationObject". The jump happens only when both are found, but
        // the fade time is set in either case.
        if (destination != null && character != null)        
            character.ActionJump(destination.transform.position, destination.transform.rotation, 0.25f);

        ConversationEngine.FadeTime = 1.0f;       
    }

    public void CNA_FadeScreen(string s)
    {
        // Duration in seconds the screen stays black before fading back; see PauseConversation.
        float duration = float.Parse(s);
        StartCoroutine(PauseConversation(duration));
    }

    public void CNA_FadeFromBlack(string s)
    {
        float duration = float.Parse(s);
        
        // Blanks the screen right away so the fade starts from black.
        Player.HUD.BlankScreen(true);
        StartCoroutine(FadeFromBlack(duration));
    }

    public void CNA_PlayCinematic(string s)
    {
        LoadScreen.QueueCinematic(s);
    }

    public void CNA_ShowMapPin(string s)
    {
        AreaMap.SetPinVisible(s, true);
    }

    public void CNA_ShowMapArea(string s)
    {
        Player.Map.ShowMapPoint(s, true, true);
    }

    public void CNA_ShowBeacon(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        Script.ShowBeacon(s, true);
    }

    public void CNA_HideBeacon(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        Script.ShowBeacon(s, false);
    }

    public void CNA_Use(string s)
    {
        // This local variable hides the component's gameObject property. It starts as this object
        // and is replaced by a name lookup when s is non-empty.
        GameObject gameObject = this.gameObject;

        if (s != string.Empty)
            gameObject = Script.GetObject(s);
        
        // Placeable and Door are checked independently, so an object with both is used and opened.
        Placeable placeable = gameObject.GetComponent(typeof(Placeable)) as Placeable;        

        if (placeable != null)
            placeable.Use(Player.Character.gameObject);

        Door door = gameObject.GetComponent(typeof(Door)) as Door;

        if (door != null)
        {
            // The door is unlocked before Open is called.
            door.Locked = false;
            door.Open();
        }
    }

    public void CNA_StoreRemoveItem(string s)
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);
        
        Script.StoreRemoveItem(param1, param2);
    }

    public void CNA_StoreChangePrices(string s)
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);
        string param3 = GetParameter(s, 3);

        // Expects three pipe values; the second and third must parse as integers.
        Script.StorePriceChange(param1, int.Parse(param2), int.Parse(param3));
    }

    public void CNA_PlayCutscene(string s)
    {
        Script.CutscenePlay(s);
    }

    public void CNA_Unsheath(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        // Empty argument means this object; the combatant draws its weapons only if it is found.
        // CNA_SheathWeapons passes false instead.
        Combatant anyCombatant = Script.GetCombatant(s);

        if (anyCombatant != null)
            anyCombatant.DrawWeapons(true);
    }

    public void CNA_SheathWeapons(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;    

        Combatant anyCombatant = Script.GetCombatant(s);

        if (anyCombatant != null)
            anyCombatant.DrawWeapons(false);
    }

    public void CNA_VfxBloodSplat(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        Character character = Script.GetCharacter(s);

        if (character != null)
            character.ShowVisualEffect(VisualEffectType.Blood, 5.0f);
    }

    public void CNA_DiceGameStart(string s)
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);
        string param3 = GetParameter(s, 3);

        Character query = Script.GetCharacter(param1);
                
        if (query != null)
        {
            // Abort current conversation
            ConversationWindow window = Player.Character.GetComponent(typeof(ConversationWindow)) as ConversationWindow;
            window.Abort();

            // Perform action
            Player.Character.ActionDiceGame(query, param2, int.Parse(param3));
        }
    }

    public void CNA_DiceGameFinish(string s)
    {
        DiceWindow window = Player.Character.GetComponent(typeof(DiceWindow)) as DiceWindow;
        window.Finish();
    }

    public void CNA_CounterClear(string s)
    {
        PlotTable.SetPlotFlag(counterBaseName, s, 0);
    }

    public void CNA_CounterIncrement(string s)
    {
        string param1 = GetParameter(s, 1);

        int current = PlotTable.GetPlotFlag(counterBaseName, param1);

        PlotTable.SetPlotFlag(counterBaseName, param1, ++current);
    }

    public void CNA_SetIdleAnimation(string s)
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        Character character = Script.GetCharacter(param1);

        if (character != null)
            character.Animations.IdleAnimationName = param2;
    }

    public void CNA_GiveSkillXP(string s)
    {
        // Only levels 1, 2 and 3 grant XP; any other number does nothing.
        int level = int.Parse(s);

        if (level == 1)
            Player.Character.ApplyExperiencePoints(Constants.XP_SKILL_USE_CONVO_1);
        else if (level == 2)
            Player.Character.ApplyExperiencePoints(Constants.XP_SKILL_USE_CONVO_2);
        else if (level == 3)
            Player.Character.ApplyExperiencePoints(Constants.XP_SKILL_USE_CONVO_3);
    }

    public void CNA_Vanish(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        Character character = Script.GetCharacter(s);

        if (character != null)
        {
            // The stealth effect is placed at the character's position before the character is
            // hidden.
            VisualEffect.ApplyAtLocation(character.transform.position, VisualEffectType.Stealth, 1.0f);
            character.Show(false);        
        }
    }

    public void CNA_Exit(string s)
    {
        if (s == string.Empty)
            s = gameObject.name;

        Character character = Script.GetCharacter(s);

        if (character != null)
        {
            // With some models the origin is not the base and on the ground. The exit code below
            // first does a capsule cast to determine empty space, and when that fails it goes the other
            // way.

            Vector3 start = new Vector3(character.transform.position.x, character.transform.position.y + 0.5f, character.transform.position.z);
            // The target is 2 units to the character's right. The capsule cast spans from 0.5
            // above the origin to that target, has radius 0.5 and is swept 2 units to the right.
            // Example at origin with right (1,0,0): start (0,0.5,0), target (2,0,0). A hit
            // switches the target to (-2,0,0).
            Vector3 target = character.transform.position + (2.0f * character.transform.right);

            if (Physics.CapsuleCast(start, target, 0.5f, character.transform.right, 2.0f))
            {
                // The left side is used without a cast of its own.
                target = character.transform.position - (2.0f * character.transform.right);
                character.Exit(target, 1.0f);
            }
            else
                character.Exit(target, 1.0f);
        }
    }

    public void CNA_Tutorial(string s)
    {
        // CNA_Tutorial: id, timeout
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        // Expects "id|timeout": an integer id and a float timeout in seconds.
        int id = int.Parse(param1);
        float timeout = float.Parse(param2);

        Player.GUI.ShowTutorialWindow(id, timeout);
    }

    public void CNA_Alert(string s)
    {
        // Expects "event|option|timeout"; a missing part gives null, which the Parse calls reject.
        int event_id = int.Parse(GetParameter(s, 1));
        int option_id = int.Parse(GetParameter(s, 2));
        float timeout = float.Parse(GetParameter(s, 3));

        Player.GUI.ShowAlertWindow(event_id, option_id, timeout);
    }

    public void CNA_DrinkPotion(string s)
    {
        string param1 = GetParameter(s, 1);
        string param2 = GetParameter(s, 2);

        // Expects "combatant|item". The item is taken from the inventory before its type is
        // checked, and it is drunk only if it is a potion and the combatant is found.
        InventoryItem item = Player.Inventory.TakeInventoryItem(param2);

        if (item is InventoryItemPotion)
        {
            InventoryItemPotion potion = item as InventoryItemPotion;

            if (potion != null)
            {
                Combatant character = Script.GetCombatant(param1);

                if (character != null)
                    character.ActionDrink(potion);
            }
        }
    }

    public void CNA_SaveGame()
    {
        Game.Save(Constants.AUTOSAVE_SLOT);
    }

    public void CNA_PlayVoice(string s)
    {   
        // The voice speaker is found through Script by this object's name, whereas
        // CNA_PlayAnimation reads the Character component directly.
        Character character = Script.GetCharacter(gameObject.name);
        if (character != null)
            character.ActionPlayVoice(s);
    }

    public void CNA_PlayAnimation(string s)
    {
        Character character = gameObject.GetComponent<Character>();

        if (character != null)
            character.ActionPlayAnimation(s);        
    }

    #endregion

    // Helper Functions ==============================================================================================

    // Helper: Get parameter in a pipe delimited string
    private string GetParameter(string s, int n)
    {
        // n is 1-based. For "Sword|2", n=2 gives index 1 and returns "2"; n=3 or n=0 returns null.
        // An empty string splits into one empty token, so n=1 returns an empty string.
        int index = n - 1;
        // The string is split again on every call, so each parameter read costs a full split.
        string[] tokens = s.Split('|');

        if (index >= 0 && tokens.Length > index)
            return (tokens[index]);

        return null;
    }

    // Coroutine: Hold Conversation
    IEnumerator PauseConversation(float duration)
    {
        // The conversation stays paused for the black hold plus the fade-in. With duration 2 and a
        // fade time of 1, it is paused for about 3 seconds.
        ConversationEngine.Paused = true;
        Player.HUD.FadeToBlack();

        yield return new WaitForSeconds(duration);

        float fadeDuration = Player.HUD.FadeFromBlack();

        yield return new WaitForSeconds(fadeDuration);

        ConversationEngine.Paused = false;

    }

    // Coroutine: Fade From Black
    IEnumerator FadeFromBlack(float duration)
    {
        ConversationEngine.Paused = true;

        float fadeDuration = Player.HUD.FadeFromBlack();

        // Waits for the duration minus the fade time the HUD reports, so duration 3 with a
        // 1-second fade holds the pause for 2 more seconds.
        yield return new WaitForSeconds(duration-fadeDuration);

        ConversationEngine.Paused = false;

    }
}
