/*
 * One-shot earthquake behaviour for each wark priest, tracked through a plot flag keyed per
 * character. While its AttackState flag is 0, the behaviour is offered with a 10-unit reach.
 * AttackTarget sets the flag to 1 before anything else, so after the first attempt CheckInvoke
 * declines and the range reverts to the base value.
 */
using UnityEngine;
using System.Collections;


public class AI_WarkPriest : CombatAI
{
    public SpellEarthquake mySpell;

    // plot flag is unique per character even if there are several wark priests
    private string _attackVariableName = null;

    public override bool CheckInvoke(Combatant self, Combatant target)
    {
        int state = PlotTable.GetPlotFlag(GetAttackVarName(), "AttackState");
        
        return state == 0;
    }

    protected override float GetMaximumAttackRange(Combatant self)
    {
        int state = PlotTable.GetPlotFlag(GetAttackVarName(), "AttackState");
        if (state == 0)
        {
            return 10.0f;
        }
        
        return base.GetMaximumAttackRange(self);
    }
    
    public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
        // Set before turning and casting, so a priest killed mid-cast is not given another try.
        PlotTable.SetPlotFlag(GetAttackVarName(), "AttackState", 1);
        
        if (self.Target != null)
        {
            yield return StartCoroutine(self.TurnTowards(self.Target.transform.position, Constants.ROTATION_SPEED_NORMAL));
        }
        
        if (self.Alive == true)
        {
            yield return StartCoroutine(mySpell.PlayCastAnimation((Character)self, (Character)null, "c-castatk1"));
        }
        
        if (self.Alive == true)
        {
            yield return StartCoroutine(mySpell.Cast(self, target));
        }
    }
    
    private string GetAttackVarName()
    {
        if (_attackVariableName == null)
        {
            _attackVariableName = "NPC_WARKPRIEST_";
            
            // Without a Character component, the key is the bare prefix and is shared by every
            // priest in that situation.
            Character character = GetComponent(typeof(Character)) as Character;
            if (character != null)
            {
                _attackVariableName += character.guid;
            }
        }
        
        return _attackVariableName;
    }
}
