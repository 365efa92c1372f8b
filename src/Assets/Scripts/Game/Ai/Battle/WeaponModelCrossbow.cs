/*
 * Crossbow variant that shows the string drawn or released by moving the line renderer's second
 * point: z -0.2 means drawn and zero means released. Draw sets either pose, Fire releases the
 * string, and Reload redraws it after half the reload time. ShowModel reactivates the strings
 * object after the base method's child reset.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mod 3D - Objects/Batlle/Weapon Model/Crossbow")]
public class WeaponModelCrossbow : WeaponModel
{
    #region Variable

    public Transform strings;
    public LineRenderer line;

    #endregion

    #region Basic Methods

    public override void Draw(Character attacker, bool isVisible)
    {
        if (isVisible)
        {
            Vector3 startPos = new Vector3(0.0F, 0.0F, -0.2F);

            line.SetPosition(1, startPos);
        }
        else
        {
            Vector3 endPos = new Vector3(0.0F, 0.0F, 0.0F);

            line.SetPosition(1, endPos);
        }
    }

    public override void Fire(Character attacker, Character target)
    {
        Vector3 endPos = new Vector3(0.0F, 0.0F, 0.0F);

        line.SetPosition(1, endPos);
    }
    
    #endregion

    #region Utility Methods

    protected override void ShowModel(MaterialType material)
    {
        base.ShowModel(material);

        if (strings != null)
        {
            strings.gameObject.SetActive(true);
        }
    }

    #endregion

    #region Reload Coroutines

    public override void Reload(Character attacker, float duration)
    {
        StartCoroutine(PullString(attacker, duration));
    }

    private IEnumerator PullString(Character attacker, float pullDuration)
    {
        float halfDuration = pullDuration / 2.0F;

        yield return new WaitForSeconds(halfDuration);

        // The string is redrawn only if, once the wait ends, the attacker is still alive and in
        // combat.
        if (attacker.Alive && attacker.Combat)
        {
            Vector3 endPos = new Vector3(0.0F, 0.0F, -0.2F);
            line.SetPosition(1, endPos);
        }
    }

    #endregion
}
