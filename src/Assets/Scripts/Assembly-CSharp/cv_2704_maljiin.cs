/*
 * Handles Maljiin's defeat in two stages. EventDeath takes the player out of combat, hides the
 * HUD, opens the Maljiin conversation and records chapter-three analytics. CNX_Death then plays
 * his death, spawns an effect at his chest, removes him, and takes Zehira out of combat.
 */
using System.Collections;
using UnityEngine;

public class cv_2704_maljiin : MonoBehaviour
{
    public GameObject deathVFX;

    public void EventDeath()
    {
        Player.Character.Combat = false;
        Player.HUD.Visible = false;
        Script.StartConversation("Maljiin");
        AnalyticsEngine.RecordEvent("campaign.chapter3done", "time", Clock.GetPlayTimeMinutes());
    }

    public void CNX_Death()
    {
        Character character = Script.GetCharacter("Maljiin");
        if (character != null)
        {
            StartCoroutine(Die(character));
        }
        Companion companion = Script.GetCompanion("Zehira");
        if (companion != null)
        {
            companion.Combat = false;
        }
    }

    /// <summary>
    /// Waits 1 s, then the length of the death animation plus 0.5 s, then 2 s with the effect
    /// showing, before destroying the effect and Maljiin.
    /// </summary>
    private IEnumerator Die(Character self)
    {
        yield return new WaitForSeconds(1f);
        float dur = self.Animations.PlayDeath(Player.Character);
        yield return new WaitForSeconds(dur + 0.5f);
        Transform chest = self.GetModelNode(ModelNodeType.Chest);
        Object vfx = Instantiate(deathVFX, chest.position, Quaternion.identity);
        yield return new WaitForSeconds(2f);
        DestroyObject(vfx);
        Script.DestroyObject("Maljiin");
    }
}
