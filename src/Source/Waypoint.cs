/*
 * Draws a flag-shaped gizmo in the editor showing a point's position and facing; subclasses
 * override OnDrawGizmos to change the colour.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour 
{
    protected virtual void OnDrawGizmos()
    {
        // The black pass, 0.01 larger and drawn after the coloured one, gives the shape an
        // outline.
        DrawWaypoint(Color.yellow, 0.00f);
        DrawWaypoint(Color.black, 0.01f);
    }

    /// <summary>
    /// All directions are local, so the shape turns with the object. It draws rays forward and up
    /// of length 0.5 + offset, a line joining their tips, and an arrow head at the forward tip.
    /// With size 0.5, p1 is local (0, 0, 0.5), and p2 and p3 land at (-0.5, 0, 0) and (0.5, 0, 0).
    /// </summary>
    protected void DrawWaypoint(Color color, float offset)
    {
        Gizmos.color = color;
        float size = 0.5f + offset;
        Vector3 raySide = transform.TransformDirection(size * Vector3.forward);
        Vector3 rayUp = transform.TransformDirection(size * Vector3.up);
        Gizmos.DrawRay(transform.position, raySide);
        Gizmos.DrawRay(transform.position, rayUp);

        Vector3 p0 = transform.position + transform.TransformDirection(size * Vector3.up);
        Vector3 p1 = transform.position + transform.TransformDirection(size * Vector3.forward);

        Gizmos.DrawLine(p0, p1);

        Gizmos.DrawRay(p1, transform.TransformDirection(-size, 0, -size));
        Gizmos.DrawRay(p1, transform.TransformDirection( size, 0, -size));

        Vector3 p2 = p1 + transform.TransformDirection(-size, 0, -size);
        Vector3 p3 = p1 + transform.TransformDirection( size, 0, -size);

        Gizmos.DrawLine(p2, p3);
    }
}
