using UnityEngine;

// A HUD texture which is just displayed centered on the screen.
// This includes alert overlays and other indicators like the summoning icon.
public class HudTextureInset : HudTexture {

  protected override void Awake()
  {
    if(guiTexture) {
      float multiplier = WindowStyle.GetIconSizeMultiplier();
      Rect s = guiTexture.pixelInset;
      guiTexture.pixelInset = new Rect(multiplier * s.xMin, multiplier * s.yMin, multiplier * s.width, multiplier * s.height);
    }
  }
}
