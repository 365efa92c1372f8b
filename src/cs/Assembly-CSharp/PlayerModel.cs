/*
 * Builds the player's visible body from Resources prefabs chosen by gender, skin, hair and armour,
 * and attaches it to the character. LoadBody assembles the prefab names from those choices, clears
 * the old body, creates the new body and hair, links the body's bones to the combatant and passes
 * the renderers to the character's shader handler. The three model fields are shared by Show and
 * Clear: Show toggles the renderers that LoadBody recorded, and Clear drops those references after
 * destroying the body. GetNormalMapName builds normal-map texture names from the same character
 * settings.
 */
using UnityEngine;

// Handles loading and showing/hiding the player model
public class PlayerModel : MonoBehaviour
{
	/// <summary>
	/// Set only by LoadBody and reset to null by Clear; nothing in this class assigns the head
	/// model, so the head branches of Show act only if it is set elsewhere.
	/// </summary>
	private GameObject headModel = null;
	private GameObject bodyModel = null;
	private GameObject hairModel = null;

	/// <summary>
	/// Hides or shows the whole player, including the shadow plane under the character's Model
	/// node, which is expected to exist there.
	/// </summary>
	public void Show (bool isVisible)
	{
		Player.Character.transform.Find("Model/vfx_shadowplane").gameObject.SetActive(isVisible);

		if (this.bodyModel != false)
		{ this.bodyModel.renderer.enabled = isVisible; }

		if (this.headModel != false)
		{ this.headModel.renderer.enabled = isVisible; }

		if (this.hairModel != false)
		{ this.hairModel.renderer.enabled = isVisible; }
	}

	/// <summary>
	/// Only hair is handled; any other part is ignored. Hair can carry one extra child mesh, whose
	/// renderer is toggled along with the main hair renderer.
	/// </summary>
	public void Show (ModelPartType part, bool isVisible)
	{
		if (part == ModelPartType.Hair)
		{
			if (this.hairModel != null)
			{
				this.hairModel.renderer.enabled = isVisible;
				if (this.hairModel.transform.childCount > 0)
				{ this.hairModel.transform.GetChild(0).renderer.enabled = isVisible; }
			}
		}
	}

