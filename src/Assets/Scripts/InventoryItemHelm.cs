/*
 * Defines a head-slot inventory item that equips onto the player character and spawns a
 * gender-specific helmet model on a character's head node. Equip and Unequip only act when
 * CanPlayerChangeGear allows it, keep Player.Character.Helm pointing at the worn helm, and toggle
 * hair visibility, while head-covering armour blocks equipping. Wear instantiates ModelF or
 * ModelM, parents it under the head node, and sets its local transform from one of two sources.
 * For a Player it reads six tables chosen by gender and skin colour and indexed by modelNumber,
 * and for any other Character it uses hard-coded cases keyed on modelType and modelNumber.
 * Unmatched cases fall back to a zero offset and unit scale.
 */
using UnityEngine;

public class InventoryItemHelm : InventoryItem
{
	/// <summary>
	/// Row count of each adjustment table below; the Player overloads of GetHelmetPosition and
	/// GetHelmetScale only read a row when modelNumber - 1 is below this value.
	/// </summary>
	private const int NUM_HELMET_MODELS = 9;

	/// <summary>
	/// Prefab instantiated by Wear for any owner whose gender is not Female, while ModelF is used
	/// for Female owners; if the chosen one is null, Wear creates nothing.
	/// </summary>
	public GameObject ModelM = null;
	public GameObject ModelF = null;
	/// <summary>
	/// One-based helmet model index that selects table row modelNumber - 1, the NPC special cases
	/// and the digits in GetNormalMapName; modelNumber 1 reads row 0.
	/// </summary>
	public int modelNumber = 1;
	/// <summary>
	/// Each of the six tables has one row per helmet model (row = modelNumber - 1), with columns 0
	/// to 2 as the local position offset and columns 3 to 5 as the local scale applied by Wear;
	/// column 2 is zero in every row. For example, a white female player wearing model 4 gets
	/// position (0.03687911, -0.004354791, 0) and scale (1, 1.01312, 1.021669).
	/// </summary>
	private float[ , ] femaleWhiteAdjustments =
		new float[,]{
			{ 0.01421913f, 0.002843349f, 0, 0.9256629f, 0.9991542f, 0.9815286f },
			{ 0.00163036f, -0.005195912f, 0, 0.9195145f, 0.9219067f, 1.014346f },
			{ 0.005412879f, -0.001378426f, 0, 0.899264f, 0.9342139f, 1 },
			{ 0.03687911f, -0.004354791f, 0, 1, 1.01312f, 1.021669f },
			{ 0.01848256f, 0.004988573f, 0, 0.9092964f, 0.9494198f, 1 },
			{ 0.001092658f, 0.001467439f, 0, 0.9179776f, 0.9615494f, 0.9252588f },
			{ 0.01521251f, 0.00107538f, 0, 0.86672f, 1, 0.9887151f },
			{ -0.002949266f, 0.003775692f, 0, 0.9f, 0.8580548f, 0.9525961f },
			{ 0.001532977f, 0.004909488f, 0, 0.9120969f, 0.8003162f, 0.9572295f }
		};
	/// <summary>
	/// Same layout as femaleWhiteAdjustments, read for female players whose SkinColor is Brown.
	/// </summary>
	private float[ , ] femaleBrownAdjustments =
	new float[ , ]{
		{ 0.0094832f, 0, 0, 0.9447757f, 0.9991542f, 1.008706f },
		{ -0.002459213f, -0.005195909f, 0, 0.9195145f, 0.9219067f, 1.014346f },
		{ 0.005412925f, 0.0004433197f, 0, 0.899264f, 0.9342139f, 0.9582167f },
		{ 0.03337025f, -0.002940322f, 0, 0.9598176f, 1.01312f, 0.9763336f },
		{ 0.01351236f, 0.004988582f, 0, 0.9092964f, 0.9494198f, 1 },
		{ -0.0006459194f, 0f, 0, 0.9312385f, 0.9615494f, 0.9696162f },
		{ 0.009084072f, 0.001075393f, 0, 0.8792462f, 1, 0.9887151f },
		{ -0.008223702f, 0.0001585424f, 0, 0.9f, 0.8580548f, 0.9525961f },
		{ -0.006833068f, 0.0003842863f, 0, 0.9120969f, 0.8003162f, 0.9572295f }
	};
	/// <summary>
	/// Same layout, read for female players whose SkinColor is Black.
	/// </summary>
	private float[ , ] femaleBlackAdjustments =
		new float[,]{
			{ 0.005854086f, 0.0006153413f, 0, 0.986501f, 0.9991542f, 1.023354f },
			{ -0.009256989f, -0.005195897f, 0, 0.9195145f, 0.8821595f, 0.9868941f },
			{ -0.007540141f, -0.002966559f, 0, 0.899264f, 0.8948389f, 0.9840815f },
			{ 0.02928922f, -0.007986169f, 0, 0.9741344f, 1.01312f, 1.009881f },
			{ 0.008216014f, 0.001300965f, 0, 0.9092964f, 0.9494198f, 1 },
			{ -0.002864251f, 0f, 0, 0.97f, 0.9615494f, 0.9696162f },
			{ 0.006686336f, -0.0005348774f, 0, 0.8922892f, 1, 0.9887151f },
			{ -0.009644404f, 0.0001585415f, 0, 0.9f, 0.8580548f, 0.9525961f },
			{ -0.008842249f, 0f, 0, 0.9120969f, 0.8003162f, 0.99f }
		};
	/// <summary>
	/// Same layout, read for players of any gender other than Female whose SkinColor is White.
	/// </summary>
	private float[ , ] maleWhiteAdjustments =
		new float[,]{
			{ 0.005390268f, -0.005620046f, 0, 0.9812957f, 0.9785698f, 1.015261f },
			{ 0.0009251765f, 0.00272869f, 0, 0.9451907f, 0.9436046f, 1 },
			{ -0.002866636f, 0f, 0, 0.9505997f, 0.9702075f, 0.9505999f },
			{ 0.02982432f, -0.00826527f, 0, 1, 1, 1 },
			{ 0.02317674f, 0.003612669f, 0, 0.9874136f, 1, 1.016343f },
			{ 0.01270444f, -0.00142661f, 0, 0.9963361f, 1.053459f, 1.017755f },
			{ 0.004901519f, 0.009070679f, 0, 0.9686784f, 1.007275f, 1.007275f },
			{ 0f, 0.001448484f, 0, 0.9690197f, 0.9561821f, 0.9687274f },
			{ -0.008403713f, 0.003015785f, 0, 0.9934443f, 0.8551429f, 0.9799999f }
		};
	/// <summary>
	/// Same layout, read for non-female players whose SkinColor is Brown.
	/// </summary>
	private float[ , ] maleBrownAdjustments =
		new float[,]{
			{ 0.0006342872f, 0.002138502f, 0, 0.909898f, 0.9494001f, 0.9327018f },
			{ -0.002389571f, -0.0005474115f, 0, 0.9451903f, 0.9204149f, 1 },
			{ -0.01026173f, -0.005331209f, 0, 0.9505997f, 0.9505997f, 0.9505997f },
			{ 0.02982432f, -0.00826527f, 0, 1, 1, 1 },
			{ 0.01763927f, 0.003612993f, 0, 0.9407997f, 0.9650851f, 0.9407998f },
			{ -0.001274752f, -0.001426315f, 0, 0.9283798f, 0.9799999f, 0.9799999f },
			{ 0.001660662f, 0.009071095f, 0, 0.9496843f, 0.9875249f, 0.9875249f },
			{ -0.01065246f, 0.009637608f, 0, 0.9063094f, 0.8727244f, 0.9311999f },
			{ -0.008403469f, 0.003015503f, 0, 0.98f, 0.8551427f, 0.98f }
		};
	/// <summary>
	/// Same layout, read for non-female players whose SkinColor is Black.
	/// </summary>
	private float[ , ] maleBlackAdjustments =
		new float[,]{
			{ 0.002178426f, 0.002138855f, 0, 1, 1, 0.9824119f },
			{ -0.01068571f, -0.0005472415f, 0, 0.9073593f, 0.9204144f, 1 },
			{ -0.01026148f, -0.005331236f, 0, 0.9506f, 0.9506f, 0.9506f },
			{ 0.0298249f, -0.008265399f, 0, 1, 1, 1 },
			{ 0.009447932f, 0.001075638f, 0, 0.98f, 0.98f, 0.98f },
			{ -0.005066219f, -0.001425993f, 0, 0.98f, 0.98f, 0.98f },
			{ -0.00754124f, 0.003938576f, 0, 0.9975f, 0.9975f, 0.9975f },
			{ -0.01609924f, 0.009638281f, 0, 0.97f, 0.9090874f, 0.97f },
			{ -0.01472216f, 0.003016418f, 0, 1, 0.8838513f, 1 }
		};

