using UnityEngine;
using System;

/// <summary>
/// Method class that abstracts common scripting commands
/// </summary>
public class Script
{
    /// <summary>
    /// Retrieves the first object in the scene with the specified name
    /// </summary>
    /// <param name="name">The name of an object</param>
    /// <returns>the first GameObject found in the Scene by the given name, or null if no object</returns>
    public static GameObject GetObject(String name)
    {
        return GameObject.Find("/" + name);
    }

    /// <summary>
    /// Retrieves the Character from the first object in the scene with the specified name
    /// </summary>
    /// <param name="name">The name of an object</param>
    /// <returns>the Character attached to the first GameObject found in the Scene with the given name, 
    /// or null if no object is found or no Character found attached to an object</returns>
    public static Character GetCharacter(String characterName)
    {
        GameObject go = GetObject(characterName);
        return GetCharacter(go);
    }

    /// <summary>
    /// Retrieves the Character from the specified GameObject
    /// </summary>
    /// <param name="name">A GameObject</param>
    /// <returns>the Character attached to the given GameObject, or null if no Character object is 
    /// found attached to the given GameObject</returns>
    public static Character GetCharacter(GameObject go)
    {
        if (go != null)
            return (Character)go.GetComponent(typeof(Character));
        return null;
    }

    /// <summary>
    /// Retrieves the Enemy from the first GameObject in the scene with the specified name
    /// </summary>
    /// <param name="name">The name of an object</param>
    /// <returns>The Enemy component attached to the first GameObject in the scene with the given name, 
    /// or null if no GameObject found or no Enemy component attached to the GameObject</returns>
    public static Enemy GetEnemy(String characterName)
    {
        GameObject obj = GetObject(characterName);
        if (obj != null)
            return (Enemy)obj.GetComponent(typeof(Enemy));
        return null;
    }

    /// <summary>
    /// Retrieves the Combatant from the first GameObject in the scene with the specified name
    /// </summary>
    /// <param name="name">The name of an object</param>
    /// <returns>The Combatant component attached to the first GameObject in the scene with the given name, 
    /// or null if no GameObject found or no Combatant component attached to the GameObject</returns>
    public static Combatant GetCombatant(String characterName)
    {
        GameObject obj = GetObject(characterName);
        if (obj != null)
            return (Combatant)obj.GetComponent(typeof(Combatant));
        return null;
    }

    /// <summary>
    /// Retrieves the Companion from the first GameObject in the scene with the specified name
    /// </summary>
    /// <param name="name">The name of an object</param>
    /// <returns>The Companion component attached to the first GameObject in the scene with the given name, 
    /// or null if no GameObject found or no Companion component attached to the GameObject</returns>
    public static Companion GetCompanion(String characterName)
    {
        GameObject obj = GetObject(characterName);
        if (obj != null)
            return (Companion)obj.GetComponent(typeof(Companion));
        return null;
    }

    /// <summary>
    /// Retrieves the Pet from the first GameObject in the scene with the specified name
    /// </summary>
    /// <param name="name">The name of an object</param>
    /// <returns>The Pet component attached to the first GameObject in the scene with the given name, 
    /// or null if no GameObject found or no Pet component attached to the GameObject</returns>
    public static Pet GetPet(String characterName)
    {
        GameObject obj = GetObject(characterName);
        if (obj != null)
            return (Pet)obj.GetComponent(typeof(Pet));
        return null;
    }

    /// <summary>
    /// Sets an Enemy character into hostile or friendly mode based on a the given name.
    /// Only looks for the FIRST enemy with that name. Use SetHostileAll to perform
    /// the same action on ALL enemies with a given name.
    /// </summary>
    /// <param name="name">The name of an Enemy</param>
    /// <param name="isHostile">Whether to set hostile to True or False for Enemy with given name</param>
    public static void SetHostile(String characterName, bool isHostile)
    {
        GameObject gameObject = GetObject(characterName);
        if (gameObject != null)
        {
            Enemy enemy = (Enemy)gameObject.GetComponent(typeof(Enemy));
            MakeEnemyHostile(enemy, isHostile);
            if (isHostile == true)
            {
                Player.Character.Combat = true;
            }
        }
    }

