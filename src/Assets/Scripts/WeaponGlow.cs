/*
 * Animates objects through their renderer's material or local position. TargetSelected spirals
 * outward three turns and repeats. The two scrollers scale the main texture and scroll it along an
 * angle. WeaponGlow, while visible, pulses a tint between two colours and scrolls the texture.
 * Each reads renderer.material in Start, which gives the renderer its own material instance, and
 * changes that instance every frame.
 */
using UnityEngine;

public class TargetSelected : MonoBehaviour {
	
	public float range = 2;
	public float duration = 2;
	public bool loop = true;
	
	private Color prevAlpha;
	private float timeStarted = 0;
		
	void Start() {
		timeStarted = Time.time;
		prevAlpha = renderer.material.GetColor("_TintColor");
	}
	
	void Update() {
		// Progress rises from 0 to 1 over duration seconds. The angle reaches 1080 degrees, which
		// is three turns, and the radius reaches range halfway through. With duration 2, at 0.5 s
		// progress is 0.25, the angle 270 degrees and the radius 0.5 * range.
		float Progress = Mathf.Clamp((Time.time - timeStarted) / duration, 0f, 1f);
		transform.localPosition = (Quaternion.AngleAxis(Progress * 1080.0f, Vector3.up) * new Vector3(range * Mathf.Clamp(Progress * 2f, 0f, 1f), 0, 0));

		// The tint's alpha is zeroed during the first 1% of a pass and the colour read in Start is
		// restored afterwards.
		if (Progress < 0.01f) {
			Color A = prevAlpha;
			A.a = 0f;
			renderer.material.SetColor("_TintColor", A);
		}
		else
			renderer.material.SetColor("_TintColor", prevAlpha);

		// Moving timeStarted one second into the future makes the elapsed time negative, which the
		// clamp holds at 0. The object then waits hidden at the centre for a second before the
		// next pass.
		if (Progress >= 0.99f && loop)
			timeStarted = Time.time + 1;
	}
}

public class TextureScaleScroller : MonoBehaviour {

	public float scrollSpeed;
	public float scale;
	public float DirectionAngle;
    private float offset;
	private Material _weaponMat;

	void Start() {
		_weaponMat = renderer.material;
		offset = 0;
	}

	void Update () {
		if (scrollSpeed != 0)
		{
			offset += Time.deltaTime * scrollSpeed;
	        // The offset is reset to 0 once its magnitude reaches 10.
	        if (Mathf.Abs(offset) >= 10.0f)
	            offset = 0.0f;
			// The cosine and sine of DirectionAngle split the offset into U and V: 0 degrees
			// scrolls only U and 90 degrees only V.
			float Xo = Mathf.Cos(DirectionAngle * Mathf.Deg2Rad) * offset;
			float Yo = Mathf.Sin(DirectionAngle * Mathf.Deg2Rad) * offset;

	        // Animate the beam by scrolling the textures.
			_weaponMat.SetTextureScale("_MainTex", new Vector2(scale, scale));
			_weaponMat.SetTextureOffset("_MainTex", new Vector2(Xo, Yo));
		}
	}
}

/// <summary>
/// Same as TextureScaleScroller, except the X and Y texture scales are set separately.
/// </summary>
public class TextureScaleXYScroller : MonoBehaviour {

	public float scrollSpeed;
	public float scaleX;
	public float scaleY;
	public float DirectionAngle;
    private float offset;
	private Material _weaponMat;

	void Start() {
		_weaponMat = renderer.material;
		offset = 0;
	}

	void Update () {
		if (scrollSpeed != 0)
		{
			offset += Time.deltaTime * scrollSpeed;
	        if (Mathf.Abs(offset) >= 10.0f)
	            offset = 0.0f;
			float Xo = Mathf.Cos(DirectionAngle * Mathf.Deg2Rad) * offset;
			float Yo = Mathf.Sin(DirectionAngle * Mathf.Deg2Rad) * offset;
	        // Animate the beam by scrolling the textures.
			_weaponMat.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
			_weaponMat.SetTextureOffset("_MainTex", new Vector2(Xo, Yo));
		}
	}
}

public class WeaponGlow : AnimatedParticles {

	public float scrollSpeed;

	public float glowSpeed;
	public Color min;
	public Color max;
    private float offset;
	private Material _weaponMat;

	void Start() {
		_weaponMat = renderer.material;
		offset = 0;
	}

	void Update () {
		if (IsAnimated()) {
			if (glowSpeed != 0)
			{
				// Abs(cos) reaches 1, which gives max, and 0, which gives min, twice per cosine
				// period, so a full pulse repeats every pi/glowSpeed seconds.
				Color colorLerped = Color.Lerp(min, max, Mathf.Abs( Mathf.Cos (Time.time * glowSpeed) ));
				// The colour is written to both _TintColor and the main colour so shaders using
				// either property show it.
				_weaponMat.SetColor("_TintColor", colorLerped);
				_weaponMat.color = colorLerped;
	    	}
			if (scrollSpeed != 0)
			{
				offset += Time.deltaTime * scrollSpeed;
	        	// Here the offset wraps at a magnitude of 100 and scrolls only along U.
	        	if (Mathf.Abs(offset) >= 100.0f)
	            	offset = 0.0f;
	        	// Animate the beam by scrolling the textures.
				_weaponMat.SetTextureOffset("_MainTex", new Vector2(offset, 0));
			}
		}
	}
}
