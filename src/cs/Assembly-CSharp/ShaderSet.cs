/*
 * Chooses and sets up character shaders on materials by renderer type, lighting context and detail
 * setting. ShaderSet gives no-op defaults; ShaderSetBase adds the stealth, drain and incinerate
 * effects that the diffuse, specular and specular-bump sets all share. ShaderSetDelegate holds two
 * sets and forwards each call to one of them according to Settings.CharacterDetail. Each concrete
 * set picks a fade, body, hair or prop shader and then fills that shader's ramp textures and
 * colour properties. Only the bump set uses the ShaderManager argument, to fetch normal maps.
 */
using UnityEngine;

// Base for shader sets that assign character shaders by renderer type
public abstract class ShaderSet : MonoBehaviour
{
	/// <summary>
	/// Only ShaderSetSpecularBump reports true; the delegate returns the answer of whichever set is
	/// active.
	/// </summary>
	public virtual bool UsesNormals
	{
		get { return (false); }
	}
	/// <summary>
	/// These defaults leave the material untouched, so a subclass that does not override a method
	/// does nothing for that call.
	/// </summary>
	public virtual void SetInteriorColor (Material m, Color c) { return; }
	public virtual void SetExteriorColor (Material m, Color c) { return; }
	public virtual void SetInteriorShader (ShaderManager mgr, RendererType type, Material m, bool isFade) { return; }
	public virtual void SetExteriorShader (ShaderManager mgr, RendererType type, Material m, bool isFade) { return; }
	public virtual void SetInactiveShader (ShaderManager mgr, RendererType type, Material m, bool isFade) { return; }
	public virtual void SetStealthShader (ShaderManager mgr, RendererType type, Material m) { return; }
	public virtual void SetDrainShader (ShaderManager mgr, RendererType type, Material m) { return; }
	public virtual void SetIncinerateShader (ShaderManager mgr, RendererType type, Material m) { return; }
}

// Common shaders
public class ShaderSetBase : ShaderSet
{
	/// <summary>
	/// Public fields are serialized by Unity and expected to be assigned on the component; a shader
	/// or texture that is left unset is applied as unset.
	/// </summary>
	public Shader interiorBodyShader;
	public Shader interiorHairShader;
	public Shader interiorFadeShader;
	public Shader interiorPropShader;
	public Shader exteriorBodyShader;
	public Shader exteriorHairShader;
	public Shader exteriorFadeShader;
	public Shader exteriorPropShader;
	public Shader universalDrainShader;
	public Shader universalIncinerateShader;
	public Shader universalStealthBodyShader;
	public Shader universalStealthHairShader;
	public Texture stealthRamp;
	public Texture interiorRamp;
	public Texture exteriorRamp;
	public Texture incinerationRamp;
	public Texture incinerationTexture;
	public Texture drainRamp;
	public Texture drainTexture;

	/// <summary>
	/// Hair gets its own stealth shader; every other renderer type uses the body version. Both use
	/// the same ramp.
	/// </summary>
	public override void SetStealthShader (ShaderManager mgr, RendererType type, Material m)
	{
		if (type == RendererType.Hair)
			m.shader = this.universalStealthHairShader;
		else
			m.shader = this.universalStealthBodyShader;
		m.SetTexture ("_Ramp", this.stealthRamp);
	}
	
	/// <summary>
	/// Drain and incineration ignore the renderer type and apply one shader with its effect
	/// textures to any material.
	/// </summary>
	public override void SetDrainShader (ShaderManager mgr, RendererType type, Material m)
	{
		m.shader = this.universalDrainShader;
		m.SetTexture ("_DrainEffect", this.drainTexture);
		m.SetTexture ("_LightRamp", this.drainRamp);
	}
	
	public override void SetIncinerateShader (ShaderManager mgr, RendererType type, Material m)
	{
		m.shader = this.universalIncinerateShader;
		m.SetTexture ("_Ramps", this.incinerationRamp);
		m.SetTexture ("_RampLUT", this.incinerationTexture);
	}
}

// Calls a correct shader set based on Settings.CharacterDetail
public class ShaderSetDelegate : ShaderSet
{
	/// <summary>
	/// With CharacterDetail at High every call goes to fastShaderSet, and with any other value to
	/// slowShaderSet, so both must be assigned. The setting is read on each call, so a change
	/// applies to the next material set up.
	/// </summary>
	public ShaderSet fastShaderSet;
	public ShaderSet slowShaderSet;