	public InventoryItemHelm()
	{	
	}

	public override ItemClassificationType Classification
	{
		get { return ItemClassificationType.Weapon; }
	}

	public override string Type
	{
		get { return "Helmet"; }
	}

	public override void Equip()
	{
		if (CanPlayerChangeGear())
		{
			// Going through the previous helm's own Unequip lets it run its base Unequip and reset
			// Helm and hair visibility before this one takes the slot.
			if (Player.Character.Helm != null)
			{
				Player.Character.Helm.Unequip();
			}

			// Head-covering armour blocks equipping: the method returns before Helm is set, the
			// hair is hidden or base Equip is called.
			if (Player.Character.Armour != null && Player.Character.Armour.coversHead)
			{
				return;
			}

			// Helm is set before base.Equip, so IsEquipped already reports true while the base
			// Equip runs.
			Player.Character.Helm = this;
			// The helmet model takes the place of the hair, so the hair part stays hidden while a
			// helm is worn and is shown again in Unequip.
			Player.Model.Show(ModelPartType.Hair, false);

			base.Equip();
		}
	}

	/// <summary>
	/// Mirrors Equip in reverse order: base Unequip runs first, then the slot is cleared and the
	/// hair is restored.
	/// </summary>
	public override void Unequip()
	{
		if (CanPlayerChangeGear())
		{
			base.Unequip();
			Player.Character.Helm = null;
			Player.Model.Show(ModelPartType.Hair, true);

			// Runs after Helm has been set to null, so it observes the character without this
			// helm.
			ValidateEquipment();
		}
	}

