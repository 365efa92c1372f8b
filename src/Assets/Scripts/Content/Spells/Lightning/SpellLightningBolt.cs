/*
 * Fires a straight lightning bolt forward, drawn as a jagged LineRenderer, that hits everything in
 * a 0.6-wide strip from the caster to where the bolt stops. The end point is found first, and that
 * same point drives both the hit strip and the drawn line. Damage lands at once, while the line
 * flickers ten times over about a second before it hides. boltPoints holds the first jagged shape,
 * so each flicker stays near it.
 */
using UnityEngine;
using System.Collections; 
public class SpellLightningBolt : Spell
{   
    private const float maxRange = 15;
    private const int numBoltPoints = 75;
    private Damage[] damage = new Damage[1];
    private Vector3[] boltPoints = new Vector3[numBoltPoints];

	public SpellLightningBolt() : base ()  
	{
	}

    public override string GetSpellName()
    {
        return "Lightning Bolt";
    }

    public override float GetSpellRange()
    {
        return maxRange;
    }

    public override bool GetIsTargetRequired()
    {
        return true;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
    {
        Vector3 startPoint = transform.position;
        Vector3 endPoint = GetSpellEndPoint(caster);
        
        ShowVisualEffect(endPoint, true);
        PlayImpactSound(caster);
        
        float length = Vector3.Distance(startPoint, endPoint);
        float radius = length / 2f;
        Vector3[] points = Geometry.Rectangle(transform, 0.6f, length, startPoint);
        Vector3 center = startPoint + (length / 2f) * transform.forward;        
        // The sphere around the strip's midpoint, with a radius of half its length, gathers
        // candidates; the rectangle test on x/z then keeps only those inside the strip.
        Collider[] objects = Physics.OverlapSphere(center, radius, caster.GetAttackLayer());       
        
        for (int i = 0; i < objects.Length; i++)
		{        
            if ( Geometry.IsPointInPolygon(points, objects[i].transform.position.x, objects[i].transform.position.z) )
            {
                Combatant target = (Combatant)objects[i].transform.root.gameObject.GetComponent(typeof(Combatant));
                if ( GetIsSpellDamagePossible(caster, target) ) 
                {
                    // Each target gets its own fresh roll of Electric damage from GetDamage.
                    damage[0] = GetDamage();
                    target.ApplyDamage(caster, damage, DeathType.Normal);              
                    PlayDamageAnimation(target);
                }
            }
        }
        
        // Some weak attempt at doing a pulsing/glowing effect by randomising the particle locations.
        LineRenderer line = (LineRenderer)GetComponent(typeof(LineRenderer));
        for (int i = 0; i < 10; i++)
		{   
            yield return new WaitForSeconds(0.1f);                
            RandomizeBoltPoints(line);
        }
                
        ShowVisualEffect(endPoint, false);
    }    
    
    private void ShowVisualEffect(Vector3 endPoint, bool show)
    {
        LineRenderer line = (LineRenderer)GetComponent(typeof(LineRenderer));
        if ( line != null )
        {           
            if ( show ) 
            {
                line.SetVertexCount(numBoltPoints);
                line.SetWidth(0.15f, 0.15f);
                line.SetPosition(0, transform.position);
                // Vertex 0 is the caster and the last vertex is the end point. The 73 inner
                // vertices are spaced by distance/73, so a 14.6-unit bolt places inner vertex i at
                // 0.2·i units, each shifted by up to 1 unit on the world x axis only.
                float increment = Vector3.Magnitude(endPoint - transform.position) / (numBoltPoints - 2);
                for (int i = 1; i < (numBoltPoints - 1); i++)
                {      
                    Vector3 node = transform.position + Vector3.Normalize(endPoint - transform.position) * increment * i;
                    Vector3 randomize = Random.insideUnitSphere;
                    boltPoints[i] = new Vector3(node.x + randomize.x, node.y, node.z);
                    line.SetPosition(i, boltPoints[i]);
                }
                line.SetPosition(numBoltPoints -1, endPoint);
                line.renderer.enabled = true;    
            }
            else
            {
                line.renderer.enabled = false;    
            }        
        }
    }    
    
    // Bolts only move very slightly, so we keep the 'fork'
    private void RandomizeBoltPoints(LineRenderer line)
    {
        // Jitter is applied to the stored points, not the drawn ones, so each flicker moves a
        // vertex at most 0.25 on x from the first shape instead of drifting further.
        for ( int i=1; i < (numBoltPoints - 1); ++i )
		{
            Vector3 randomize = Random.insideUnitSphere * 0.25f;
		    Vector3 node = new Vector3(boltPoints[i].x + randomize.x, boltPoints[i].y, boltPoints[i].z);
            line.SetPosition(i, node);
        }
    }
        
    private Vector3 GetSpellEndPoint(Character caster)
    {
        RaycastHit hit;
        // Layers ignored by rays and the caster's attack layers are left out of the mask, so
        // combatants do not stop the bolt; only other geometry shortens it.
        if ( Physics.Raycast(transform.position, transform.TransformDirection( Vector3.forward ), out hit, maxRange, ~(Constants.LAYER_MASK_IGNORERAYS | caster.GetAttackLayer())) ) 
        {
            return hit.point;
        }
        else
        {
            // With no hit, the end point is full range ahead, flattened to the caster's height.
            Vector3 target = transform.position + transform.TransformDirection( Vector3.forward * maxRange );
            target.y = transform.position.y;
            return target;
        }
    }
    
    private Damage GetDamage()
    {    
        int dice = 4;
        return new Damage(DamageType.Electric, Rules.d2(dice));
    }           
}
