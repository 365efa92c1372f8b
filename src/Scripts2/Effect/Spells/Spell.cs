/*
 * Base behaviour for spells. Subclasses override the Get methods to describe a spell and
 * CastCoroutine to apply it. Cast checks that casting is allowed, charges the player, runs
 * CastCoroutine and then signals the caster's attack impact point. The component also owns the
 * spell's visual effect. Awake records the light intensity, parent and offset, then hides
 * everything. ShowVisualEffect switches light, particles and meshes on or off, and detaches and
 * later reattaches effects that are not meant to stay attached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Spell : MonoBehaviour
{
public Texture icon;
/// <summary>
/// castSound is played by the two-argument PlayCastAnimation as casting starts; sound is played by
/// PlayImpactSound.
/// </summary>
public AudioClip castSound;
public AudioClip sound;

/// <summary>
/// Intensity the light had in Awake; ShowLightEffect fades between zero and this value over 0.4
/// seconds.
/// </summary>
private float lightMaxIntensity;
/// <summary>
/// Recorded in Awake and restored by ResetVisualEffect after an unattached effect has been shown.
/// </summary>
private Vector3 originalOffset;
private Transform originalParent;

// Main

protected virtual void Awake()
{
    // Light Max Intensity
    if (this.light)
    {
        // Must be read before ShowVisualEffect(false) below, which fades the light out from this
        // value.
        this.lightMaxIntensity = this.light.intensity;
    }

    // Original Parent
    this.originalParent = this.transform.parent;
    this.originalOffset = this.transform.localPosition;

    // Visual effect should not be shown
    ShowVisualEffect(false);
}

// Get

public virtual SpellType GetSpellType() 
{ 
    return SpellType.None; 
}

public virtual int GetSpellRank() 
{ 
    return 0; 
}

public virtual string GetSpellName()
{ 
    return null;
}

public virtual int GetSpellManaCost()
{
    return 0;
}

public virtual float GetCooldownTime()
{
    return 5f;
}

public virtual float GetSpellRange()
{
    return 0f;
}

public virtual bool GetIsTargetRequired()
{
    return false;
}

public virtual bool GetIsCombatOnly()
{
    return true;
}

public virtual bool GetIsDamageReducedByShields()
{
    return true;
}

/// <summary>
/// Returns false during a conversation or cutscene without any feedback; otherwise Rules decides,
/// and the target shows its immune response to the caster when damage is impossible.
/// </summary>
protected bool GetIsSpellDamagePossible(Combatant caster, Combatant target)
{
    if (ConversationEngine.Playing) 
    { 
        return false; 
    }
    if (Cutscene.Playing)           
    { 
        return false; 
    }
    bool possible = Rules.IsDamagePossible(caster, target);
    if (possible == false)
    {
        target.ApplyImmune(caster);
    }
    return possible;
}

protected virtual bool IsVisualEffectAttached() 
{ 
    return true; 
}

// Settings

public bool IsCastingAllowed(Combatant caster)
{
    // The first failing check wins; outside combat, only spells whose GetIsCombatOnly is false get
    // as far as the mana check.
    if (!caster.Alive)
    {
       return false;
    }
    if (this.GetIsCombatOnly() && !caster.Combat) 
    { 
        return false; 
    }
    if (caster.Animations.IsLyingDown()) 
    { 
        return false;
    }  
    return HasEnoughMana(caster);
}

public bool HasEnoughMana(Combatant caster)
{
    // The rank comes from the caster for this spell's type, not from GetSpellRank, and must be
    // above zero; with 16 mana a cost of 16 passes and 17 fails.
    int spellRank = caster.GetSpellRank(this.GetSpellType());
    if (spellRank > 0)
    {
        int manaCost = this.GetSpellManaCost();
        if (manaCost <= caster.GetManaPoints())
        {
            return true;
        }
    }
    return false;
}

// Cast

public virtual IEnumerator Cast(Combatant caster, Combatant target = null)
{
    // If casting is not allowed, nothing happens: no mana is paid and the impact point is not
    // signalled.
    if (IsCastingAllowed(caster))
    {         
        // Player pays the mana cost
        if (Player.IsPlayer(caster.gameObject))
        {
            // Only the player is charged; other casters must pass the mana check but keep their
            // mana.
            caster.ApplyMana(-1 * this.GetSpellManaCost());
        }
    
        yield return StartCoroutine(this.CastCoroutine(caster, target));
        caster.OnAttackImpactPoint();
    }
}

// Play Visuals

public IEnumerator PlayCastAnimation(Character caster, Character target)
{
    // This overload has no yield, so the sound plays as soon as it is called, before the returned
    // enumerator runs.
    caster.ActionPlaySound(this.castSound);
    return PlayCastAnimation(caster, target, null);
}

public IEnumerator PlayCastAnimation(Character caster, Character target, string castAnimationName)
{
    // Play cast animation
    float castingTime = 0f;
    if (castAnimationName == null || castAnimationName == string.Empty)
    {
        // Half the length returned by PlayCastSpell, so a 2 second clip gives 1 second of casting.
        castingTime = caster.Animations.PlayCastSpell() / 2f;
    }
    else
    {
        castingTime = caster.ActionPlayAnimation(castAnimationName);
    }

    // If missing clip, default to 1
    if (castingTime <= 0f)
    {
        castingTime = 1f;
    }

    // Show Cast Visual Effect
    GameObject vfx = VisualEffect.ApplyToCreature(caster, ModelNodeType.Feet, this.GetVisualEffectType());
    if (vfx != null)
    {
        // Placed 1.25 up and 0.55 forward of the feet node; StopCastAnimation stops it when
        // casting ends and destroys it half a second later.
        vfx.transform.localPosition = new Vector3(0f, 1.25f, 0.55f);
        StartCoroutine(this.StopCastAnimation(vfx, castingTime));
    }

    if (target != null)
    {  
        // Turns the caster toward the target each frame, and the target is checked again each
        // frame because it may be destroyed mid-cast; the loop still lasts the full casting time.
        for (float time = 0f; time < castingTime; time += Time.deltaTime)
        {
            if (target != null)
            {
                caster.RotateTowards(target.transform.position);
            }
            yield return new WaitForEndOfFrame();
        }
    }
    else
    {
        yield return new WaitForSeconds(castingTime);
    }
}

private IEnumerator StopCastAnimation(GameObject vfx, float duration)
{
    yield return new WaitForSeconds(duration);
    VisualEffect.Stop(vfx);
    yield return new WaitForSeconds(0.5f);
    GameObject.Destroy(vfx);
}

protected void PlayImpactSound(Character caster)
{
    if (caster != null) 
    { 
        caster.ActionPlaySound(this.sound); 
    }
}

protected void PlayDamageAnimation(Character target)
{
    if (target.Alive)
    {
        target.Animations.PlayDamage();
        target.ShowNamePlate(true, false, 1f);
    }
}

protected virtual IEnumerator CastCoroutine(Combatant caster, Combatant target)
{
    yield return null;
}

protected virtual void ShowVisualEffect(bool show)
{
    // Unattach
    if (!this.IsVisualEffectAttached() && show)
    {
        // Detaching keeps the effect at its world position instead of moving with the former
        // parent.
        this.transform.parent = null;
    }

    // Light
    this.ShowLightEffect(show);

    // Mesh renderers
    if (show)
    {
        // Showing reactivates only the first child, while hiding deactivates the object of every
        // MeshRenderer below.
        this.transform.GetChild(0).gameObject.SetActive(show);
    }

    // Particles
    ParticleEmitter[] particles = this.gameObject.GetComponentsInChildren<ParticleEmitter>();
    for (int i = 0; i < particles.Length; i++)
    {
        if (show)
        {
            particles[i].ClearParticles();
        }
        particles[i].emit = show;
    }

    // Meshes
    MeshRenderer[] meshRenderers = this.gameObject.GetComponentsInChildren<MeshRenderer>();
    for (int i = 0; i < meshRenderers.Length; i++)
    {
        if (!show)
        {
            meshRenderers[i].gameObject.SetActive(false);
        }
    }

    // Reattach
    if (!this.IsVisualEffectAttached() && !show) 
    {
        // After 1.5 seconds, the parent, offset and an identity local rotation are restored;
        // Awake's hide call schedules this too.
        StartCoroutine(this.ResetVisualEffect(1.500f));       
    }
}

protected virtual void ShowLightEffect(bool show)
{
    if (this.light) 
    {
        if (show) StartCoroutine(LightEffect.LerpIntensity(this.light, 0f, this.lightMaxIntensity, 0.4f));
        else      StartCoroutine(LightEffect.LerpIntensity(this.light, this.lightMaxIntensity, 0f, 0.4f));       
    }
}

protected Vector3 GetLineEndPoint(float maxRange)
{
    RaycastHit hit;
    // The ray goes forward up to maxRange and ignores the listed layers, so enemies, companions,
    // bumpers, traps and water do not end the line.
    if (Physics.Raycast
            (
                this.transform.position,
                this.transform.TransformDirection(Vector3.forward),
                out hit, 
                maxRange,
                ~Constants.LAYER_MASK_IGNORERAYS
                    & ~Constants.LAYER_MASK_ENEMY
                    & ~Constants.LAYER_MASK_COMPANION
                    & ~Constants.LAYER_MASK_BUMPER
                    & ~Constants.LAYER_MASK_TRAP
                    & ~Constants.LAYER_MASK_WATER
            )
    )
    {
        return hit.point;
    }

    // Without a hit, the point is maxRange ahead at the spell's own height: from (0, 2, 0) facing
    // along z with range 10, this gives (0, 2, 10).
    Vector3 endPosition = this.transform.position + this.transform.TransformDirection(Vector3.forward * maxRange);
    endPosition.y = this.transform.position.y;
    return endPosition;
}

public virtual string GetDamageDescription(Combatant caster)
{
    return string.Empty;
}

public virtual DamageType GetDamageType()
{
    return DamageType.None;
}

public virtual int GetDamageDice()
{
    return 0;
}

// Visual Effects

private VisualEffectType GetVisualEffectType()
{
    // Types without a case here, such as Shield or None, get the plain Conjure effect.
    if (this.GetSpellType() == SpellType.Curse)
        return VisualEffectType.ConjureCurse;

    if (this.GetSpellType() == SpellType.Earth)
        return VisualEffectType.ConjureEarth;

    if (this.GetSpellType() == SpellType.Fire)
        return VisualEffectType.ConjureFire;

    if (this.GetSpellType() == SpellType.Ice)
        return VisualEffectType.ConjureIce;

    if (this.GetSpellType() == SpellType.Heal)
        return VisualEffectType.ConjureHeal;

    // Default
    return VisualEffectType.Conjure;
}

private IEnumerator ResetVisualEffect(float delay)
{
    yield return new WaitForSeconds(delay);
    this.transform.parent = this.originalParent;
    this.transform.localPosition = this.originalOffset;
    this.transform.localRotation = Quaternion.identity;
}
}
