/*
 * Arrow shown on a bow while the string is drawn, carrying at most one coating effect. Show
 * switches the arrow mesh and always clears the coating, so a coating has to be applied after
 * Show(true).
 */
using UnityEngine;

[AddComponentMenu("Mod 3D - Objects/Batlle/Weapon Model Bows/Arrow")]
public class WeaponModelArrow : MonoBehaviour
{
	public GameObject model;

	public GameObject fireCoatingVfx;
	public GameObject acidCoatingVfx;
	public GameObject poisonCoatingVfx;

	public void Show(bool isVisibile)
	{
		model.SetActive(isVisibile);
		WeaponCoating(null);
	}

	/// <summary>
	/// Null hides every coating; a damage type other than fire, acid or poison changes nothing.
	/// </summary>
	public void WeaponCoating(WeaponCoating coating)
	{
		if (coating != null)
		{
			if (coating.DamageType == DamageType.Fire)
			{
				ShowCoating(fireCoatingVfx, true);
				ShowCoating(acidCoatingVfx, false);
                ShowCoating(poisonCoatingVfx, false);
            }
            else if (coating.DamageType == DamageType.Acid)
            {
                ShowCoating(acidCoatingVfx, true);
                ShowCoating(fireCoatingVfx, false);
                ShowCoating(poisonCoatingVfx, false);
            }
            else if (coating.DamageType == DamageType.Poison)
            {
                ShowCoating(acidCoatingVfx, false);
                ShowCoating(fireCoatingVfx, false);
                ShowCoating(poisonCoatingVfx, true);
            }
        }
        else
        {
            ShowCoating(fireCoatingVfx, false);
            ShowCoating(acidCoatingVfx, false);
            ShowCoating(poisonCoatingVfx, false);
        }
    }
	
	private void ShowCoating(GameObject coating, bool isVisible)
	{
		if (coating != null)
		{
			coating.SetActive(isVisible);
			
			// Only effects being shown are warmed up; hidden ones are just deactivated.
			if (isVisible)
			{
				VisualEffect.Warmup(coating);
			}
		}
	}
}
