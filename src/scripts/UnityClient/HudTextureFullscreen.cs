using UnityEngine;

// An animated full-screen graphics which covers the entire screen when active.
public class HudTextureFullscreen : HudTexture
{
  protected override void Awake()
  {
    if(guiTexture) {
      Rect s = guiTexture.pixelInset;
      guiTexture.pixelInset = new Rect(s.xMin, s.yMin, Screen.width, Screen.height);
    }
  }

  void Update()
  {
    float n = Mathf.PerlinNoise(0, Time.time);
    float a = Mathf.Lerp(0.1f, 0.5f, n);

    Color newColor = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, a);
    guiTexture.color = newColor;
  }
}
