/*
 * Fades a HUD GUITexture's alpha between zero and about one half with per-frame coroutines. A fade
 * starts only when neither flag is set, so requests made during a fade are dropped. Each fade
 * disables this behaviour, pausing any subclass Update; fade-in re-enables it when done, while
 * fade-out leaves it off and hides the texture.
 */
using UnityEngine;
using System.Collections;

// A base class for Unity GUITexture objects which are part of the HUD.
public abstract class HudTexture : MonoBehaviour
{
  private bool isFadingOut = false;
  private bool isFadingIn = false;

  protected virtual void Awake() {}

  public bool Visible
  {
      get { return guiTexture.enabled; }
      set
      {
        guiTexture.enabled = value;
        enabled = value;
      }
  }

  public void FadeOut(float duration)
  {
    if (!isFadingIn && !isFadingOut) {
      StartCoroutine(FadeOutCoroutine(duration));
    }
  }

  private IEnumerator FadeOutCoroutine(float duration)
  {
    isFadingOut = true;
    enabled = false;
    // This is the step applied per rendered frame: with fixedDeltaTime 0.02 and duration 1, t
    // drops by 0.02 each frame, so going from 0.5 to zero takes 25 frames.
    float deltaTime = Time.fixedDeltaTime / duration;
    float t = Mathf.Min(guiTexture.color.a, .5f);
    while (t > 0) {
      t -= deltaTime;
      Color newColor = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, t);
      guiTexture.color = newColor;
      yield return null;
    }
    guiTexture.enabled = false;
    isFadingOut = false;
  }

  public void FadeIn(float duration)
  {
    if (!isFadingOut && !isFadingIn) {
      StartCoroutine(FadeInCoroutine(duration));
    }
  }

  private IEnumerator FadeInCoroutine(float duration)
  {
    isFadingIn = true;
    enabled = false;
    guiTexture.enabled = true;
    float deltaTime = Time.fixedDeltaTime / duration;
    float t = Mathf.Max(guiTexture.color.a, 0);
    while (t < .5f) {
      t += deltaTime;
      Color newColor = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, t);
      guiTexture.color = newColor;
      yield return null;
    }
    enabled = true;
    isFadingIn = false;
  }
}
