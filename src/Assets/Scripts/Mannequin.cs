/*
 * A decorative animated figure. In Awake it destroys itself if it is optional and ambient detail
 * is not High. Otherwise it loops the idle animation on its "Model" child, sets up the shader with
 * the current level's light map, and adds a shadow plane under itself.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Mannequin : MonoBehaviour
{		
	public ModelType modelType;
	public bool optional=true;
	public string IdleAnimation="hub1_Un";
	
	private void Awake() {
		if (!CanRunOnThisDevice()) {
			Destroy(gameObject);
			return;
		}
		Transform model=transform.Find("Model");
		if (model!=null) {
			InitializeAnimations(model);
			InitializeShader(model);
			CreateShadow();
		}
	}
	
	private bool CanRunOnThisDevice() {
		// A non-optional mannequin is kept at every detail level.
		if (optional && Settings.AmbientDetail!=SettingsType.High) {
			return false;
		} else {
			return true;
		}
	}
	
	private void InitializeShader(Transform myModel) {
		ShaderManager shader=(ShaderManager)GetComponentInChildren(typeof(ShaderManager));
		if (shader!=null) {
			shader.SetRenderer(RendererType.Body,myModel.gameObject);
			if (Level.CurrentLevel!=null) {
				shader.LightMap=Level.CurrentLevel.lightMap;
			}
			shader.Active=true;
		}
	}
	
	private void InitializeAnimations(Transform myModel) {
		// Loop mode is set only when the clip exists, but Play is called either way.
		if (myModel.animation[IdleAnimation]!=null) {
			myModel.animation[IdleAnimation].wrapMode=WrapMode.Loop;
		}
		myModel.animation.Play(IdleAnimation);
	}
	
	private void CreateShadow() {
		GameObject shadowPlane=Game.Instance.GetResource(GameResourceType.ShadowPlane);
		// The shadow is parented to the mannequin and shares its layer.
		GameObject model=(GameObject)Instantiate(shadowPlane,transform.position,transform.rotation);
		if (model!=null) {
			model.name="vfx_shadow";
			model.transform.parent=transform;
			model.layer=gameObject.layer;
		}		
	}
}
