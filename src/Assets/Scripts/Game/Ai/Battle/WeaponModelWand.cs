/*
 * Wand variant with two effects. Animate lights attackVfx for the attack duration plus 0.8 s, so
 * 1.2 s becomes 2.0 s. Fire shows fireVfx for 0.5 s. ShowModel hides both after the base method
 * shows the mesh.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mod 3D - Objects/Batlle/Weapon Model/Magic Wand")]
public class WeaponModelWand : WeaponModel
{
    #region Variable

    public Transform attackVfx;
    public Transform fireVfx;
    
    #endregion

    #region Basic Methods

    protected override void ShowModel(MaterialType material)
    {
        base.ShowModel(material);

        // Both effect references must be assigned, or these lines throw.
        attackVfx.gameObject.SetActive(false);
        fireVfx.gameObject.SetActive(false);
    }

    public override void Animate(Character attacker, Character target, float duration)
    {
        StartCoroutine(Glow(duration + 0.8f));
    }

    public override void Fire(Character attacker, Character target)
    {
        StartCoroutine(Spark(0.5F));
    }

    #endregion

    #region Coroutines

    private IEnumerator Glow(float duration)
    {
        attackVfx.gameObject.SetActive(true);

        yield return new WaitForSeconds(duration);

        attackVfx.gameObject.SetActive(false);
    }

    private IEnumerator Spark(float duration)
    {
        fireVfx.gameObject.SetActive(true);
        
        yield return new WaitForSeconds(duration);
        
        fireVfx.gameObject.SetActive(false);
    }

    #endregion
}
