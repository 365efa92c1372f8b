/*
 * When the scorpion dies while the player lives, it is subdued instead: flagged, made non-hostile,
 * healed by 10, given a new idle animation and put into conversation. A recovery action later
 * re-enables its collider.
 */
using UnityEngine;

public class cv_1804_scorpion : MonoBehaviour
{
	public void EventDeath()
	{
		if(Player.Character.Alive)
		{
			JournalEngine.AddJournalEntry("SQ006","ScorpionSubdued");
			PlotTable.SetPlotFlag("SQ006_SCORPION","Subdued",1);
			
			// Combat and the HUD are switched off before the conversation starts.
			Player.Character.Combat=false;
			Player.HUD.Visible=false;

			Script.SetHostile("The Scorpion",false);

			Character myTarget = Script.GetCharacter("The Scorpion");
			if(myTarget != null)
			{
				myTarget.ApplyHealth(10);
				myTarget.Animations.IdleAnimationName="hub4_Un";
			}
			
			Script.StartConversation("The Scorpion");
		}
	}

	public void CNA_RecoverFromDeath()
	{
		Character scorpion = Script.GetCharacter("The Scorpion");
		if(scorpion != null && scorpion.collider != null)
		{
			scorpion.collider.enabled = true;
		}
	}
}
