/*
 * Drives a homing missile from spawn to impact and resolves its hit. Spawn instantiates the
 * blueprint at the caster's chest, facing the caster's way, and calls EventSpawn; the caller then
 * calls Cast, which sets the caster, target and destination and starts motion. Each LateUpdate
 * moves the missile toward the target's chest, or toward a fixed point when there is no target,
 * until it is within 0.25 units. HitTarget then resolves dodge, damage or immunity and starts the
 * Destroy coroutine, which plays the impact effects and removes the object. Subclasses add their
 * own hit or spawn behaviour through EventHit and EventSpawn.
 */
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class SpellMissile : MonoBehaviour 
{	
    public DamageType damageType = DamageType.Electric;
    public int damageDice = 1;
    public float maxDistance = 20;
    public float speed = 1;
    public Transform motionVFX;
    public Transform impactVFX;
    public AudioClip impactSFX;
    
    private Transform myTransform;
    private bool isMoving = false;
    private Vector3 targetPoint;
    private Combatant targetCharacter;
    private Combatant casterCharacter;    

    public void Awake() 
    {
        myTransform = transform;
        if ( impactVFX != null )
        {       
            // The impact effect stays hidden until Destroy shows it on arrival.
            impactVFX.gameObject.SetActive(false);
        }
    }
    
    private void LateUpdate() 
    {    
        // Nothing moves before Cast sets isMoving, after HitTarget clears it, or while the game is
        // paused.
        if (isMoving && !Game.Paused)
        {
            if ( targetCharacter != null )
            {
                // The chest position is re-read every frame, so the missile follows a target that
                // moves.
                targetPoint = targetCharacter.GetModelNode(ModelNodeType.Chest).position;
            }            
        
            // Need to occasionally refresh target, otherwise gets left behind.
            if ( !Geometry.IsWithinDistance(myTransform.position, targetPoint, 0.25f) )
            {   
                // Each step is a fixed 50 units per second, scaled by the frame time.
                transform.position = Vector3.MoveTowards(transform.position, targetPoint, Time.deltaTime * 50f);
            }
            else
            {
                HitTarget();
            }
        }
    }
        
    public void Cast(Combatant caster, Combatant target)
    {    
        casterCharacter = caster;
        targetCharacter = target;
        if ( targetCharacter == null )
        {
            // With no target, the missile flies to the point maxDistance ahead along its facing at
            // the moment of casting; with maxDistance 20, that is 20 units straight ahead.
            Ray ray = new Ray(transform.position, transform.forward);
            targetPoint = ray.GetPoint(maxDistance);        
        }

        if ( motionVFX != null )
        {        
        	VisualEffect.Warmup(motionVFX.gameObject);            
        }
        isMoving = true;          
    }    
    
    private void HitTarget()
    {
        // Cleared first so that LateUpdate stops calling HitTarget while the destruction coroutine
        // runs.
        isMoving = false;
        if ( targetCharacter != null )
        {
            // A successful dodge skips both damage and EventHit. If the dodge fails, damage lands
            // only where the rules allow it; otherwise the target reacts as immune.
            if ( Rules.RollDodge(casterCharacter, targetCharacter) ) 
            {   
                if ( targetCharacter.Alive ) // Still alive
                {
                    targetCharacter.Animations.PlayDodge(casterCharacter, default(AttackInfoType));						
                    targetCharacter.ApplyDodge(casterCharacter);
                }
            }
            else if ( Rules.IsDamagePossible(casterCharacter, targetCharacter) ) 
            {       
                if ( damageDice > 0 )
                {                    			
                	Damage[] damage = new Damage[1];
	        		damage[0] = Rules.RollSpellDamage(casterCharacter, this, targetCharacter);
                    targetCharacter.ApplyDamage(casterCharacter, damage, DeathType.Normal);
                }
                EventHit(casterCharacter, targetCharacter);
            }
            else 
            {
                targetCharacter.ApplyImmune(casterCharacter);
            }
        } 

        StartCoroutine(Destroy()); 
    }        
    
    protected virtual void EventHit(Combatant caster, Combatant target)
    {        
    }   
    
    protected virtual void EventSpawn(Combatant caster)
    {        
    }
        
    public virtual int GetDamageDice(Combatant caster, Combatant target) 
    {
        return damageDice;
    }
        
    public DamageType GetDamageType()
    {
        return damageType;
    }
        
    private System.Collections.IEnumerator Destroy() 
    {   
	    VisualEffect.Stop(gameObject);
		
        if ( impactSFX != null )
        {
            audio.clip = impactSFX;
            audio.Play();                        
        }
		if ( impactVFX != null )
        {
            impactVFX.gameObject.SetActive(true); 
            // With an impact effect, the object lives about one second after arrival; without one,
            // about half a second.
            yield return new WaitForSeconds(0.5f);       
            VisualEffect.Stop(impactVFX.gameObject);
        }
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }    
    
    public static SpellMissile Spawn(Combatant caster, GameObject blueprint)
    {
        Vector3 position = caster.GetModelNode(ModelNodeType.Chest).position;          
        GameObject obj = Instantiate(blueprint, position, caster.transform.rotation) as GameObject;       
        if ( obj != null )
        {
            SpellMissile missile = obj.transform.GetComponent(typeof(SpellMissile)) as SpellMissile;
            missile.EventSpawn(caster);
            return missile;
        }
        return null;
    }
}
