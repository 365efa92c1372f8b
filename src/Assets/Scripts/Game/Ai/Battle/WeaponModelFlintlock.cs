/*
 * Flintlock variant that plays a muzzle effect on Fire. Spark detaches the effect from the weapon
 * so it stays where it was fired. It plays the effect for 0.3 s, stops it and waits 0.7 s more,
 * then hides it and reattaches it at a fixed local offset.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mod 3D - Objects/Batlle/Weapon Model/Flintlock")]
public class WeaponModelFlintlock : WeaponModel
{
    #region Variable

    public Transform fireVfx;
    
    private Transform originalParent;

    #endregion

    #region Basic Methods

    public void Start()
    {
        // Remembers the weapon's own transform as the parent that Spark restores.
        originalParent = transform;
    }

    protected override void ShowModel(MaterialType material)
    {
        base.ShowModel(material);

        fireVfx.gameObject.SetActive(false);
    }

    public override void Fire(Character attacker, Character target)
    {
        StartCoroutine(Spark());
    }

    #endregion

    #region Coroutines

    private IEnumerator Spark()
    {
        fireVfx.parent = null;
        fireVfx.gameObject.SetActive(true);

        VisualEffect.Start(fireVfx.gameObject);

        yield return new WaitForSeconds(0.3F);
        
        VisualEffect.Stop(fireVfx.gameObject);

        yield return new WaitForSeconds(0.7F);
        
        fireVfx.gameObject.SetActive(false);

        fireVfx.parent = originalParent;
        fireVfx.localPosition = new Vector3(0.0F, 0.0F, 0.3F);
        fireVfx.localRotation = Quaternion.identity;
    }

    #endregion
}
