/*
 * Controls how a wielded weapon looks in battle. WeaponCoating pairs an item property with a
 * damage type. WeaponModel is the weapon's component: Grasp shows the child mesh that matches the
 * item's material and copies the owner's layer. When a holster blueprint is set, Grasp also spawns
 * a holster on the owner's back node and registers it with the owner's Shaders, and UnGrasp
 * removes it. Sparks, Trail and Coating switch effect objects on and off, and the virtual Draw,
 * Animate, Fire, Reload and GetFirePosition are hooks that subclasses override for their own
 * firing visuals.
 */
using UnityEngine;
using System.Collections;

public class WeaponCoating
{
    #region Variable

    private InventoryItemProperty myProperty;
    private DamageType myDamageType;
    
    #endregion 

    #region Constructor

    public WeaponCoating(InventoryItemProperty property, DamageType damageType)
    {
        myProperty = property;
        myDamageType = damageType;
    }

    #endregion

    #region Public Properties

    public DamageType DamageType
    {
        get
        {
            return myDamageType;
        }
    }

    public InventoryItemProperty Property
    {
        get
        {
            return myProperty;
        }
    }

    /// <summary>
    /// Acid, fire and poison each get a fixed tint; any other damage type returns white.
    /// </summary>
    public Color Color
    {
        get
        {
            Color color = Color.white;
            
            if (myDamageType == DamageType.Acid)
            {
                color = new Color(0.32F, 1.0F, 0.45F);
            }
            else if (myDamageType == DamageType.Fire)
            {
                color = new Color(1.0F, 0.44F, 0.16F);
            }
            else if (myDamageType == DamageType.Poison)
            {
                color = new Color(0.33F, 0.89F, 0.76F);
            }

            return color;
        }
    }

    #endregion

    #region Public Methods

    public void Destroy()
    {
        if (myProperty != null)
        {
            // Unity destroys the property object, but myProperty is not cleared, so Property keeps
            // returning that destroyed reference.
            Object.Destroy(myProperty);
        }
    }

    #endregion
}

[AddComponentMenu("Mod 3D - Objects/Battle/Weapon Model")]
public class WeaponModel : MonoBehaviour
{
	#region Variable

	/// <summary>
	/// Base name of the child mesh to show; ShowModel appends _02 for Bronze and _03 for Meteorium.
	/// </summary>
	public string modelName;
	
	public Transform sparksVfx;
	public Transform trailVfx;
	
	public GameObject fireCoatingVfx;
	public GameObject acidCoatingVfx;
	public GameObject poisonCoatingVfx;
	
	public GameObject holsterBlueprint;
	/// <summary>
	/// Holster spawned from holsterBlueprint by Grasp and destroyed by UnGrasp; null while none
	/// exists.
	/// </summary>
	private GameObject holsterInstance;
	
	private GameObject modelInstance;
	
	#endregion
	
	#region Public Properties
	
	public GameObject Model
	{
		get
		{
			return modelInstance;
		}
	}
	
	#endregion

	#region Public Methods

	public void Grasp(Combatant owner, InventoryItemWeapon item)
	{
		ShowModel(item.material);

		if (owner != null)
		{
			Geometry.SetLayerRecursively(gameObject, owner.gameObject.layer);
		
			if (holsterBlueprint != null)
			{
				Transform node = owner.StowBackNode;

				if (node != null)
				{
					// The holster is created at the node's world pose, then parented, and the
					// fixed local offset and rotation set below decide its final placement.
					holsterInstance = Instantiate(holsterBlueprint,
					                              node.position,
					                              node.rotation) as GameObject;

					if (holsterInstance != null)
					{
						holsterInstance.layer = owner.gameObject.layer;
						holsterInstance.transform.parent = node;
						holsterInstance.transform.localPosition = new Vector3(0.0F, 0.0F, 0.3F);
						holsterInstance.transform.localRotation = Quaternion.Euler(0.0F, 90.0F, 290.0F);

						// Registers the holster as the owner's Holster renderer; UnGrasp sets this
						// back to null before destroying the holster.
						owner.Shaders.SetRenderer(RendererType.Holster, holsterInstance);
					}
				}
			}
		}
	}

