/*
 * Swings a door about its local Y axis: the rotation recorded while shut is the base, and each
 * shown opening or shutting turns it to swingAngle degrees or back to zero, at once when loaded
 * and otherwise eased over swingTime seconds.
 */
using UnityEngine;
using System.Collections;

//a door that swings open on its hinge: the origin of its model

public class DoorSwing : Door
{
    public float swingAngle = 90.0f;
    public float swingTime = 1.0f;

    private Quaternion shutRotation;
    private float angle = 0.0f;

    public override void Awake()
    {
        Transform hinge = transform.Find("Model");
        shutRotation = (hinge != null) ? hinge.localRotation : transform.localRotation;

        // Runs after shutRotation is recorded, because loading the saved state here can show the
        // door open, which calls SetAngle.
        base.Awake();
    }

    protected override void ShowOpened(bool opened, bool immediate)
    {
        base.ShowOpened(opened, immediate);

        float target = opened ? swingAngle : 0.0f;

        if (immediate)
        {
            SetAngle(target);
        }
        else
        {
            StartCoroutine(Swing(target));
        }
    }

    private IEnumerator Swing(float target)
    {
        float start = angle;
        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / swingTime;
            // Eases from the current angle; for example, swinging from 0 to 90 at t = 0.5 gives 45
            // degrees.
            SetAngle(Mathf.Lerp(start, target, Mathf.SmoothStep(0.0f, 1.0f, t)));
            yield return null;
        }
        SetAngle(target);
    }

    private void SetAngle(float a)
    {
        angle = a;

        Transform hinge = (myModel != null) ? myModel : transform;
        hinge.localRotation = shutRotation * Quaternion.Euler(0.0f, angle, 0.0f);
    }
}
