/*
 * Base for ambient behaviours; optional ones destroy themselves at low ambient detail, and Invoke
 * does nothing by default.
 */
using UnityEngine;

public abstract class AmbientAI : MonoBehaviour {

	public bool optional;
	
	protected virtual void Awake() {
		if (optional && Settings.AmbientDetail == SettingsType.Low) {
			GameObject.Destroy(gameObject);
		}
	}

	public virtual void Invoke(Character self) {
		
	}
}
