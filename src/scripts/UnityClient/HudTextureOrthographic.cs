using UnityEngine;

// A general class for GUITexture orthographic camera implementation, for GUI rendering on the scene.
public class HudTextureOrthographic : HudTexture {

  public AnchorType anchor;

  // Apply offsets to the default anchor.
  public float x;
  public float z;

  protected override void Awake()
  {
    if(camera) {
      camera.orthographicSize = Screen.height / 2.0f;
      camera.transform.position = new Vector3(0, Screen.height / 2.0f, 0);
    }
    else {
      // Scale based on branding.
      float multiplier = WindowStyle.GetIconSizeMultiplier();

      // Base anchor position.
      float anchorX = 1.0f;
      float anchorZ = 1.0f;

      if (anchor == AnchorType.TopLeft)
      {
        anchorX = -Screen.width / 2.0f;        
        anchorZ = Screen.height / 2.0f;
      }

      if (anchor == AnchorType.TopRight)
      {
        anchorX = Screen.width / 2.0f;
        anchorZ = Screen.height / 2.0f;
      }

      // Save the level.
      float position = transform.position.y;

      // Special case for planes for a scale on the other axis.
      if (renderer)
      {
        transform.localScale = new Vector3(transform.localScale.x * multiplier, 1, transform.localScale.z * multiplier);
        // Inset.
        if (anchor == AnchorType.Arbitrary)
          transform.localPosition = new Vector3(transform.localPosition.x * multiplier, position, transform.localPosition.z * multiplier);
        // Apply anchor and offset.
        else
          transform.position = new Vector3(anchorX + x * multiplier, position, anchorZ + z * multiplier);
      }
      else
      {
        // Apply anchor and offset.
        transform.position = new Vector3(anchorX + x * multiplier, position, anchorZ + z * multiplier);
      }
    }
  }
}