	public override bool UsesNormals
	{
		get
		{
			if (Settings.CharacterDetail == SettingsType.High)
				return (this.fastShaderSet.UsesNormals);
			else
				return (this.slowShaderSet.UsesNormals);
		}
	}
	public override void SetInteriorColor (Material m, Color c)
	{
		if (Settings.CharacterDetail == SettingsType.High)
			this.fastShaderSet.SetInteriorColor (m, c);
		else
			this.slowShaderSet.SetInteriorColor (m, c);
	}
	public override void SetExteriorColor (Material m, Color c)
	{
		if (Settings.CharacterDetail == SettingsType.High)
			this.fastShaderSet.SetExteriorColor (m, c);
		else
			this.slowShaderSet.SetExteriorColor (m, c);
	}
	public override void SetInteriorShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (Settings.CharacterDetail == SettingsType.High)
			this.fastShaderSet.SetInteriorShader (mgr, type, m, isFade);
		else
			this.slowShaderSet.SetInteriorShader (mgr, type, m, isFade);
	}
	public override void SetExteriorShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (Settings.CharacterDetail == SettingsType.High)
			this.fastShaderSet.SetExteriorShader (mgr, type, m, isFade);
		else
			this.slowShaderSet.SetExteriorShader (mgr, type, m, isFade);
	}
	public override void SetInactiveShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (Settings.CharacterDetail == SettingsType.High)
			this.fastShaderSet.SetInactiveShader (mgr, type, m, isFade);
		else
			this.slowShaderSet.SetInactiveShader (mgr, type, m, isFade);
	}
	public override void SetStealthShader (ShaderManager mgr, RendererType type, Material m)
	{
		if (Settings.CharacterDetail == SettingsType.High)
			this.fastShaderSet.SetStealthShader (mgr, type, m);
		else
			this.slowShaderSet.SetStealthShader (mgr, type, m);
	}
	public override void SetDrainShader (ShaderManager mgr, RendererType type, Material m)
	{
		if (Settings.CharacterDetail == SettingsType.High)
			this.fastShaderSet.SetDrainShader (mgr, type, m);
		else
			this.slowShaderSet.SetDrainShader (mgr, type, m);
	}
	public override void SetIncinerateShader (ShaderManager mgr, RendererType type, Material m)
	{
		if (Settings.CharacterDetail == SettingsType.High)
			this.fastShaderSet.SetIncinerateShader (mgr, type, m);
		else
			this.slowShaderSet.SetIncinerateShader (mgr, type, m);
	}
}

// Diffuse shader set for character body and hair
public class ShaderSetDiffuse : ShaderSetBase
{
	/// <summary>
	/// Indoors only the tint colour is set; _LightMix is left as it was.
	/// </summary>
	public override void SetInteriorColor (Material m, Color c)
	{ m.SetColor ("_Color", c); }

	public override void SetExteriorColor (Material m, Color c)
	{
		// Outdoors the colour's brightness also drives _LightMix through Unity's grayscale
		// weighting: pure red (1,0,0) gives 0.299 and white gives 1.
		m.SetFloat ("_LightMix", c.grayscale);
		m.SetColor ("_Color", c);
	}

	public override void SetInteriorShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		// isFade is checked first, so a fading material gets the fade shader whatever its type.
		// Helms share the body shader, and any type other than body, helm or hair falls through to
		// the prop shader.
		if (isFade)
		{ m.shader = this.interiorFadeShader; }
		else if (type == RendererType.Body || type == RendererType.Helm)
		{ m.shader = this.interiorBodyShader; }
		else if (type == RendererType.Hair)
		{ m.shader = this.interiorHairShader; }
		else
		{ m.shader = this.interiorPropShader; }

		// The interior diffuse shaders read one rim ramp; the exterior ones take a combined
		// diffuse-and-rim ramp instead.
		m.SetTexture ("_RimRamp", this.interiorRamp);
	}
	public override void SetExteriorShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (isFade)
		{ m.shader = this.exteriorFadeShader; }
		else if (type == RendererType.Body || type == RendererType.Helm)
		{ m.shader = this.exteriorBodyShader; }
		else if (type == RendererType.Hair)
		{ m.shader = this.exteriorHairShader; }
		else
		{ m.shader = this.exteriorPropShader; }

		m.SetTexture ("_DiffuseAndRimRamps", this.exteriorRamp);
	}
	/// <summary>
	/// isFade is ignored here: inactive characters always use the exterior shaders at full light.
	/// Color white with _LightMix 1 is what SetExteriorColor would set for a white colour.
	/// </summary>
	public override void SetInactiveShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (type == RendererType.Body || type == RendererType.Helm)
		{ m.shader = this.exteriorBodyShader; }
		else if (type == RendererType.Hair)
		{ m.shader = this.exteriorHairShader; }
		else
		{ m.shader = this.exteriorPropShader; }

		m.SetTexture ("_DiffuseAndRimRamps", this.exteriorRamp);
		m.SetColor ("_Color", Color.white);
		m.SetFloat ("_LightMix", 1.0f);
	}
}

// Specular shader set for character body and hair
public class ShaderSetSpecular : ShaderSetBase
{
	public Texture specularRamp;

	public override void SetInteriorColor (Material m, Color c)
	{ m.SetColor ("_Color", c); }

	public override void SetExteriorColor (Material m, Color c)
	{
		m.SetFloat ("_LightMix", c.grayscale);
		m.SetColor ("_Color", c);
	}

	public override void SetInteriorShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (isFade)
		{ m.shader = this.interiorFadeShader; }
		else if (type == RendererType.Body || type == RendererType.Helm)
		{ m.shader = this.interiorBodyShader; }
		else if (type == RendererType.Hair)
		{ m.shader = this.interiorHairShader; }
		else
		{ m.shader = this.interiorPropShader; }