    /// <summary>
    /// Performs the same task as SetHostile but ALL objects (if there are multiple) 
    /// with the given name are set to be hostile or friendly.
    /// </summary>
    /// <param name="name">The name of an Enemy</param>
    /// <param name="isHostile">Whether to set hostile to True or False for Enemy with given name</param>
    public static void SetHostileAll(string characterName, bool isHostile)
    {
        Enemy[] enemies = UnityEngine.Object.FindObjectsOfType(typeof(Enemy)) as Enemy[];
        if (enemies != null)
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i].name == characterName)
                {
                    MakeEnemyHostile(enemies[i], isHostile);
                }
            }
            if (isHostile == true)
            {
                Player.Character.Combat = true;
            }
        }
    }

    /// <summary>
    /// Flags an enemy character to be friendly or hostile
    /// </summary>
    /// <param name="enemy">An Enemy character</param>
    /// <param name="isHostile">Whether to set as hostile (true) or friendly (false)</param>
    /// <returns>True if the enemy character exists, false otherwise</returns>
    private static bool MakeEnemyHostile(Enemy enemy, bool isHostile)
    {
        bool found = false;
        if (enemy != null)
        {
            found = true;

            if (enemy.Hostile != isHostile)
            {
                enemy.ShowBeacon(0);

                enemy.Hostile = isHostile;

                // this is here to start thinking again if the enemy was aggrod by an object before
                // such as a trap door.
                enemy.ApplyEffect(new EffectSlowReaction(5));

                TriggerHudAction action = (TriggerHudAction)enemy.GetComponentInChildren(typeof(TriggerHudAction));
                if (action != null)
                {
                    action.gameObject.SetActive(false);
                    action.enabled = false;
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Draws or sheathes weapons for a Character
    /// </summary>
    /// <param name="characterName"></param>
    /// <param name="drawWeapons"></param>
    /// <param name="animate"></param>
    public static void DrawWeapons(string characterName, bool drawWeapons, bool animate)
    {
        Combatant combatant = Script.GetCombatant(characterName);
        if (combatant != null)
            combatant.DrawWeapons(drawWeapons, animate);
    }

    /// <summary>
    /// Shows character to be dead and plays a dying or corpse animation
    /// </summary>
    /// <param name="characterName">Name of a Character</param>
    public static void SetCorpse(String characterName)
    {
        GameObject gameObject = Script.GetObject(characterName);
        if (gameObject != null)
        {
            Character character = (Character)gameObject.GetComponent(typeof(Character));
            if (character != null)
            {
                character.ShowBeacon(0);
                character.ShowShadow(false);

                Script.SetActive(characterName, false);

                character.Animations.PlayCorpse();
            }
        }
    }

    /// <summary>
	/// Puts the specified combat character in or out of combat during a conversation or cutscene.
    /// </summary>
    public static void SetCombatMode(string characterName, bool isInCombat)
    {
        GameObject gameObject = Script.GetObject(characterName);
        if (gameObject != null)
        {
            Combatant combatant = (Combatant)gameObject.GetComponent(typeof(Combatant));
            if (combatant != null)
            {
                combatant.Combat = isInCombat;
            }
        }
    }

    /// <summary>
	/// Starts a conversation with the specified state in its Conversation for the character specified, 
	/// includes a camera pan for the player to see the NPC and fades in time with that camera pan.
    /// </summary>
    public static void StartConversationFade(String characterName)
    {
        // Find the character and get the conversation script for that character...
        GameObject gameObject = Script.GetObject(characterName);
        if (gameObject != null)
        {
            Conversation convoFile = (Conversation)gameObject.GetComponent(typeof(Conversation));

            Player.Character.StartConversation(gameObject, convoFile, true);
        }
    }

    /// <summary>
	/// Starts a conversation with the specified state in the given Conversation for the character specified, 
	/// includes a camera pan for the player to see the NPC and fades in time with that camera pan.
    /// </summary>
    public static void StartConversationFade(string characterName, Conversation convoFile)
    {
        GameObject gameObject = Script.GetObject(characterName);
        if (gameObject != null)
        {
            Player.Character.StartConversation(gameObject, convoFile, true);
        }
    }

    /// <summary>
	/// Starts a conversation with the specified state in its Conversation for the character specified
    /// </summary>
    public static void StartConversation(String characterName)
    {
        // Find the character and get the conversation script for that character...
        StartConversation(characterName, null);
    }

    /// <summary>
	/// Starts a conversation with the specified state in the given Conversation for the character specified
    /// </summary>
    public static void StartConversation(string characterName, Conversation convoFile)
    {
        // Find the character and get the conversation script for that character...
        GameObject gameObject = Script.GetObject(characterName);
        if (gameObject != null)
        {
            if (convoFile == null)
            {
                // Find the character and get the conversation script for that character...
                convoFile = (Conversation)gameObject.GetComponent(typeof(Conversation));
            }

            Player.Character.StartConversation(gameObject, convoFile, false);
        }
    }

    /// <summary>
    /// Shows or hides a Beacon for an object
    /// </summary>
    /// <param name="name">Name of a GameObject with a component that inherits from Beacon</param>
    public static void ShowBeacon(String characterName, bool isVisible)
    {
        int visible = -1;
        if (isVisible == true)
            visible = 1;

        PlotTable.SetBeacon(characterName, visible);

        Character character = GetCharacter(characterName);
        if (character != null)
        {
            character.ShowBeacon(visible);
        }
        else
        {
            GameObject gameObject = GetObject(characterName);
            if (gameObject != null)
            {
                Beacon beacon = gameObject.GetComponent(typeof(Beacon)) as Beacon;
                if (beacon != null)
                    beacon.Show(isVisible);
            }
        }
    }

    #region NPC context scripting methods

    public static void DropItem(string characterName, string itemName)
    {
        GameObject gameObject = GetObject(characterName);
        if (gameObject != null)
        {
            Inventory inventory = gameObject.GetComponent(typeof(Inventory)) as Inventory;
            if (inventory != null)
                inventory.TakeInventoryItem(itemName);
        }
    }

    /// <summary>
	/// Requests that a Companion interject IF they are flagged to have that interjection in the future.
	/// The interjection will occur next unless there is an interjection of a higher priority
    /// </summary>
    public static void CompanionInterjection(string companionName, int interjectionNumber)
    {
        Companion companion = GetCompanion(companionName);
        if (companion != null)
            companion.InterjectionPending = interjectionNumber;
    }

    #endregion

    #region Triggerable Scripting Methods

    public static void JumpToWaypoint(String characterName, String waypointName)
    {
        GameObject go = GetObject(characterName);

        JumpToWaypoint(go, waypointName);
    }

    /// <summary>
    /// Jumps an object to the specified waypoint
    /// </summary>
    public static void JumpToWaypoint(GameObject go, String waypointName)
    {
        GameObject waypoint = GetObject(waypointName);
        if (go != null && waypoint != null)
        {
            go.transform.position = waypoint.transform.position;
            go.transform.rotation = waypoint.transform.rotation;

            // Try to stop the motion
            Character c = go.GetComponent(typeof(Character)) as Character;
            if (c != null)
                c.ActionStop(true);
        }
    }

    /// <summary>
    /// Given an array of waypoints, finds the most distant waypoint that is a safe distance from other characters 
    /// and from traps.  Returns that waypoint.
    /// </summary>
    /// <param name="waypoints">An array of waypoint GameObjects</param>
    /// <returns></returns>
    public static GameObject FindSafeTeleportWaypoint(GameObject[] waypoints)
    {
        GameObject bestWaypoint = null;
        if (waypoints != null)
        {
            float largestDistance = 0.0f;
            for (int i = 0; i < waypoints.Length; i++)
            {
                if (waypoints[i] != null && IsTeleportSafe(waypoints[i].transform.position))
                {
                    float distance = Vector3.SqrMagnitude(waypoints[i].transform.position - Player.Character.transform.position);
                    if (distance > largestDistance)
                    {
                        largestDistance = distance;
                        bestWaypoint = waypoints[i];
                    }
                }
            }
        }
        return bestWaypoint;
    }

    /// <summary>
    /// Whether a position is a safe place to teleport to or not
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public static bool IsTeleportSafe(Vector3 position)
    {
        Collider[] colliders = Physics.OverlapSphere(position, 0.75f);

        if (colliders != null)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                // don't care for this collider if it's part of a trap...
                SceneObject sceneObject = colliders[i].transform.root.GetComponent(typeof(SceneObject)) as SceneObject;
                if (sceneObject != null && sceneObject is Trap == false && sceneObject is SoundBox == false)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns whether the player has an item in the inventory
    /// </summary>
    public static bool PlayerHasItem(String itemName)
    {
        return Player.Inventory.ContainsItem(itemName);
    }

    /// <summary>
    /// Gives the player an item
    /// </summary>
    public static void PlayerGiveItem(String itemName)
    {
        GameObject item = Resources.Load("Items/" + itemName) as GameObject;
        if (item != null)
        {
            item.name = itemName;

            Player.Inventory.AddInventoryItem(item);
            InventoryItem invItem = item.GetComponent(typeof(InventoryItem)) as InventoryItem;
            if (invItem != null)
                Player.HUD.DisplayStatusMessage("Received: " + invItem.DisplayName);
        }
    }

    /// <summary>
    /// Takes an item from the player
    /// </summary>
    public static void PlayerTakeItem(String itemName)
    {
        InventoryItem invItem = Player.Inventory.TakeInventoryItem(itemName);
        if (invItem != null)
        {
            Player.HUD.DisplayStatusMessage("Lost: " + invItem.DisplayName);
        }
    }

    /// <summary>
    /// Whether or not the player can talk to an npc in the scene.
    /// </summary>
    public static bool PlayerCanTalk()
    {
        if (Game.Paused)
        {
            return false;
        }
        if (Player.Character.Combat)
        {
            return false;
        }
        if (Player.Character.Alive == false)
        {
            return false;
        }
        if (Player.Character.Active == false)
        {
            return false;
        }
        if (Cutscene.Playing == true)
        {
            return false;
        }
        if (ConversationEngine.Playing == true)
        {
            return false;
        }
        if (Player.HUD.Visible == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Shows or hides a SceneObject
    /// </summary>
    public static void SetVisible(String objectName, bool isVisible)
    {
        GameObject gameObject = GetObject(objectName);
        if (gameObject != null)
        {
            SceneObject sceneObject = gameObject.GetComponent(typeof(SceneObject)) as SceneObject;
            if (sceneObject != null)
                sceneObject.Show(isVisible);
        }

    }

    /// <summary>
    /// Makes an object inactive or active
    /// </summary>
    public static void SetActive(String objectName, bool isActive)
    {
        GameObject gameObject = GetObject(objectName);
        if (gameObject != null)
        {
            SceneObject sceneObject = (SceneObject)gameObject.GetComponent(typeof(SceneObject));
            if (sceneObject != null)
            {
                if (isActive)
                {
                    sceneObject.SetSceneState(SceneStateType.Active);
                }
                else
                {
                    sceneObject.SetSceneState(SceneStateType.Inactive);
                }
            }
        }
    }

    /// <summary>
    /// Sets a lock on a Door or Chest to be locked (or not)
    /// </summary>
    public static void SetLocked(String objectName, bool isLocked)
    {
        GameObject gameObject = GetObject(objectName);
        if (gameObject != null)
        {
            Lock lockItem = gameObject.GetComponent(typeof(Lock)) as Lock;
            if (lockItem != null)
            {
                lockItem.isLocked = isLocked;
            }

            Door door = gameObject.GetComponent(typeof(Door)) as Door;
            if (door != null)
            {
                door.Locked = isLocked;
            }

            Chest chest = gameObject.GetComponent(typeof(Chest)) as Chest;
            if (chest != null)
            {
                chest.Locked = isLocked;
            }
        }
    }

    /// <summary>
    /// Opens or shuts a Door
    /// </summary>
    public static void SetOpen(String objectName, bool isOpen)
    {
        GameObject gameObject = GetObject(objectName);
        if (gameObject != null)
        {
            Door door = gameObject.GetComponent(typeof(Door)) as Door;
            if (door != null)
            {
                if (isOpen)
                    door.Open();
                else
                    door.Opened = false;
            }
        }
    }

    /// <summary>
    /// Destroys a SceneObject.
    /// </summary>
    public static void DestroyObject(String objectName)
    {
        DestroyObject(objectName, 0.0f);
    }

    /// <summary>
    /// Destroys a SceneObject.
    /// </summary>
    public static void DestroyObject(String objectName, float delay)
    {
        GameObject gameObject = Script.GetObject(objectName);
        if (gameObject != null)
        {
            SceneObject sceneObject = gameObject.GetComponent(typeof(SceneObject)) as SceneObject;
            if (sceneObject != null)
            {
                Level.DestroySceneObject(sceneObject.gameObject, delay);
            }
            else
            {
                UnityEngine.Object.Destroy(gameObject, delay);
            }
        }
    }

    /// <summary>
    /// Destroys all SceneObjects with the specified name
    /// </summary>
    /// <param name="objectName"></param>
    public static void DestroyObjectAll(string objectName)
    {
        SceneObject[] sceneObjects = UnityEngine.Object.FindObjectsOfType(typeof(SceneObject)) as SceneObject[];
        if (sceneObjects != null)
        {
            for (int i = 0; i < sceneObjects.Length; i++)
            {
                if (sceneObjects[i].name == objectName)
                {
                    Level.DestroySceneObject(sceneObjects[i].gameObject, 0);
                }
            }
        }
    }

    /// <summary>
    /// Creates an object at a waypoint
    /// </summary>
    public static GameObject CreateObject(GameObject blueprint, String waypoint)
    {
        GameObject newCharacter = null;

        if (blueprint != null)
        {
            GameObject point = GetObject(waypoint);
            if (point != null)
            {
                // if there is a SceneObject with this blueprint already in the scene, clear it out to make sure this new copy gets spawned
                SceneObject sceneObject = blueprint.GetComponent(typeof(SceneObject)) as SceneObject;
                if (sceneObject != null)
                    Level.ClearSceneObject(sceneObject.guid);

                // create the thing
                newCharacter = UnityEngine.Object.Instantiate(blueprint, point.transform.position, point.transform.rotation) as GameObject;
                if (newCharacter != null)
                {
                    newCharacter.name = blueprint.name;

                    sceneObject = newCharacter.GetComponent(typeof(SceneObject)) as SceneObject;
                    if (sceneObject != null && sceneObject.SceneState == SceneStateType.Destroyed)
                    {
                        sceneObject.SceneState = SceneStateType.Active;
                        Debug.Log("ERROR: spawned a destroyed blueprint - object will be destroyed");
                    }
                }
            }
        }
        return newCharacter;
    }

    /// <summary>
    /// Creates an object at a waypoint but assigns it a unique name and SceneObject guid.
    /// </summary>
    public static GameObject CreateObject(GameObject blueprint, String name, String guid, String waypoint)
    {
        GameObject newCharacter = null;

        if (blueprint != null)
        {
            GameObject point = GetObject(waypoint);
            if (point != null)
            {
                // if there is a SceneObject with this blueprint already in the scene, clear it out to make sure this new copy gets spawned
                Level.ClearSceneObject(guid);

                // create the thing
                newCharacter = UnityEngine.Object.Instantiate(blueprint, point.transform.position, point.transform.rotation) as GameObject;
                if (newCharacter != null)
                {
                    newCharacter.name = name;

                    SceneObject sceneObject = newCharacter.GetComponent(typeof(SceneObject)) as SceneObject;
                    if (sceneObject != null)
                        sceneObject.guid = guid;
                }
            }
        }
        return newCharacter;
    }

    /// <summary>
    /// Creates an enemy at a waypoint and immediately starts a conversation with that Enemy
    /// </summary>
    public static GameObject CreateAndTalk(GameObject blueprint, String waypoint)
    {
        GameObject enemy = CreateObject(blueprint, waypoint);
        if (enemy != null)
        {
            Conversation convo = (Conversation)enemy.GetComponent(typeof(Conversation));

            Player.Character.StartConversation(enemy, convo, false);
        }
        return enemy;
    }

    /// <summary>
    /// Creates an object at a waypoint by its blueprint path name on the unit...
    /// </summary>
    public static GameObject CreateObject(String blueprint, String guid, String waypoint)
    {
        GameObject newCharacter = null;

        if (blueprint != null)
        {
            GameObject point = GetObject(waypoint);
            if (point != null)
            {
                newCharacter = Level.CreateSceneObject(guid, blueprint, point.transform.position, point.transform.rotation);
            }
        }
        return newCharacter;
    }

    /// <summary>
	/// Plays the Cutscene on the object with the specified name.
    /// </summary>
    public static void CutscenePlay(string name)
    {
        GameObject gameObject = Script.GetObject(name);
        if (gameObject != null)
        {
            Cutscene cutscene = (Cutscene)gameObject.GetComponent(typeof(Cutscene));
            if (cutscene != null)
            {
                cutscene.Play();
            }
        }
    }

    public static void StoreRemoveItem(string storeName, string itemName)
    {
        GameObject gameObject = Script.GetObject(storeName);
        if (gameObject != null)
        {
            Store store = (Store)gameObject.GetComponent(typeof(Store));
            if (store != null)
            {
                store.RemoveItem(itemName);
            }
        }
    }

    public static void StorePriceChange(string storeName, int sellPriceAdjustment, int buyPriceAdjustment)
    {
        GameObject gameObject = Script.GetObject(storeName);
        if (gameObject != null)
        {
            Store store = (Store)gameObject.GetComponent(typeof(Store));
            if (store != null)
            {
                store.SellPriceAdjustment = sellPriceAdjustment;
                store.BuyPriceAdjustment = buyPriceAdjustment;
            }
        }
    }

    public static bool StoreContainsItem(string storeName, string itemName)
    {
        GameObject gameObject = Script.GetObject(storeName);
        if (gameObject != null)
        {
            Store store = (Store)gameObject.GetComponent(typeof(Store));
            if (store != null)
            {
                return store.Inventory.ContainsItem(itemName);
            }
        }
        return false;
    }

    public static void ShowMapPin(string name, bool isVisible)
    {
        AreaMap.SetPinVisible(name, isVisible);
    }

    #endregion

    #region LEVEL SCRIPTING UTILITY METHODS

    /// <summary>
    /// Given a list of pipe delimited words, retrieve a specific word 
    /// based on where it is at in the string.
    /// </summary>
    /// <param name="s">a pipe delimited set of words</param>
    /// <param name="n">The index of the word to be returned, starts with index 1</param>
    /// <returns></returns>
    public static string GetListItem(string s, int n)
    {
        int index = n - 1;
        string[] items = s.Split('|');

        if (index >= 0 && items.Length > index)
        {
            return items[index];
        }
        else
        {
            return null;
        }
    }

    #endregion
}
