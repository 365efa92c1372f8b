using UnityEngine;
using System;

public class ShaderManager : MonoBehaviour
{
	// Shaders to use
	public ShaderSet shaders;
	
	// Light map to use
	Texture2D lightMap;
	
	// Dynamic exterior lighting
	private const float changeDistance = 0.5f;
	private Transform myTransform;
	private Color exposureColor;
	private bool isExterior;
	private bool isTransparent;
	private bool isIncinerating;
	private bool isGhost;
	private bool isDrain;
	private bool isActive;
	private Renderer[] myRenderers = new Renderer[6];
	private Vector3 currentCatch = Vector3.zero;
	
	// For customizable material count (ie if the fireworks staff effect uses 2 different skin materials).
	public int maxMaterialDepth = 1;
	
	// Body normal map
	public string bodyTextureName;
	private Texture normalMapBody;
	
	// Head normal map
	public string headTextureName;
	private Texture normalMapHead;
	
	// Hair normal map
	private Texture  normalMapHair;
	
	// Helm normal map
	private Texture normalMapHelm;
	
	public Texture2D LightMap 
	{ 
		get
		{
			return lightMap;
		}
		
		set
		{
			lightMap = value;
		}
	}
	
	// Set transparent
	public bool Transparent
	{
		set
		{
			isTransparent = value;
			UpdateShaders();
		}
		
		get
		{
			return isTransparent;
		}
	}
	
	// Set fading away
	public bool Incinerate
	{
		set
		{
			isIncinerating = value;
			UpdateShaders();
		}
	}
	
	// Set ethereal
	public bool Ghost
	{
		set
		{
			isGhost = value;
			UpdateShaders();
		}
	}
	
	// Set draining
	public bool Drain
	{
		set
		{
			isDrain = value;
			UpdateShaders();
		}
	}
	
	// Activate character shading
	public bool Active
	{
		set
		{
			// Find model object
			if (myTransform == null)
			{
				myTransform = transform.FindChild("Model");
			}
			
			// Check if level is exterior
			if (Level.CurrentLevel != null)
			{
				isExterior = Level.CurrentLevel.sunlight;
			}
			currentCatch = new Vector3(-999,0,-999);
			isActive = value;
			if (value)
			{
				for (int i = 0; i < myRenderers.Length; i++)
				{
					UpdateRendererShader((RendererType)i, myRenderers[i]);
					UpdateRendererColor((RendererType)i, myRenderers[i]);
				}
				this.enabled = true;
			}
			else
			{
				for (int i = 0; i < myRenderers.Length; i++)
				{
					UpdateRendererShader((RendererType)i, myRenderers[i]);
				}
				this.enabled = false;
			}
		}
	}
	
	// Set renderer
	public void SetRenderer(RendererType renderType, GameObject root)
	{
		if (root != null)
		{
			// Store it
			Renderer myRenderer = root.GetComponentInChildren<Renderer>();
			myRenderers[(int)renderType] = myRenderer;
			
			// Get normal map
			if (myRenderer != null)
			{
				if (renderType == RendererType.Hair || renderType == RendererType.Helm || renderType == RendererType.Body)
				{
					LoadNormalMap(renderType, myRenderer);
				}
			}	
		}
	}
	
	// Get a particular renderer
	public Renderer GetRenderer(RendererType renderType)
	{
		return myRenderers[(int)renderType];
	}
	
	// On init
	void Awake()
	{
		// Find character model
		myTransform = transform.FindChild("Model");
	}
	
	// On continually trickling time
	void Update() 
	{
		// Apply dynamic lighting
		if (lightMap != null)
		{
			if (myTransform.position.x > currentCatch.x + changeDistance ||
			    myTransform.position.x < currentCatch.x - changeDistance ||
				myTransform.position.z > currentCatch.z + changeDistance ||
			    myTransform.position.z < currentCatch.z - changeDistance)
			{
				// Apply
				for (int i = 0; i < myRenderers.Length; i++)
				{
					UpdateRendererColor((RendererType)i, myRenderers[i]);
				}
				
				// Save as new light catch
				currentCatch.x = myTransform.position.x;
				currentCatch.z = myTransform.position.z;
			}
		}
	}
	
