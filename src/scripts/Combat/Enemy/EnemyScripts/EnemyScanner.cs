/*
 * Makes a helper object that, while scanning, shows an effect whose particle size signals enemies
 * within 20 units, sometimes gives the player 50 mana, and bobs while the player moves. Setting
 * Scan starts or stops both coroutines and enables the component, so LateUpdate runs only while
 * scanning. Awake reads the player's CharacterController, so player must be set first.
 */
using UnityEngine;
using System.Collections;

public class EnemyScanner : MonoBehaviour {
	public Player player;
	public GameObject vfx;
	public GameObject vfxGift;
	public AudioClip sfxGift;
	
	private bool isScanning;
	private CharacterController controller;
	private float bobTime;
	private Vector3 bobStart;
	private float bobSpeed = 0.5f;
	private Vector3 bobDir = new Vector3(0, 0.1f, 0);
	
	public bool Scan 
	{ 
		get
		{
			return isScanning;
		}
		
		set
		{
			isScanning = value;
			if (isScanning) 
			{ 
				vfx.SetActive(true);
				StartCoroutine(ScanCoroutine());
				StartCoroutine(HelpCoroutine());
				this.enabled = true;
			}
			else 
			{ 
				vfx.SetActive(false);
				StopAllCoroutines();
				this.enabled = false;
			}
		}
	}
	
	void Awake()
	{
		bobStart = transform.localPosition;
		controller = (CharacterController)player.GetComponent(typeof(CharacterController));
		this.enabled = false;
	}
	
	void LateUpdate()
	{
		if (controller.velocity != Vector3.zero)
		{
			bobTime += Time.deltaTime * bobSpeed;
			// With bobSpeed 0.5, one full sine cycle takes 2 seconds, moving up to 0.1 units along
			// local up.
			transform.localPosition = bobStart + transform.TransformDirection(bobDir) * Mathf.Sin(Mathf.PI * 2 * bobTime);
		}
		else 
		{
			// When the controller stops, the object eases back to its rest position.
			transform.localPosition = Vector3.Slerp(transform.localPosition, bobStart, Time.deltaTime);
		}
	}
	
	IEnumerator ScanCoroutine()
	{
		while (true)
		{
			Collider[] enemies = Physics.OverlapSphere(transform.position, 20f, Constants.LAYER_MASK_ENEMY);
			
			if (enemies.Length > 0)
			{
				vfx.particleEmitter.minSize = 0.75f;
				vfx.particleEmitter.maxSize = 0.75f;
			}
			else 
			{
				vfx.particleEmitter.minSize = 0.25f;
				vfx.particleEmitter.maxSize = 0.25f;
			}
			
			yield return new WaitForSeconds(1);
		}
	}
	
	IEnumerator HelpCoroutine()
	{
		while(true)
		{
			// Integer Random.Range(0, 2) returns 0 or 1, so each 30-second check gives mana about
			// half the time.
			if (!Game.Paused && player.GetManaPoints() < player.GetMaxManaPoints() && Random.Range(0, 2) == 1)
			{
				Player.Character.ActionPlaySound(sfxGift);
				vfxGift.SetActive(true);
				yield return new WaitForSeconds(0.5f);
				player.ApplyMana(50);
				yield return new WaitForSeconds(0.25f);
				vfxGift.SetActive(false);
			}
			yield return new WaitForSeconds(30f);
		}
	}
}
