/*
 * Level-up indicator texture that starts hidden and is toggled through Show.
 */
using UnityEngine;

public class HudLevelupMarker : MonoBehaviour {
	
	void Start() {
		Show(false);
	}

	public void Show (bool isVisible) {
		guiTexture.enabled = isVisible;
	}	

}