	/// <summary>
	/// Each visual choice becomes a short name fragment, and the fragments are joined into
	/// Resources paths for the body and hair prefabs, so every combination needs a matching asset.
	/// </summary>
	public void LoadBody (GenderType gender, SkinColorType skin, HairColorType hair, string hairStyle, InventoryItemArmour armour)
	{
		// Gender prefix.
		string genderName = (gender == GenderType.Female) ? "f" : "m";

		// Skin color.
		string skinColorName = (skin == SkinColorType.Black) ? "black" : (skin == SkinColorType.Brown) ? "brown" : "white";

		// Hair color.
		string hairColorName = (hair == HairColorType.Blonde) ? "blonde" : (hair == HairColorType.Red) ? "red" : (hair == HairColorType.Brown) ? "brown" : "black";

		// Material type for tight clothes and armour.
		string materialName = "naked";
		// Without armour the material stays "naked"; a material not listed here also leaves
		// "naked" in place.
		if (armour != null)
		{
			if (armour.material == MaterialType.Bronze)
				materialName = "bronze";
			if (armour.material == MaterialType.Steel)
				materialName = "steel";
			if (armour.material == MaterialType.Leather)
				materialName = "leather";
			if (armour.material == MaterialType.Cloth)
				materialName = "cloth";
			if (armour.material == MaterialType.Meteorium)
				materialName = "meteor";
		}

		// Tint type for tight clothes and armour.
		string tintName = string.Empty;
		// The tint is appended straight after the armour name, so it carries its own underscore;
		// no tint or an unlisted tint adds nothing.
		if (armour != null)
		{
			if (armour.tintType == ArmourTintType.Gray)
				tintName = "_gray";
			if (armour.tintType == ArmourTintType.Green)
				tintName = "_green";
			if (armour.tintType == ArmourTintType.Red)
				tintName = "_red";
		}

		// Armour style name.
		string armourName = "naked";
		// Any armour type not listed keeps the "naked" body, the same as having no armour.
		if (armour != null)
		{
			if (armour.armourType == ArmourType.Leather)
				armourName = "leather";
			if (armour.armourType == ArmourType.NorthernLeather)
				armourName = "northleather";
			if (armour.armourType == ArmourType.StuddedLeather)
				armourName = "studleather";
			if (armour.armourType == ArmourType.BandedMail)
				armourName = "banded";
			if (armour.armourType == ArmourType.ChainMail)
				armourName = "chainmail";
			if (armour.armourType == ArmourType.ChainShirt)
				armourName = "chainshirt";
			if (armour.armourType == ArmourType.HalfPlate)
				armourName = "halfplate";
			if (armour.armourType == ArmourType.FullPlate)
				armourName = "fullplate";
			if (armour.armourType == ArmourType.Oblong)
				armourName = "oblong";
			if (armour.armourType == ArmourType.RobeGrand)
				armourName = "robegrand";
			if (armour.armourType == ArmourType.RobeScholar)
				armourName = "robescholar";
			if (armour.armourType == ArmourType.Hide)
				armourName = "hide";
			if (armour.armourType == ArmourType.EldwynFighter)
				armourName = "northhide";
			if (armour.armourType == ArmourType.EldwynRogue)
				armourName = "northstud";
			if (armour.armourType == ArmourType.EldwynMage)
				armourName = "northrobe";
		}

		// Clear any model currently in the container.
		this.Clear();

		// Example: a female with brown skin and no armour gives "Models/mo_bpf_naked_naked_brown",
		// since both the armour and material fragments default to "naked" and the tint is empty.
		string bodyModelFilename = "Models/mo_bp" + genderName + "_" + armourName + tintName + "_" + materialName + "_" + skinColorName;
		this.bodyModel = Instantiate(Resources.Load(bodyModelFilename), this.transform.position, this.transform.rotation) as GameObject;
		// Parenting the body to this container and naming it "Model" lets Clear find it and
		// destroy it on the next load.
		this.bodyModel.transform.parent = this.transform;
		this.bodyModel.name = "Model";
		// Bone nodes must be linked to the new body before anything tries to attach weapons,
		// shields or UI to the character.
		BlessModel (Player.Character, this.bodyModel.transform);
		Player.Character.Shaders.SetRenderer(RendererType.Body, this.bodyModel);

		// Hair is skipped for the "bald" style or when the armour covers the head; in those cases
		// hairModel stays null after Clear.
		bool displayHair = (hairStyle != "bald");

		// Adjust for helms
		if (armour != null)
		{
			if (armour.coversHead)
				displayHair = false;
		}

		if (displayHair)
		{
			Transform bone = Player.Character.GetModelNode(ModelNodeType.Head);
			// Example: female, brown skin, blonde hair and style S give
			// "Hairs/mo_hpf_brown_S_blonde".
			string hairModelFilename = "Hairs/mo_hp" + genderName + "_" + skinColorName + "_" + hairStyle + "_" + hairColorName;
			this.hairModel = Instantiate(Resources.Load(hairModelFilename), bone.position, bone.rotation) as GameObject;
			// The hair is parented to the head bone and not to the body container, so it follows
			// head movement.
			this.hairModel.transform.parent = bone;
			this.hairModel.transform.localPosition = new Vector3 (0.0f, -0.001f, 0.0f);
			this.hairModel.name = "Hair";

			Player.Character.Shaders.SetRenderer(RendererType.Hair, this.hairModel);
		}

		// Create a unified submesh for the extra skin layer
		CreateUnifiedSubmesh (this.bodyModel);

		Geometry.SetLayerRecursively(this.bodyModel, Player.Character.gameObject.layer);
		Player.Character.EventModelUpdate(ModelPartType.Body);
	}

	/// <summary>
	/// Only the child named "Model" is destroyed. DestroyImmediate removes it at once, so a body
	/// created straight after in LoadBody is not found by mistake.
	/// </summary>
	public void Clear()
	{
		// Destroy any currently attached model with the name "Model".
		Transform t = this.transform.FindChild("Model");
		if (t != null)
		{ DestroyImmediate (t.gameObject); }

		this.headModel = null;
		this.bodyModel = null;
		this.hairModel = null;
	}

