/*
 * Shows a name, a level and a health bar above a character, turned to face the main camera.
 * Initialize must run before Show or LateUpdate, because it stores the target character and looks
 * up the child transforms that those methods read. Each LateUpdate turns the parts toward the
 * camera, eases the fill width toward the current health fraction, and shrinks the whole bar when
 * the camera comes within 5 units. Show fills in the texts and can start a fade-in. Hide turns off
 * both the object and this component, and IsVisible reports that state.
 */
using UnityEngine;
using System.Collections;

public class FloatingHealthBar : MonoBehaviour {
	
	private Transform nameText;
	private Transform levelText;
	private Transform healthImage;
	private Transform barImage;
	
	private Character targetCharacter;
	
	public Color Color {
		 set {			
		 	// The setter finds the fill itself, so it works before Initialize. It assigns a new
		 	// copy of the material so that the colour change stays on this bar's fill.
		 	healthImage=base.transform.Find("Bar/Image");
			if (healthImage!=null) {
				Material instance=new Material(healthImage.renderer.material);
				instance.color=value;
				healthImage.renderer.material=instance;
			}
		 }
	}
	
	public void Initialize(Character target) {
		targetCharacter=target;
		base.transform.position=targetCharacter.GetModelNode(ModelNodeType.Crown).position;
		// The bar sits 0.2 units below the crown node.
		base.transform.position=new Vector3(base.transform.position.x,base.transform.position.y-0.2f,base.transform.position.z);
		
		// The name and level transforms are kept from earlier calls, but the bar and the fill are
		// looked up again on every call.
		if (nameText==null) {
			nameText=base.transform.Find("Name");
		}
		if (levelText==null) {
			levelText=base.transform.Find("Level");
		}
		barImage=base.transform.Find("Bar");
		healthImage=base.transform.Find("Bar/Image");
	}
	
	private void LateUpdate ()
	{
		if (Camera.main) {		
			Transform camera=Camera.main.transform;
			if (nameText!=null) {
				nameText.forward=camera.forward;
			}
			if (levelText!=null) {
				levelText.forward=camera.forward;
			}
			if (barImage!=null) {
				barImage.rotation=camera.rotation;
			}
			if (healthImage!=null) {
				// The fill is 0.75 wide at full health, and the position shift keeps its left edge
				// at -0.375. For example, 30 of 120 points gives 0.25, so the target width is
				// 0.1875 and x is -0.28125. The width moves halfway toward its target each frame,
				// while the position jumps straight to its new value.
				float current=(float)targetCharacter.GetHealthPoints();
				float percentage=current/targetCharacter.GetMaxHealthPoints();
				Vector3 target=new Vector3(0.75f*percentage,healthImage.localScale.y,healthImage.localScale.z);
				healthImage.localScale=Vector3.Lerp(healthImage.localScale,target,0.5f);
				healthImage.localPosition=new Vector3(-0.375f+0.375f*percentage,0,0);
			}	
			// Scale is 1 at 5 units or more. Closer than that, it drops by 0.15 per unit: 3 units
			// gives 0.7, and 0 units gives 0.25.
			float distance=Vector3.Distance(barImage.position,camera.position);
			float scale=1;
			if (distance<=5) {
				scale=1-((5-distance)*0.15f);
			}
			base.transform.localScale=new Vector3(scale,scale,scale);
		}
	}
	
	public void Show(bool fade) {
		base.gameObject.SetActive(true);
		this.enabled = true;	
		if (nameText!=null) {
			TextMesh mesh=(TextMesh)nameText.GetComponentInChildren(typeof(TextMesh));
			if (mesh!=null) {
				mesh.text=targetCharacter.DisplayName;
			}
		}
		if (levelText!=null) {
			TextMesh mesh=(TextMesh)levelText.GetComponentInChildren(typeof(TextMesh));
			if (mesh!=null) {
				mesh.text="Level: "+targetCharacter.GetLevel();
			}
			// The level text is hidden again on every Show until ShowLevel is called.
			levelText.gameObject.SetActive(false);
		}
		if (fade) {
			StartCoroutine(FadeIn());
		}
	}
	
	public void Hide() {
		base.gameObject.SetActive(false);
		this.enabled = false;
	}
	
	public bool IsVisible() {
		return enabled==true;
	}
	
	public void ShowLevel() {
		if (levelText!=null) {
			levelText.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The elapsed time is used directly as alpha, so the fade lasts about one second. The
	/// background stops updating once time reaches 0.6, which leaves its alpha just under 0.6. The
	/// text is looked up at "Text/Name", a different path from nameText.
	/// </summary>
	IEnumerator FadeIn() {
		Transform textImage=base.transform.Find("Text/Name");
		Transform backImage=base.transform.Find("Bar/Background");
		float time=0;
		while (time<1) {
			time+=Time.deltaTime;
			if (healthImage!=null) {
				Color instance=new Color(healthImage.renderer.material.color.r,healthImage.renderer.material.color.g,healthImage.renderer.material.color.b,time);
				healthImage.renderer.material.color=instance;
			}
			if (backImage!=null && time<0.6f) {
				Color instance=new Color(backImage.renderer.material.color.r,backImage.renderer.material.color.g,backImage.renderer.material.color.b,time);
				backImage.renderer.material.color=instance;
			}
			if (textImage!=null) {
				Color instance=new Color(textImage.renderer.material.color.r,textImage.renderer.material.color.g,textImage.renderer.material.color.b,time);
				textImage.renderer.material.color=instance;
			}
			yield return null;
		}
	}
}
