/*
 * A commoner that builds weapon, shield and helmet models from its blueprints in Awake and
 * registers each model with the shader manager. Depending on sheathWeapons, it then puts the
 * weapon and shield in its hands or stows them on its body. Start places any held item at a fixed
 * local offset.
 */
using UnityEngine;

public class Guard : Commoner
{	
	public Transform HandRightNode;
	public Transform HandLeftNode;
	public Transform HandShieldNode;
	public Transform StowShieldNode;
	public Transform StowBackNode;
	public Transform StowHipNode;
	
	public InventoryItemWeapon weaponBlueprint;
	public InventoryItemShield shieldBlueprint;
	public InventoryItemHelm helmetBlueprint;
	
	private WeaponModel weaponModel;
	private GameObject shieldModel;
	
	public bool sheathWeapons=true;
	
	public override void Awake ()
	{	
		base.Awake();
		if (weaponBlueprint!=null) {
			weaponModel=weaponBlueprint.Grasp(HandRightNode,HandLeftNode);
			weaponModel.Grasp(null,weaponBlueprint);
			myShaderManager.SetRenderer(RendererType.Weapon,weaponModel.Model);
			// The weapon takes on the guard's layer, including all its children.
			Geometry.SetLayerRecursively(weaponModel.gameObject,gameObject.layer);
		} 
		if (shieldBlueprint!=null) {
			shieldModel=shieldBlueprint.Grasp(HandLeftNode);
			myShaderManager.SetRenderer(RendererType.Shield,shieldModel);
		}
		if (helmetBlueprint!=null) {		
			GameObject helmModel=helmetBlueprint.Wear(this);
			myShaderManager.SetRenderer(RendererType.Helm,helmModel);
		}
		if (!sheathWeapons) {
			DrawWeapons();
		} else {
			StowWeapons();
		}
	}
	
	public override void Start ()
	{
		base.Start();
		if (myHoldableItem!=null) {
			myHoldableItem.transform.localPosition=new Vector3(-0.06f,0.07f,-0.09f);
			myHoldableItem.transform.localRotation=Quaternion.Euler(270,200,0);
		}
	}
	
	private void DrawWeapons() {
		if (shieldModel!=null) {
			Transform node=HandShieldNode;
			shieldModel.transform.parent=node;
			shieldModel.transform.localPosition=Vector3.zero;
			shieldModel.transform.localRotation=Quaternion.identity;
		}
		if (weaponModel!=null) {
			Transform node=HandRightNode;
			// A left-handed weapon goes in the left hand.
			if (weaponBlueprint.GetHand()==HandType.Left) {
				node=HandLeftNode;
			}
			weaponModel.transform.parent=node;
			weaponModel.transform.localPosition=Vector3.zero;
			weaponModel.transform.localRotation=Quaternion.identity;
		}
	}
	
	private void StowWeapons() {
		if (shieldModel!=null) {
			shieldModel.transform.parent=StowShieldNode;
			shieldModel.transform.localPosition=Vector3.zero;
			shieldModel.transform.localRotation=Quaternion.identity;
		}
		if (weaponModel!=null) {
			weaponModel.transform.parent=GetStowNode();
			weaponModel.transform.localPosition=Vector3.zero;
			// The stow rotation and offset come from the blueprint.
			weaponModel.transform.localRotation=weaponBlueprint.GetStowRotation(null);
			weaponModel.transform.localPosition=weaponBlueprint.GetStowOffset(null);
		}
	}
	
	private Transform GetStowNode() {
		// Daggers, flintlocks and wands are stowed at the hip, and every other weapon on the back.
		if (weaponBlueprint.weaponType==WeaponType.Dagger || weaponBlueprint.weaponType==WeaponType.Flintlock || weaponBlueprint.weaponType==WeaponType.Wand) {
			return StowHipNode;
		}
		return StowBackNode;		
	}
	
}