	/// <summary>
	/// Returns null for a part or skin colour not covered below.
	/// </summary>
	public string GetNormalMapName (ModelPartType part)
	{
		if (part == ModelPartType.Head)
		{
			if (Player.Character.Gender == GenderType.Female)
			{
				if (Player.Character.SkinColor == SkinColorType.White)
					return "pcf_head_wh01_512_n";
				if (Player.Character.SkinColor == SkinColorType.Brown)
					return "pcf_head_br01_512_n";
				if (Player.Character.SkinColor == SkinColorType.Black)
					return "pcf_head_bk01_512_n";
			}
			else
			{
				if (Player.Character.SkinColor == SkinColorType.White)
					return "pcm_head_wh01_512_n";
				if (Player.Character.SkinColor == SkinColorType.Brown)
					return "pcm_head_br01_512_n";
				if (Player.Character.SkinColor == SkinColorType.Black)
					return "pcm_head_bk01_512_n";
			}
		}

		if (part == ModelPartType.Body)
		{
			// With armour equipped, the armour item supplies its own normal map name; otherwise a
			// gender-specific undergarment map is used.
			if (Player.Character.Armour != null)
			{ return Player.Character.Armour.GetNormalMapName(); }
			else
			{
				if (Player.Character.gender == GenderType.Male)
				{ return "pcm_undergarments_512_n"; }
				else
				{ return "pcf_undergarments_512_n"; }
			}
		}

		if (part == ModelPartType.Hair)
		{
			string result = null;

			// Example: a female with black skin gives "pcf_hair_bk_" followed by the hair style
			// and then "_256_n".
			if (Player.Character.Gender == GenderType.Female)
			{ result = "pcf_hair_"; }
			else
			{ result = "pcm_hair_"; }

			if (Player.Character.SkinColor == SkinColorType.Black)
			{ result += "bk_"; }
			if (Player.Character.SkinColor == SkinColorType.Brown)
			{ result += "br_"; }
			if (Player.Character.SkinColor == SkinColorType.White)
			{ result += "wh_"; }

			result += Player.Character.HairStyle;

			result += "_256_n";

			return result;
		}

		return null;
	}

	/// <summary>
	/// Looks up named bones in the new body and stores them on the combatant as attachment points.
	/// A bone that is missing is stored as whatever Geometry.GetChild returns for it. A null
	/// combatant does nothing.
	/// </summary>
	private static void BlessModel (Combatant c, Transform model)
	{
		if (c != null)
		{
			c.ChestNode = Geometry.GetChild(model, "DAMAGE_CHEST");
			c.CrownNode = Geometry.GetChild(model, "UI");
			c.HandLeftNode = Geometry.GetChild(model, "Bip01 Prop2");
			c.HandRightNode = Geometry.GetChild(model, "Bip01 Prop1");
			// Some rigs name the right-hand prop bone "Bip001 Prop1", so that name is tried when
			// the usual one is missing.
			if (c.HandRightNode == null)
			{ c.HandRightNode = Geometry.GetChild(model,"Bip001 Prop1"); }
			c.HandShieldNode = Geometry.GetChild(model, "Bip01 L Forearm");
			c.StowShieldNode = Geometry.GetChild(model, "Bip01_Stow_Shield");
			c.StowBackNode = Geometry.GetChild(model, "Bip01_Stow_Main");
			c.StowHipNode = Geometry.GetChild(model, "Bip01_Stow_HipR");
		}
	}

	// Adds a submesh to contain triangles that need to be treated as an extra skin layer.
	private void CreateUnifiedSubmesh (GameObject model)
	{
		SkinnedMeshRenderer smr = model.GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		if (smr != null)
		{
			Mesh mesh = smr.sharedMesh;
			// Runs only when the mesh has exactly two submeshes. After one run it has three, so
			// later loads of a prefab that shares this mesh leave it alone.
			if (mesh != null && mesh.subMeshCount == 2)
			{
				// sharedMesh is the mesh asset shared by every renderer that uses it, so this
				// extra submesh applies to all of them, not just this copy.
				mesh.subMeshCount = mesh.subMeshCount + 1;

				// Copy triangles from the first two submeshes to the new submesh.
				int[] firstTriangles = mesh.GetTriangles(0);
				int[] secondTriangles = mesh.GetTriangles(1);
				System.Collections.Generic.List<int> triangles = new System.Collections.Generic.List<int>(firstTriangles.Length + secondTriangles.Length);
				if (triangles != null)
				{
					triangles.AddRange(firstTriangles);
					triangles.AddRange(secondTriangles);

					// The new last submesh holds the triangles of both original submeshes, so the
					// whole surface can take a second material layer.
					mesh.SetTriangles(triangles.ToArray(), mesh.subMeshCount - 1);
				}
			}
		}
	}
}
