using UnityEngine;

/// <summary>
/// The player's portrait on the HUD ("Buttons/PlayerButton"): the portrait with rings of health and mana left.
/// </summary>
public class PlayerHealthGauge : HudPortrait
{
	public Transform healthCircle; // ring showing the health left
	public Transform manaCircle; // ring showing the mana left
	public Transform portraitCircle; // the player's portrait

	/// <summary>
	/// Shows the player's portrait picture.
	/// </summary>
	public void SetPortrait(Texture picture)
	{
		portraitCircle.renderer.material.mainTexture = picture;
	}

	/// <summary>
	/// Turns the health ring to the part of health left.
	/// </summary>
	public void UpdateHealth(int currentHealthPoints, int maximumHealthPoints)
	{
		healthCircle.localRotation = Quaternion.Euler(0.0f, GetRingAngle(currentHealthPoints, maximumHealthPoints), 0.0f);
	}

	/// <summary>
	/// Turns the mana ring to the part of mana left.
	/// </summary>
	public void UpdateMana(int currentManaPoints, int maximumManaPoints)
	{
		manaCircle.localRotation = Quaternion.Euler(0.0f, GetRingAngle(currentManaPoints, maximumManaPoints), 0.0f);
	}

	// a full ring is at 0 degrees, an empty one at -180
	private float GetRingAngle(int current, int maximum)
	{
		if (maximum <= 0)
		{
			return -180.0f;
		}
		return -180.0f + Mathf.Clamp(current, 0, maximum) * (180.0f / maximum);
	}

	public override void Show(bool visible)
	{
		base.Show(visible);
		healthCircle.gameObject.SetActive(visible);
		manaCircle.gameObject.SetActive(visible);
		portraitCircle.gameObject.SetActive(visible);
	}
}