	/// <summary>
	/// Always reports true; the armour test that can block equipping is in CanEquipNow and
	/// GetEquipRestriction.
	/// </summary>
	public override bool IsEquippable()
	{
		return true;
	}

	/// <summary>
	/// Reference comparison, true only for this exact instance and not for another helm with the
	/// same modelNumber.
	/// </summary>
	public override bool IsEquipped()
	{
		return Player.Character.Helm == this;
	}

	/// <summary>
	/// Returns null when nothing blocks equipping, otherwise a message; it uses the same coversHead
	/// test as CanEquipNow and Equip, so the three agree.
	/// </summary>
	public override string GetEquipRestriction()
	{
		if (Player.Character.Armour != null && Player.Character.Armour.coversHead)
		{
			return "Cannot equip with armor.";
		}

		return null;
	}

	public override bool CanEquipNow()
	{
		if (Player.Character.Armour != null && Player.Character.Armour.coversHead)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Creates the helmet visual for owner and returns it, or returns null when owner is null, the
	/// prefab for the owner's gender is unset, the owner has no head node, or the instantiated
	/// object is not a GameObject. The instance is not kept on this item, so only the caller holds
	/// a reference to it.
	/// </summary>
	public GameObject Wear(Character owner)
	{
		GameObject helmColors = null;
		if (owner != null)
		{
			// Any gender other than Female uses ModelM.
			GameObject colors = ModelM;
			if (owner.gender == GenderType.Female)
			{
				colors = ModelF;
			}

			if (colors != null)
			{
				Transform node = owner.GetModelNode(ModelNodeType.Head);
				if (node != null)
				{
					// Spawned at the origin with identity rotation; this placement does not last,
					// because the local position, rotation and scale are all assigned after
					// parenting.
					helmColors = Object.Instantiate(colors, new Vector3(), Quaternion.identity) as GameObject;
					if (helmColors != null)
					{
						helmColors.transform.parent = node;
						// Overloads are chosen by static type, so the cast is what selects the
						// Player overload with its skin-colour tables; without it, the Character
						// overload and its modelType cases would run for players too.
						helmColors.transform.localPosition = (owner is Player) ? GetHelmetPosition((Player)owner, modelNumber) : GetHelmetPosition(owner, modelNumber);
						helmColors.transform.localRotation = GetHelmetRotation(owner, modelNumber);
						helmColors.transform.localScale = (owner is Player) ? GetHelmetScale((Player)owner, modelNumber) : GetHelmetScale(owner, modelNumber);
						// Copies the owner's layer so the helmet falls under the same layer-based
						// camera culling and rules as the character it sits on.
						helmColors.gameObject.layer = owner.gameObject.layer;
					}
				}
			}
		}

		return helmColors;
	}

	/// <summary>
	/// Builds a texture name from modelNumber; modelNumber 3 gives "pc_helmet03_256_n".
	/// </summary>
	public string GetNormalMapName()
	{
		return "pc_helmet0" + modelNumber + "_256_n";
	}

	/// <summary>
	/// Every helmet and owner get the same Euler rotation (-90, 90, 0) in the head node's local
	/// space.
	/// </summary>
	Quaternion GetHelmetRotation(Character owner, int num)
	{
		Quaternion r = Quaternion.Euler(-90, 90, 0);
		return r;
	}	
	
	// Specific Helmet adjustments goes here:
	// Make white adjustments for each female skin 
	// Make brown adjustments for each female skin 
	// Make black adjustments for each female skin 
	// Make white adjustments for each male skin 
	// Make brown adjustments for each male skin 
	// Make black adjustments for each male skin 
	Vector3 GetHelmetPosition(Player owner, int num)
	{
		// modelNumber is one-based while table rows are zero-based, so modelNumber 9 reads the
		// last row, index 8.
		int n = num - 1;
		// A model number above NUM_HELMET_MODELS has no row and gets the zero offset at the end.
		if(n < NUM_HELMET_MODELS)
		{
			if(owner.gender == GenderType.Female)
			{
				if(owner.SkinColor == SkinColorType.White)
				{
					return new Vector3(femaleWhiteAdjustments[n, 0], femaleWhiteAdjustments[n, 1], femaleWhiteAdjustments[n, 2]);
				}
				else 
				if(owner.SkinColor == SkinColorType.Brown)
				{
					return new Vector3(femaleBrownAdjustments[n, 0], femaleBrownAdjustments[n, 1], femaleBrownAdjustments[n, 2]);
				}
				else 
				if(owner.SkinColor == SkinColorType.Black)
				{
					return new Vector3(femaleBlackAdjustments[n, 0], femaleBlackAdjustments[n, 1], femaleBlackAdjustments[n, 2]);
				}
			}
			else 
			{
				if(owner.SkinColor == SkinColorType.White)
				{
					return new Vector3(maleWhiteAdjustments[n, 0], maleWhiteAdjustments[n, 1], maleWhiteAdjustments[n, 2]);
				}
				else 
				if(owner.SkinColor == SkinColorType.Brown)
				{
					return new Vector3(maleBrownAdjustments[n, 0], maleBrownAdjustments[n, 1], maleBrownAdjustments[n, 2]);
				}
				else 
				if(owner.SkinColor == SkinColorType.Black)
				{
					return new Vector3(maleBlackAdjustments[n, 0], maleBlackAdjustments[n, 1], maleBlackAdjustments[n, 2]);
				}
			}
		}
		// Reached for an out-of-range model or a SkinColor other than White, Brown or Black, which
		// leaves the helmet at the head node's origin.
		return Vector3.zero;
	}
	
	/// <summary>
	/// Non-player characters have no tables; only the listed pairs of modelType and helmet number
	/// get an offset, checked in order with the first match returned. Any other pair, for example a
	/// female NPC of a type not listed here, leaves the helmet at the head node's origin.
	/// </summary>
	Vector3 GetHelmetPosition(Character owner, int num)
	{
		if(owner.gender == GenderType.Female)
		{
			if(owner.modelType == ModelType.NPC_Female_Hide_1B && num == 5)
			{
				return new Vector3(0.008216481f, 0.001300765f, 0);
			}
			if(owner.modelType == ModelType.NPC_Female_Leather_1A && num == 8)
			{
				return new Vector3(-0.0135171f, -0.0005703f, 0);
			}
			if(owner.modelType == ModelType.NPC_Female_Leather_1C && num == 1)
			{
				return new Vector3(0.004438461f, -0.005513915f, 0);
			}
			if(owner.modelType == ModelType.NPC_Female_Studded_1B && num == 1)
			{
				return new Vector3(0.004438021f, 0.0002514958f, 0);
			}
			if(owner.modelType == ModelType.NPC_Female_Studded_1C && num == 8)
			{
				return new Vector3(-0.01331727f, -0.01077323f, 0);
			}
		}
		else
		{
			if(owner.modelType == ModelType.NPC_Male_Leather_1A && num == 8)
			{
				return new Vector3(0, 0.002814451f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Leather_1C && num == 1)
			{
				return new Vector3(0.005390161f, -0.005624158f, 0);
			}
			if(owner.modelType == ModelType.NPC_Watchman_1A && num == 1)
			{
				return new Vector3(0.01461908f, -0.0006671375f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Studded_1A && num == 8)
			{
				return new Vector3(0, 0.002813774f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Studded_1B && num == 1)
			{
				return new Vector3(0.009446579f, -0.0004850831f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Studded_1D && num == 8)
			{
				return new Vector3(-0.007406846f, -0.0006797613f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Hide_1A && num == 5)
			{
				return new Vector3(0.02069173f, 0.005833886f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Hide_1C && num == 4)
			{
				return new Vector3(0.03120629f, -0.008265361f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Chainshirt_1A && num == 4)
			{
				return new Vector3(0.0298242f, -0.003967337f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Chainshirt_1B && num == 3)
			{
				return new Vector3(-0.01297106f, 0.006684547f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Chainshirt_1C && num == 4)
			{
				return new Vector3(0.02982432f, -0.00826527f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_ChainmailBronze_1A && num == 7)
			{
				return new Vector3(0.001f, 0.009660624f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_ChainmailBronze_1C && num == 3)
			{
				return new Vector3(-0.01061028f, 0, 0);
			}
			if(owner.modelType == ModelType.NPC_MaljiinFist_1A && num == 5)
			{
				return new Vector3(0.02069126f, 0.005833759f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_ChainmailSteel_1A && num == 2)
			{
				return new Vector3(0.0009254034f, 0.002728764f, 0);
			}
			// Same modelType as the case above but a different helmet number, so each entry
			// matches on its own.
			if(owner.modelType == ModelType.NPC_Male_ChainmailSteel_1A && num == 6)
			{
				return new Vector3(0.01329217f, 0, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Bandedmail_Steel_1A && num == 2)
			{
				return new Vector3(-0.001556296f, 0, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_Bandedmail_Steel_1B && num == 6)
			{
				return new Vector3(0.01270446f, -0.001427245f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_HalfPlateBronze_1A && num == 7)
			{
				return new Vector3(0.004901304f, 0.009070764f, 0);
			}
			if(owner.modelType == ModelType.NPC_AyanGuard_1A && num == 9)
			{
				return new Vector3(-0.01182223f, 0.008034389f, 0);
			}
			if(owner.modelType == ModelType.NPC_Male_HalfPlateSteel_1A && num == 6)
			{
				return new Vector3(0.01107532f, -0.001427326f, 0);
			}
		}
		return Vector3.zero;
	}

	// Specific Helmet adjustments goes here:
	// Make white adjustments for each female skin 
	// Make brown adjustments for each female skin 
	// Make black adjustments for each female skin 
	// Make white adjustments for each male skin 
	// Make brown adjustments for each male skin 
	// Make black adjustments for each male skin 
	Vector3 GetHelmetScale(Player owner, int num)
	{
		// Same row lookup as the Player overload of GetHelmetPosition but reading columns 3 to 5;
		// for a black male player with model 9 that gives (1, 0.8838513, 1).
		int n = num - 1;
		if(n < NUM_HELMET_MODELS)
		{
			if(owner.gender == GenderType.Female)
			{
				if(owner.SkinColor == SkinColorType.White)
				{
					return new Vector3(femaleWhiteAdjustments[n, 3], femaleWhiteAdjustments[n, 4], femaleWhiteAdjustments[n, 5]);
				}
				else 
				if(owner.SkinColor == SkinColorType.Brown)
				{
					return new Vector3(femaleBrownAdjustments[n, 3], femaleBrownAdjustments[n, 4], femaleBrownAdjustments[n, 5]);
				}
				else 
				if(owner.SkinColor == SkinColorType.Black)
				{
					return new Vector3(femaleBlackAdjustments[n, 3], femaleBlackAdjustments[n, 4], femaleBlackAdjustments[n, 5]);
				}
			}
			else 
			{
				if(owner.SkinColor == SkinColorType.White)
				{
					return new Vector3(maleWhiteAdjustments[n, 3], maleWhiteAdjustments[n, 4], maleWhiteAdjustments[n, 5]);
				}
				else 
				if(owner.SkinColor == SkinColorType.Brown)
				{
					return new Vector3(maleBrownAdjustments[n, 3], maleBrownAdjustments[n, 4], maleBrownAdjustments[n, 5]);
				}
				else 
				if(owner.SkinColor == SkinColorType.Black)
				{
					return new Vector3(maleBlackAdjustments[n, 3], maleBlackAdjustments[n, 4], maleBlackAdjustments[n, 5]);
				}
			}
		}
		// Unit scale is the neutral default, leaving the prefab at its authored size for an
		// out-of-range model or an unlisted skin colour.
		return Vector3.one;
	}	
	
	/// <summary>
	/// Scale counterpart of the Character overload of GetHelmetPosition, checked in the same
	/// first-match order; pairs that are not listed return Vector3.one.
	/// </summary>
	Vector3 GetHelmetScale(Character owner, int num)
	{
		if(owner.gender == GenderType.Female)
		{
			if(owner.modelType == ModelType.NPC_Female_Hide_1B && num == 5)
			{
				return new Vector3(0.9547886f, 0.9666722f, 1.035766f);
			}
			if(owner.modelType == ModelType.NPC_Female_Leather_1A && num == 8)
			{
				return new Vector3(0.9309521f, 0.8752161f, 0.9716479f);
			}
			if(owner.modelType == ModelType.NPC_Female_Leather_1C && num == 1)
			{
				return new Vector3(1.01f, 1.033375f, 1.01f);
			}
			if(owner.modelType == ModelType.NPC_Female_Studded_1B && num == 1)
			{
				return new Vector3(1.01f, 1.033376f, 0.9791225f);
			}
			if(owner.modelType == ModelType.NPC_Female_Studded_1C && num == 8)
			{
				return new Vector3(0.9309517f, 0.8752159f, 1);
			}
		}
		else
		{
			if(owner.modelType == ModelType.NPC_Male_Leather_1A && num == 8)
			{
				return new Vector3(0.9690197f, 0.9561819f, 0.9910928f);
			}
			if(owner.modelType == ModelType.NPC_Male_Leather_1C && num == 1)
			{
				return new Vector3(0.9812956f, 0.9785699f, 0.9660053f);
			}
			if(owner.modelType == ModelType.NPC_Watchman_1A && num == 1)
			{
				return new Vector3(0.9812956f, 1.062702f, 0.995335f);
			}
			if(owner.modelType == ModelType.NPC_Male_Studded_1A && num == 8)
			{
				return new Vector3(0.9690197f, 0.9561819f, 0.9910929f);
			}
			if(owner.modelType == ModelType.NPC_Male_Studded_1B && num == 8)
			{
				return new Vector3(0.9260145f, 0.9896134f, 0.9082994f);
			}
			if(owner.modelType == ModelType.NPC_Male_Studded_1D && num == 8)
			{
				return new Vector3(0.995f, 0.9370582f, 0.971271f);
			}
			if(owner.modelType == ModelType.NPC_Male_Hide_1A && num == 5)
			{
				return new Vector3(0.965937f, 1.006016f, 1.047f);
			}
			if(owner.modelType == ModelType.NPC_Male_Hide_1C && num == 4)
			{
				return new Vector3(1, 1, 0.9324856f);
			}
			if(owner.modelType == ModelType.NPC_Male_Chainshirt_1A && num == 4)
			{
				return new Vector3(1, 1.015595f, 1);
			}
			if(owner.modelType == ModelType.NPC_Male_Chainshirt_1B && num == 3)
			{
				return new Vector3(0.9696116f, 1, 1.000372f);
			}
			if(owner.modelType == ModelType.NPC_Male_Chainshirt_1C && num == 4)
			{
				return new Vector3(1, 1, 1);
			}
			if(owner.modelType == ModelType.NPC_Male_ChainmailBronze_1A && num == 7)
			{
				return new Vector3(0.9682951f, 1.007276f, 1.034281f);
			}
			if(owner.modelType == ModelType.NPC_Male_ChainmailBronze_1C && num == 3)
			{
				return new Vector3(0.9222921f, 0.9702079f, 0.9505999f);
			}
			if(owner.modelType == ModelType.NPC_MaljiinFist_1A && num == 5)
			{
				return new Vector3(0.9659367f, 1.006016f, 1.047f);
			}
			if(owner.modelType == ModelType.NPC_Male_ChainmailSteel_1A && num == 2)
			{
				return new Vector3(0.9451907f, 0.9436049f, 1);
			}
			if(owner.modelType == ModelType.NPC_Male_ChainmailSteel_1A && num == 6)
			{
				return new Vector3(0.9818302f, 1.11001f, 1.017755f);
			}
			if(owner.modelType == ModelType.NPC_Male_Bandedmail_Steel_1A && num == 2)
			{
				return new Vector3(0.9451907f, 0.9436049f, 1);
			}
			if(owner.modelType == ModelType.NPC_Male_Bandedmail_Steel_1B && num == 6)
			{
				return new Vector3(0.9547465f, 1.053459f, 1.017755f);
			}
			if(owner.modelType == ModelType.NPC_Male_HalfPlateBronze_1A && num == 7)
			{
				return new Vector3(0.9858561f, 1.007276f, 0.9405044f);
			}
			if(owner.modelType == ModelType.NPC_AyanGuard_1A && num == 9)
			{
				return new Vector3(1.033182f, 0.9005175f, 1.0192f);
			}
			if(owner.modelType == ModelType.NPC_Male_HalfPlateSteel_1A && num == 6)
			{
				return new Vector3(0.9547467f, 1.053459f, 1.017755f);
			}
		}

		// Unit scale keeps the prefab at its own size for every character type and helmet number
		// pair not listed above.
		return Vector3.one;
	}
}
