/*
 * Sand Spray is a cone attack 60° wide and 7 units long, dealing Earth damage with 12 dice. Awake
 * builds a particle object on the caster's ATTACK child. The cast plays the attack animation,
 * shows the spray and plays the sound after 0.2 s, then at 0.6 s damages every damageable
 * combatant in the cone. Targets without a helm have an 11% stun chance, and the spray stops at
 * 1.2 s.
 */
using UnityEngine;
using System.Collections;
public class SpellSandSpray : Spell
{
    private const float coneAngle = 60;
    private const float coneRange = 7;
    public GameObject sandSprayVfx;      
    private Damage[] damage = new Damage[1];  
    private GameObject vfx; 

	public SpellSandSpray() : base ()  
	{
	}

	protected override void Awake() 
    {                 
	    Transform attach = Geometry.GetChild(transform.root, "ATTACK");
                
        // vfx must exist before any ShowVisualEffect call, including the one at the end of Awake;
        // it sits at the ATTACK node, turned 180° about y.
        vfx = Instantiate(sandSprayVfx, Vector3.zero, Quaternion.identity) as GameObject;
        vfx.transform.parent = attach;
        vfx.transform.localPosition = Vector3.zero;
        vfx.transform.localRotation = Quaternion.Euler(0, 180, 0);        
        ShowVisualEffect(false);  
    }
    
    public override string GetSpellName()
    {
        return "Sand Spray";
    }

    public override float GetSpellRange()
    {
        return coneRange;
    }

    public override bool GetIsTargetRequired()
    {
        return true;
    }

    public override DamageType GetDamageType()
    {
        return DamageType.Earth;
    }

    public override int GetDamageDice() 
    {
        return 12;
    }
    
    protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
    {
        caster.ActionPlayAnimation("c-atk2");
        yield return new WaitForSeconds(0.2f); // Wait until anim kicks in a bit more
        ShowVisualEffect(true);
        PlayImpactSound(caster);
        yield return new WaitForSeconds(0.4f); // Wait until hand leaves mouth
        
        Vector3[] points = Geometry.Cone(transform, coneRange, coneAngle);
        Vector3 coneCenter = transform.position + transform.TransformDirection( Vector3.forward * (coneRange / 2f) );
        // The broad-phase sphere sits 3.5 units ahead with radius 3.5, spanning from the caster to
        // the cone tip; the x/z polygon test then trims the hits to the cone.
        Collider[] objects = Physics.OverlapSphere(coneCenter, coneRange / 2f, caster.GetAttackLayer());       
        
        for (int i = 0; i < objects.Length; i++)
		{        
            if ( Geometry.IsPointInPolygon(points, objects[i].transform.position.x, objects[i].transform.position.z) )
            {
                Combatant target = (Combatant)objects[i].transform.root.gameObject.GetComponent(typeof(Combatant));
                if ( GetIsSpellDamagePossible(caster, target) )
                {
                    damage[0] = Rules.RollSpellDamage(caster, this, target);
                    target.ApplyDamage(caster, damage, DeathType.Normal);   
                    PlayDamageAnimation(target);
                               		    
                    int stunDur = RollStun(caster, target);
                    if ( stunDur > 0 )
                    {
                        EffectStun eStun = new EffectStun(stunDur);
                        target.ApplyEffect((Effect)eStun); 
                    }
                }
            }
        }
        
        yield return new WaitForSeconds(0.6f);
        ShowVisualEffect(false);
    }    

    protected override void ShowVisualEffect(bool show)
    {
        if ( show )
        {
            // The object is only ever activated here; hiding just stops emission, so particles
            // already emitted can finish.
            vfx.gameObject.SetActive(show);
        }
        
        ParticleEmitter[] emitters = vfx.GetComponentsInChildren<ParticleEmitter>();
        for (int i = 0; i < emitters.Length; i++)
        {
	        if (show)
	        {
	            // Clearing first keeps leftovers from an earlier cast from showing when the spray
	            // restarts.
	            emitters[i].ClearParticles();	        
	        }
	        emitters[i].emit = show;
		}
    }     
    
    private int RollStun(Character caster, Character target)
    {
        // A target with any helm is never stunned. Otherwise Random.Range(0, 100) gives 0–99 and
        // rolls of 0–10 pass, an 11% chance, for a duration from Rules.d2(4).
        if ( target.Helm == null )  
        {
            int rand = Random.Range(0, 100);
            if ( rand <= 10 )
            {
                return Rules.d2(4);
            }
        }
        
        return 0;
    }    
}
