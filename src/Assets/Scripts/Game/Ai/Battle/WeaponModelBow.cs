/*
 * Bow variant that animates drawing the string and nocking the arrow. Animate starts PullString,
 * which waits half the duration, then shows the arrow with the attacker's coating and takes that
 * coating off the bow. For the second half it follows the drawing hand each frame; afterwards it
 * hides the arrow and puts the coating back on the bow. Fire hides the arrow, and the arrow's
 * transform serves as the fire point.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mod 3D - Objects/Batlle/Weapon Model/Bow")]
public class WeaponModelBow : WeaponModel
{
    #region Variable

    public Transform strings;
    public WeaponModelArrow arrow;
    public LineRenderer line;
    
    #endregion
    
    #region Basic Methods

    public override void Animate(Character attacker, Character target, float duration)
    {
        // Without a hand node nothing is animated.
        Transform firingHand = attacker.GetModelNode(ModelNodeType.Hand);

        if (firingHand != null)
        {
            Transform position = null;

            if (target != null)
            {
                position = target.GetModelNode(ModelNodeType.Chest);
            }

            StartCoroutine(PullString(attacker, firingHand, position, duration));
        }
    }

    public override void Fire(Character attacker, Character target)
    {
        arrow.Show(false);
    }

    public override Transform GetFirePosition(Character attacker)
    {
        return arrow.transform;
    }

    #endregion

    #region Coroutines

    private IEnumerator PullString(Character attacker, Transform hand, Transform target, float pullDuration)
    {
        float halfDuration = pullDuration / 2.0F;

        yield return new WaitForSeconds(halfDuration);

        arrow.Show(true);
        arrow.WeaponCoating(attacker.WeaponCoating);
        Coating(null);

		float time = 0.0F;

		while (time < halfDuration)
		{
			// The draw stops early if the attacker dies or leaves the Attack action.
			if (! attacker.Alive || attacker.Animations.Action != ActionType.Attack)
			{
				break;
			}

            Vector3 pos = transform.InverseTransformPoint(hand.position);

            line.SetPosition(1, pos);

			arrow.transform.localPosition = pos;
			arrow.transform.Translate(Vector3.forward * 0.15F);

			// Time grows by the fixed step once per rendered frame, so the loop lasts a number of
			// frames, not seconds: duration 2 (half 1) with a 0.02 step gives 50 frames.
			time += Time.fixedDeltaTime;
			yield return null;
		}

        // Rest position of the string's middle point once the draw ends.
        Vector3 endPos = new Vector3(0.0F, 0.115F, 0.0F);
        line.SetPosition(1, endPos);

        arrow.Show(false);
        Coating(attacker.WeaponCoating);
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
}
