using UnityEngine;
using System.Collections;

public abstract class HudPortrait : MonoBehaviour {
    public Transform damageCircle; // center portrait which shows damage flash (red flash when companion takes damage)
    public Transform imageList; // list of center portraits; only one is visible at a time

    private Rect screenRect;
    
    /**
     * Remember the screen area of the portrait and hide its texture
     */
    public void Start() {
		screenRect = guiTexture.GetScreenRect();
		guiTexture.enabled = false;
    }

    public Rect GetScreenRect() {
        return screenRect;
    }

    /**
     * Show the HUD portrait widget
     * 
     * @param visible  True to make visible.
     */
    public virtual void Show(bool visible) {
        imageList.gameObject.SetActive(visible);
        damageCircle.gameObject.SetActive(false);
    }

    /**
     * Portrait was clicked
     */
	public virtual void Tap() {
	}

    /**
     * Flash the portrait
     */
    private bool isFlashing;
    public void Flash() {
        // animate/flash damage circle
        if (gameObject.activeInHierarchy && !isFlashing) {
            StartCoroutine(FlashCoroutine(0.25f));
        }
    }

    private IEnumerator FlashCoroutine(float duration) {
        isFlashing = true;
        damageCircle.gameObject.SetActive(true);
        yield return new WaitForSeconds(duration);
        damageCircle.gameObject.SetActive(false);
        isFlashing = false;
    }
}
