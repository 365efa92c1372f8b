/*
 * Prepares the player for arena fights and spawns opponents on request. Start equips chainmail or
 * a club from the inventory only when none is worn or held. Fight reads a string: "bag" spawns one
 * enemy, "1" to "3" spawn that many enemies at the first one to three spawn points, and "rat"
 * spawns a rat at the first point.
 */
using UnityEngine;

public class cv_0000_arenamaster : MonoBehaviour
{   
	public GameObject enemyBlueprint;
	public GameObject ratBlueprint;
	public GameObject spawnPoint1;
	public GameObject spawnPoint2;
	public GameObject spawnPoint3;

	public void Start ()
    {
		// Chainmail, so player can't kill herself too easily.
		if (!Player.Character.IsWearingArmour())
		{
			InventoryItem chainmail = Player.Inventory.GetInventoryItem("it_ar_chainmail");
	        if (chainmail != null)
	        {
				chainmail.Equip(false);
			}
		}
		
		// Make sure player has a club.
		if (!Player.Character.IsHoldingWeapon())
		{
			InventoryItem club = Player.Inventory.GetInventoryItem("it_wp_club");
	        if (club != null)
	        {
				club.Equip(false);
				// Weapons are drawn only when a club was found and equipped.
				Player.Character.DrawWeapons(false, false);
			}
		}
		
	}
	
	public void Fight(string parm)
	{
		// Handle Bag challenge
		if (parm == "bag")
		{
			// The bag returns right after setup, so it never also triggers the numbered spawns
			// below.
			GameObject GO = Instantiate(enemyBlueprint, spawnPoint1.transform.position, Quaternion.identity) as GameObject;
			Enemy bag = GO.GetComponent(typeof(Enemy)) as Enemy;
			bag.attackDelayTime = 60.0f;
			bag.maximumHealthPoints = 1000;
			bag.ApplyHealth(1000);
			return;
		}
		
		// Spawn the enemies at the waypoints
		if (parm == "1" || parm == "2" || parm == "3")
		{
			// The checks cascade: "3" passes all three, spawning at points 1, 2 and 3; "2" spawns
			// at points 1 and 2. Any other string spawns nothing here.
			Instantiate(enemyBlueprint, spawnPoint1.transform.position, Quaternion.identity);
		}
			
		if (parm == "2" || parm == "3")
		{
			Instantiate(enemyBlueprint, spawnPoint2.transform.position, Quaternion.identity);
		}
		
		if (parm == "3")
		{
			Instantiate(enemyBlueprint, spawnPoint3.transform.position, Quaternion.identity);
		}
		
		// Spawn a rat at the first spawn point.
		if (parm == "rat")
		{
			Instantiate(ratBlueprint, spawnPoint1.transform.position, Quaternion.identity);
		}
	}
}
