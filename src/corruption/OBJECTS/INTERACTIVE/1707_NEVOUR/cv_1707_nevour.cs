/*
 * Stores the weapon chosen in conversation as a plot flag; a later action reads that flag and
 * gives the matching weapon item.
 */
using UnityEngine;

public class cv_1707_nevour : MonoBehaviour
{
    public void CNX_CreateWeapon(string s)
    {
		// int.Parse throws on a non-numeric argument; the parsed number is stored without a range
		// check.
		int weaponNum = int.Parse(s);
		PlotTable.SetPlotFlag("SQ014_NEVOUR","Weapon", weaponNum);
    }

    public void CNX_GiveWeapon()
    {
		int weaponNum = PlotTable.GetPlotFlag("SQ014_NEVOUR","Weapon");

		string itemName = null;

		if(weaponNum==1)
		{
			itemName="it_wp_dagger_momentum";
		}

		if(weaponNum==2)
		{
			itemName="it_wp_longsword_hero";
		}

		if(weaponNum==3)
		{
			itemName="it_wp_mace_cataclysm";
		}

		if(weaponNum==4)
		{
			itemName="it_wp_twohandedsword_hammer";
		}

		if(weaponNum==5)
		{
			itemName="it_wp_battleaxe_riftmaker";
		}

		if(weaponNum==6)
		{
			itemName="it_wp_crossbow_wrecker";
		}
		
		// Values outside 1 to 6, including 0, leave itemName null, so nothing is given.
		if(itemName != null)
		{
			Script.PlayerGiveItem(itemName);
		}
    }
}