		// Indoors a single texture supplies both the rim and specular ramps. The exterior version
		// below splits them into exteriorRamp and this class's own specularRamp.
		m.SetColor ("_SpecularColor", Color.white);
		m.SetTexture ("_RimAndSpecularRamps", this.interiorRamp);
	}
	public override void SetExteriorShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (isFade)
		{ m.shader = this.exteriorFadeShader; }
		else if (type == RendererType.Body || type == RendererType.Helm)
		{ m.shader = this.exteriorBodyShader; }
		else if (type == RendererType.Hair)
		{ m.shader = this.exteriorHairShader; }
		else
		{ m.shader = this.exteriorPropShader; }

		m.SetColor ("_SpecularColor", Color.white);
		m.SetTexture ("_DiffuseAndRimRamps", this.exteriorRamp);
		m.SetTexture ("_SpecularRamp", this.specularRamp);
	}
	public override void SetInactiveShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (type == RendererType.Body || type == RendererType.Helm)
		{ m.shader = this.exteriorBodyShader; }
		else if (type == RendererType.Hair)
		{ m.shader = this.exteriorHairShader; }
		else
		{ m.shader = this.exteriorPropShader; }

		m.SetColor ("_SpecularColor", Color.white);
		m.SetTexture ("_DiffuseAndRimRamps", this.exteriorRamp);
		m.SetTexture ("_SpecularRamp", this.specularRamp);
		m.SetColor ("_Color", Color.white);
		m.SetFloat ("_LightMix", 1.0f);
	}
}

// Specular and normalmapped shader set for character body and hair
public class ShaderSetSpecularBump : ShaderSetBase
{
	public Texture specularRamp;

	/// <summary>
	/// Declaring normal-map use tells callers that GetNormalMapName-style lookups are needed for
	/// this set.
	/// </summary>
	public override bool UsesNormals
	{
		get { return (true); }
	}
	public override void SetInteriorColor (Material m, Color c)
	{ m.SetColor ("_Color", c); }

	public override void SetExteriorColor (Material m, Color c)
	{
		m.SetFloat ("_LightMix", c.grayscale);
		m.SetColor ("_Color", c);
	}

	public override void SetInteriorShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (isFade)
		{ m.shader = this.interiorFadeShader; }
		else if (type == RendererType.Body || type == RendererType.Helm)
		{ m.shader = this.interiorBodyShader; }
		else if (type == RendererType.Hair)
		{ m.shader = this.interiorHairShader; }
		else
		{ m.shader = this.interiorPropShader; }

		// A normal map is filled in only when the shader has a _BumpMap slot that is still empty,
		// so a map already set is kept. The lookup uses the main texture's name, so the material
		// is expected to have a main texture.
		if (m.HasProperty ("_BumpMap") && m.GetTexture ("_BumpMap") == null)
		{ m.SetTexture ("_BumpMap", mgr.GetNormalMap (type, m.mainTexture.name)); }

		m.SetColor ("_SpecularColor", Color.white);
		m.SetTexture ("_RimAndSpecularRamps", this.interiorRamp);
	}
	public override void SetExteriorShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (isFade)
		{ m.shader = this.exteriorFadeShader; }
		else if (type == RendererType.Body || type == RendererType.Helm)
		{ m.shader = this.exteriorBodyShader; }
		else if (type == RendererType.Hair)
		{ m.shader = this.exteriorHairShader; }
		else
		{ m.shader = this.exteriorPropShader; }

		if (m.HasProperty ("_BumpMap") && m.GetTexture ("_BumpMap") == null)
		{ m.SetTexture ("_BumpMap", mgr.GetNormalMap (type, m.mainTexture.name)); }

		m.SetColor ("_SpecularColor", Color.white);
		m.SetTexture ("_DiffuseAndRimRamps", this.exteriorRamp);
		m.SetTexture ("_SpecularRamp", this.specularRamp);
	}
	/// <summary>
	/// Like the other sets, the inactive look uses exterior shaders at full white light; the normal
	/// map is still filled in if missing because the exterior shaders sample it.
	/// </summary>
	public override void SetInactiveShader (ShaderManager mgr, RendererType type, Material m, bool isFade)
	{
		if (type == RendererType.Body || type == RendererType.Helm)
		{ m.shader = this.exteriorBodyShader; }
		else if (type == RendererType.Hair)
		{ m.shader = this.exteriorHairShader; }
		else
		{ m.shader = this.exteriorPropShader; }

		if (m.HasProperty ("_BumpMap") && m.GetTexture ("_BumpMap") == null)
		{ m.SetTexture ("_BumpMap", mgr.GetNormalMap (type, m.mainTexture.name)); }

		m.SetColor ("_SpecularColor", Color.white);
		m.SetTexture ("_DiffuseAndRimRamps", this.exteriorRamp);
		m.SetTexture ("_SpecularRamp", this.specularRamp);
		m.SetColor ("_Color", Color.white);
		m.SetFloat ("_LightMix", 1.0f);
	}
}
