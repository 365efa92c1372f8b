/*
 * Holds one reduction and one vulnerability integer for each of ten damage types as inspector-set
 * data. Nothing in this class reads, limits or combines them, so their meaning and range rest on
 * the code that uses them.
 */
using UnityEngine;

public class Hide : MonoBehaviour
{
	public int DamageReductionFire;
	public int DamageReductionCold;
	public int DamageReductionEarth;
	public int DamageReductionElectric;
	public int DamageReductionAcid;
	public int DamageReductionPoison;
	public int DamageReductionCurse;
	public int DamageReductionSlashing;
	public int DamageReductionPiercing;
	public int DamageReductionBludgeoning;
	public int DamageVulnerabilityFire;
	public int DamageVulnerabilityCold;
	public int DamageVulnerabilityEarth;
	public int DamageVulnerabilityElectric;
	public int DamageVulnerabilityAcid;
	public int DamageVulnerabilityPoison;
	public int DamageVulnerabilityCurse;
	public int DamageVulnerabilitySlashing;
	public int DamageVulnerabilityPiercing;
	public int DamageVulnerabilityBludgeoning;
}
