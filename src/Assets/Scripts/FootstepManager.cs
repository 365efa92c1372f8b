/*
 * Plays footstep or water-splash sounds, plus an armour rustle, at intervals that depend on
 * horizontal movement speed. Start turns the component off when the CharacterController or
 * Combatant is missing. It also precomputes squared speed thresholds and creates two hidden splash
 * effects under the character. Sounds are not played while the character is in combat.
 */
using UnityEngine;
using System.Collections;

public class FootstepManager : MonoBehaviour
{		
	private const float walkFrequency=0.6f;
	private const float jogFrequency=0.5f;
	private const float runFrequency=0.4f;
	
	public SoundSetFootsteps soundSet;
	public GameObject splashVfx;
	
	private GameObject mySplashVfx1;
	private GameObject mySplashVfx2;
	
    private Combatant myCharacter;
    private CharacterController myController;
    private AnimationManager myAnimation;
	
	private float stepFrequency;
	private float lastPlayTime;
	
	private float runSpeed;
	private float jogSpeed;
	private float walkSpeed;
    
	void Start() {
		this.myController=(CharacterController)GetComponent(typeof(CharacterController));
		this.myCharacter=(Combatant)GetComponent(typeof(Combatant));
		if (this.myController==null || this.myCharacter==null) {
			base.enabled=false;
			return;
		}
		// The speed thresholds are still zero at this point, so this returns the run interval of
		// 0.4 seconds.
		this.stepFrequency=GetStepFrequency(0);
		walkSpeed=Rules.GetMovementSpeed(MovementSpeedType.WalkPlayer);
		runSpeed=Rules.GetMovementSpeed(MovementSpeedType.RunSlow);
		jogSpeed=(walkSpeed+runSpeed)/2.0f;
		// The thresholds are squared because they are compared against sqrMagnitude. The jog
		// threshold is the midpoint of walk and slow-run speed: walk 2 and run 6 give thresholds
		// of 16 and 36.
		jogSpeed=jogSpeed*jogSpeed;
		runSpeed=runSpeed*runSpeed;
		
		mySplashVfx1=Instantiate(splashVfx,transform.position,transform.rotation) as GameObject;
		mySplashVfx1.transform.parent=transform;
		mySplashVfx1.SetActive(false);
		mySplashVfx2=Instantiate(splashVfx,transform.position,transform.rotation) as GameObject;
		mySplashVfx2.transform.parent=transform;
		mySplashVfx2.SetActive(false);
	}
	
	void Update() {
    	// The timer resets only when a step plays, so a character that starts moving after
    	// standing still steps immediately.
    	if (Time.time-this.lastPlayTime>=stepFrequency){
			if (!Cutscene.Playing) {
	    		Vector3 velocity=this.myController.velocity;
	    		velocity.y=0;
	    		float speed=velocity.sqrMagnitude;
	    		if (speed>0) {
					if (this.myCharacter.Armour!=null) {
						PlayAudioClip(this.myCharacter.Armour.soundSet.GetRustleSound());
					}
					if (IsInWater()) {
						PlayAudioClip(this.soundSet.GetSplashSound());
						StartCoroutine(ShowSplash());
					}
					else {
						PlayAudioClip(this.soundSet.GetFootstepSound());
					}
		    		this.lastPlayTime=Time.time;
		    		this.stepFrequency=GetStepFrequency(speed);
				}
			}
		}
	}
	
	/// <summary>
	/// The two splash effects show one after the other, 0.2 seconds each.
	/// </summary>
	private IEnumerator ShowSplash() {
		mySplashVfx1.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		mySplashVfx1.SetActive(false);
		mySplashVfx2.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		mySplashVfx2.SetActive(false);
	}
	
	private float GetStepFrequency(float speed) {
		if (speed>=runSpeed) {
			return runFrequency;
		}
		if (speed>=jogSpeed) {
			return jogFrequency;
		}
		return walkFrequency;
	}
	
	private bool IsInWater() {
		// Casts a ray from 1 unit above the feet, up to 5 units downward, against the water layer
		// only.
		Vector3 position=new Vector3(transform.position.x,transform.position.y+1.0f,transform.position.z);
		Vector3 direction=transform.TransformDirection(Vector3.down);
		RaycastHit hit;
		if (Physics.Raycast(position,direction,out hit,5,Constants.LAYER_MASK_WATER)) {
			return true;
		}
		return false;
	}
	
	private void PlayAudioClip(AudioClip clip) {
		if (!myCharacter.Combat) {
    		myCharacter.ActionPlaySound(clip);
		}
	}
}
