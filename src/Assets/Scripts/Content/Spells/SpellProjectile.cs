/*
 * Moves a straight-line projectile along its facing and damages each combatant whose trigger it
 * enters. Spawn instantiates the blueprint, and Cast must follow to record the start point, stop
 * the projectile colliding with its caster and start movement. Update advances it at speed units
 * per second and removes it, without impact effects, once it is more than maxDistance from the
 * start. OnTriggerEnter applies damage reduced by the target's shield and calls the EventHit hook
 * for subclasses; when destroyOnHit is set, it also ends the flight with impact effects.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider))]
public class SpellProjectile : MonoBehaviour 
{   
    public DamageType damageType = DamageType.Electric;
    public int damageDice = 1;
    public float maxDistance = 20;
    public float speed = 1;
    public bool destroyOnHit = true;
    public Transform impactVFX;
    public AudioClip impactSFX;
    
    private bool isMoving = false;
    private Vector3 startPoint;
    private Transform myTransform;
    private Combatant casterCombatant;

    public void Awake() 
    {
        myTransform = transform;
        if ( impactVFX != null )
        {        
            impactVFX.gameObject.SetActive(false);
        }
    }
    
    public void Update() 
    {        
        if (isMoving && !Game.Paused)
        {
            myTransform.position = myTransform.position + (speed * Time.deltaTime * myTransform.forward);
            if ( !Geometry.IsWithinDistance(startPoint, myTransform.position, maxDistance) )
            {
                isMoving = false;   
                Destroy(false);
            }
        }        
    }

    public void Cast(Character caster)
    {
        startPoint = myTransform.position;          
        casterCombatant = caster as Combatant;
        // Keeps the caster's root collider from setting off OnTriggerEnter as the projectile
        // leaves.
        Physics.IgnoreCollision(collider, caster.transform.root.collider);        
        isMoving = true;
    }
    
    public void OnTriggerEnter(Collider collision) 
    {
        if ( collision.gameObject.layer != Constants.LAYER_IGNORERAYS ) // Allows ignoring some colliders (badly placed doors etc)
        {
            Combatant target = collision.gameObject.GetComponent(typeof(Combatant)) as Combatant;
            if (target != null)
            {  
                Damage[] damage = CalculateDamage(target, damageType, damageDice);                             
                target.ApplyDamage(casterCombatant, damage, DeathType.Normal);

			    EventHit(target);
            }
            
            // When destroyOnHit is false, the projectile keeps flying and can damage every
            // combatant it passes through until it exceeds maxDistance.
            if (destroyOnHit)
            {
                isMoving = false;
                // Disabling the collider stops further trigger calls during the delay before the
                // object is removed.
                collider.enabled = false;
                Destroy(true);
            }
        }
    }
        
    private void Destroy(bool hitSomething) 
    {        
        float destructionDelay = 0.0f;
        
        if ( hitSomething )
        {
            if ( impactVFX != null )
            {
                destructionDelay = 1.0f;
                impactVFX.gameObject.SetActive(true); 
            }        
            
            if ( impactSFX != null )
            {
                audio.clip = impactSFX;        
                audio.Play();
                
                // Removal waits for the longer of the impact effect's 1 second and the sound's
                // length. A 1.4 second clip keeps the object for 1.4 seconds, and a 0.6 second
                // clip keeps it for 1 second.
                destructionDelay = Mathf.Max(destructionDelay, impactSFX.length);
            }
        }
        
        Destroy(gameObject, destructionDelay);
    }    
        
    public static SpellProjectile Spawn(GameObject blueprint, Vector3 position, Quaternion rotation)
    {
        GameObject obj = Instantiate(blueprint, position, rotation) as GameObject;       
        if ( obj != null )
        {
            SpellProjectile projectile =  obj.transform.GetComponent(typeof(SpellProjectile)) as SpellProjectile;
            return projectile;
        }
        return null;
    }
    
    private Damage[] CalculateDamage(Combatant target, DamageType damageType, int dice) 
    {
        int damageVal = Rules.d2(dice);       
        // The shield value is subtracted from the roll and the result is floored at 1, so a roll
        // of 7 against a shield value of 10 still deals 1 point.
        damageVal -= Rules.GetShieldDefenseValue(target.Shield);        
        if ( damageVal <= 0 )
        {
            damageVal = 1;
        }
        
        return Damage.Array(damageType, damageVal);
    }
    
    protected virtual void EventHit(Combatant target)
    {        
    }        
}