	public void UnGrasp(Character owner, InventoryItem item)
	{
		// Only the reference is dropped; the child mesh that was shown stays active.
		modelInstance = null;

		if (holsterInstance != null)
		{
			owner.Shaders.SetRenderer(RendererType.Holster, null);

            Destroy(holsterInstance);
            holsterInstance = null;
		}
	}

	public void Sparks()
	{
		if (sparksVfx != null)
		{
			StartCoroutine(ShowVfx(sparksVfx, 0.2F));
		}
	}
	
	public void Trail(float duration)
	{
		if (trailVfx != null)
		{
			StartCoroutine(ShowVfx(trailVfx, duration));
		}
	}

	/// <summary>
	/// Null hides all three coating effects; a damage type other than fire, acid or poison leaves
	/// the current effects unchanged.
	/// </summary>
	public void Coating(WeaponCoating coating)
	{
		if (coating == null)
		{
			ShowCoating(acidCoatingVfx, false);
			ShowCoating(poisonCoatingVfx, false);
			ShowCoating(fireCoatingVfx, false);
		}
		else
		{
			if (coating.DamageType == DamageType.Fire)
			{
				ShowCoating(acidCoatingVfx, false);
				ShowCoating(fireCoatingVfx, true);
                ShowCoating(poisonCoatingVfx, false);
            }
            else if (coating.DamageType == DamageType.Acid)
			{
				ShowCoating(acidCoatingVfx, true);
				ShowCoating(fireCoatingVfx, false);
                ShowCoating(poisonCoatingVfx, false);
            }
            else if (coating.DamageType == DamageType.Poison)
            {
                ShowCoating(acidCoatingVfx, false);
                ShowCoating(fireCoatingVfx, false);
                ShowCoating(poisonCoatingVfx, true);
            }
		}
	}

	public virtual Transform GetFirePosition(Character attacker)
	{
		// FindChild looks for a direct child named node_missile; without one, the weapon's own
		// transform is the fire point.
		Transform position = transform.FindChild("node_missile");

		if (position != null)
		{
			return position;
		}

		return transform;
	}
	
	public void Show(bool isVisible)
	{
		// Only hiding is handled: Show(true) does nothing, and the weapon becomes visible again
		// through ShowModel.
		if (! isVisible)
		{
			if (holsterInstance != null)
			{
				holsterInstance.SetActive(false);
			}

			gameObject.SetActive(false);
		}
	}
	
	public virtual void Draw(Character attacker, bool isVisible)
	{
	}

	public virtual void Animate(Character attacker, Character target, float duration)
	{
		Trail(duration);
	}
	
	public virtual void Fire(Character attacker, Character target)
	{
	}
	
	public virtual void Reload(Character attacker, float duration)
	{
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Overlapping calls for the same effect are not tracked, so the first one to finish
	/// deactivates it.
	/// </summary>
	private IEnumerator ShowVfx(Transform vfx, float duration)
	{
		if (vfx != null)
		{
			vfx.gameObject.SetActive(true);
			yield return new WaitForSeconds(duration);
			vfx.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Turns this object on and every direct child off, then reactivates only the mesh whose name
    /// matches; subclasses switch their own parts after calling base.
    /// </summary>
    protected virtual void ShowModel(MaterialType material)
    {
        gameObject.SetActive(true);

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        modelInstance = null;

        // For example, with modelName sword a Bronze item shows child sword_02; a name that is not
        // found leaves modelInstance null.
        if (material == MaterialType.Bronze)
        {
            Transform model = transform.FindChild(modelName + "_02");

            if (model)
            {
                model.gameObject.SetActive(true);
                modelInstance = model.gameObject;
            }
        }
        else if (material == MaterialType.Meteorium)
        {
            Transform model = transform.FindChild(modelName + "_03");

            if (model)
            {
                model.gameObject.SetActive(true);
                modelInstance = model.gameObject;
            }
        }
        else
        {
            Transform model = transform.FindChild(modelName);

            if (model)
            {
                model.gameObject.SetActive(true);
                modelInstance = model.gameObject;
            }
        }
    }

	private void ShowCoating(GameObject coating, bool isVisible)
	{
		if (coating != null)
		{
			coating.SetActive(isVisible);
		}
	}
	
	#endregion
}
