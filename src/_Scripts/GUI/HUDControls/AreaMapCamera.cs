using UnityEngine;

/// <summary>
/// Required for the Area Map to work. We need to get rid of fog during render and post render of the leveles shroudmap.
/// </summary>
[RequireComponent(typeof(Camera))]
public class AreaMapCamera : MonoBehaviour
{
      bool previousFogState = false;

	// Disable fog
      private void OnPreRender()
      {
            previousFogState = RenderSettings.fog;

            RenderSettings.fog = false;
      }

	// Restore fog
      private void OnPostRender()
      {
            RenderSettings.fog = previousFogState;
      }
}