	// Retrieving normal map for prefabs
	public Texture GetNormalMap(RendererType renderType, string textureName)
	{
		if (renderType == RendererType.Body && textureName.Contains("_head_"))
		{
			return normalMapHead;
		}
		if (renderType == RendererType.Body)
		{
			return normalMapBody;
		}
		if (renderType == RendererType.Hair)
		{
			return normalMapHair;
		}
		if (renderType == RendererType.Helm)
		{
			return normalMapHelm;
		}
		return null;
	}
	
	// Load normal map into proper location
	void LoadNormalMap(RendererType renderType, Renderer myRenderer)
	{		
		if (shaders.UsesNormals)
		{
			Character myCharacter = (Character)GetComponent(typeof(Character));
			if (myCharacter != null)
			{
				if (renderType == RendererType.Body)
				{
					LoadNormalMapBody(myCharacter);
					if (RendersHead(myRenderer))
					{
						LoadNormalMapHead(myCharacter);
					}
				}
				else if (renderType == RendererType.Helm)
				{
					LoadNormalMapHelm(myCharacter);
				}
				else if (renderType == RendererType.Hair)
				{
					LoadNormalMapHair(myCharacter);
				}
			}
			else 
			{
				LoadNormalMapBody(null);
			}
		}
	}
		
	void LoadNormalMapBody(Character myCharacter)
	{
		normalMapBody = null;
		string texName = null;
		if (myCharacter is Player) { texName = Player.Model.GetNormalMapName(ModelPartType.Body); }
		else { texName = bodyTextureName; }
		if (texName != null) { normalMapBody = Resources.Load("Normals/" + texName) as Texture; }
	}
	
	void LoadNormalMapHead(Character myCharacter)
	{
		normalMapHead = null;
		string texName = null;
		if (myCharacter is Player)  { texName = Player.Model.GetNormalMapName(ModelPartType.Head); }
		else { texName = headTextureName; }
		if (texName != null) { normalMapHead = Resources.Load("Normals/" + texName) as Texture; }
	}
	
	void LoadNormalMapHelm(Character myCharacter)
	{
		normalMapHelm = null;
		string texName = null;
		if (myCharacter.Helm != null) { texName = myCharacter.Helm.GetNormalMapName(); }
		if (texName != null) { normalMapHelm = Resources.Load("Normals/" + texName) as Texture; }
	}
	
	void LoadNormalMapHair(Character myCharacter)
	{
		normalMapHair = null;
		string texName = null;
		if (myCharacter is Player) { texName = Player.Model.GetNormalMapName(ModelPartType.Hair); }
		if (texName != null) { normalMapHair = Resources.Load("Normals/" + texName) as Texture; }
	}
	
