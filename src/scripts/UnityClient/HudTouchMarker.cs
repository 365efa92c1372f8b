/*
 * Shows a marker texture at a screen position and animates it growing, then shrinking, once before
 * hiding it. MarkLocation and MarkEnemy set the position, starting size and texture, then start
 * Flash; Clear hides the texture.
 */
using UnityEngine;
using System.Collections;

public class HudTouchMarker : MonoBehaviour
{
  const int markerStartingSize = 16;

  const int markerEndingSize = 36;

  public Texture locationMarkerTexture;

  public Texture enemyMarkerTexture;

  void Start()
  {
    guiTexture.enabled = false;
  }

  private IEnumerator Flash()
  {
    int delta = WindowStyle.GetIconSize(1);
    // Scale based on branding.
    int start = WindowStyle.GetIconSize(markerStartingSize);
    int end = WindowStyle.GetIconSize(markerEndingSize);
    guiTexture.enabled = true;
    int size = start;
    // Grows by delta each frame; if GetIconSize left sizes unchanged, 16 reaches 36 in 20 frames,
    // then shrinks back in 20 more.
    while (size < end)
    {
      size += delta;
      guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x, guiTexture.pixelInset.y, size, size);
      yield return null;
    }
    // Snaps to end in case the last step went past it.
    size = end;
    while (size > start)
    {
      size -= delta;
      guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x, guiTexture.pixelInset.y, size, size);
      yield return null;
    }
    guiTexture.enabled = false;
  }

  public void MarkLocation(Vector2 position)
  {
    // Scale based on branding.
    int size = WindowStyle.GetIconSize(markerStartingSize);
    guiTexture.pixelInset = new Rect(position.x, position.y, size, size);
    guiTexture.texture = locationMarkerTexture;
    StartCoroutine(Flash());
  }

  public void MarkEnemy(Vector2 position)
  {
    // Scale based on branding.
    int size = WindowStyle.GetIconSize(markerStartingSize);
    guiTexture.pixelInset = new Rect(position.x, position.y, size, size);
    guiTexture.texture = enemyMarkerTexture;
    StartCoroutine(Flash());
  }

  public void Clear()
  {
    // A running Flash keeps resizing and disables the texture when it finishes.
    guiTexture.enabled = false;
  }
}