	bool RendersHead(Renderer myRenderer)
	{
		if (myRenderer != null) 
		{
			for (int i = 0; i < myRenderer.materials.Length; i++)
			{
				if (myRenderer.materials[i].mainTexture.name.Contains("_head_"))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	// Check if the player should have different shader properties
	void UpdateShaders()
	{
		for (int i = 0; i < myRenderers.Length; i++)
		{
			UpdateRendererShader((RendererType)i, myRenderers[i]);
		}
	}
	
	// Set a renderer's shader
	void UpdateRendererShader(RendererType renderType, Renderer myRenderer)
	{
		if (myRenderer != null)
		{
			// Apply to all materials
			int count = GetNumMaterials(renderType, myRenderer);
			for (int i = 0; i < count; i++)
			{
				// Check if material can shade
				if (CanShadeMaterial(myRenderer, myRenderer.materials[i]))
				{
					// Check if effects should be added
					if (isActive)
					{
						// Apply appropriate shader
						if (isIncinerating) 
						{
							shaders.SetIncinerateShader(this, renderType, myRenderer.materials[i]);
						}
						
						else if (isGhost)
						{
							shaders.SetStealthShader(this, renderType, myRenderer.materials[i]);
						}
						
						else if (isDrain)
						{
							shaders.SetDrainShader(this, renderType, myRenderer.materials[i]);
						}
							
						else if (isExterior) 
						{
							shaders.SetExteriorShader(this, renderType, myRenderer.materials[i], isTransparent);
						}
							
						else 
						{
							shaders.SetInteriorShader(this, renderType, myRenderer.materials[i], isTransparent);
						}
					}
					else
					{
						shaders.SetInactiveShader(this, renderType, myRenderer.materials[i], false);
					}
					
					// Set hair blocker (splits up hair texture to shade up top)
					if (renderType == RendererType.Hair)
					{
						SetHairBlocker(myRenderer, !isGhost);
					}
				}
			}
		}
	}
	
	void SetHairBlocker(Renderer hairRenderer, bool isActive)
	{
		if (hairRenderer != null && hairRenderer.transform.childCount >= 1)
		{
			Transform hairBlocker = hairRenderer.transform.GetChild(0);
			if (hairBlocker != null)
			{
				hairBlocker.gameObject.SetActive(isActive);
			}
		}
	}
	
	// Set a renderer's color
	void UpdateRendererColor(RendererType renderType, Renderer myRenderer)
	{
		if (lightMap == null) 
		{ 
			return; 
		}
		
		if (myRenderer == null) 
		{ 
			return; 
		}
		
		// Get exposure color from texture
		RaycastHit depthHit;
		Vector3 rayOrigin = new Vector3(myTransform.position.x, myTransform.position.y + 1, myTransform.position.z);
		if (!Physics.Raycast(rayOrigin, -Vector3.up, out depthHit, 5)) 
		{ 
			return; 
		}
		
		for (int i = 0; i < myRenderer.materials.Length; i++)
		{
			// Check if can color material
			if (CanColorMaterial(myRenderer, myRenderer.materials[i]))
			{
		 		exposureColor = lightMap.GetPixelBilinear(depthHit.textureCoord2.x, depthHit.textureCoord2.y);
		
				// Apply appropriate color
				if (!isExterior) 
				{
					shaders.SetInteriorColor(myRenderer.materials[i], exposureColor);
				}						
				else 
				{
					shaders.SetExteriorColor(myRenderer.materials[i], exposureColor);
				}
			}
		}
	}
	
	int GetNumMaterials(RendererType renderType, Renderer myRenderer)
	{
		if (renderType == RendererType.Body)
		{
			return Mathf.Min(myRenderer.materials.Length, maxMaterialDepth);
		}
		else
		{	
			return Mathf.Min(myRenderer.materials.Length, 1);
		}
	}
	
	bool CanShadeMaterial(Renderer myRenderer, Material myMaterial)
	{
		// Check for valid material
		if (myMaterial == null)
		{
			return false;
		}
		
		// Always shade hair
		if (myRenderer.name == "Hair")
		{
			return true;
		}
		
		// Don't modify effects or invisible textures to use normal maps, they don't have em
		else if (myMaterial.shader.name.Contains("/Fadable")) 
		{
			return false;
		}
		
		// Valid material
		return true;
	}
	
	bool CanColorMaterial(Renderer myRenderer, Material myMaterial)
	{
		// Check for valid material
		if (myMaterial == null)
		{
			return false;
		}
		
		// Color all non-character materials
		if (myRenderer.materials.Length == 1)
		{
			return true;
		}
		
		// Color all non-player character materials
		else if (myMaterial.name.StartsWith("Character -"))
		{
			return false;
		}
		
		// Valid material
		return true;
	}
}
