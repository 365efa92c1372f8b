/*
 * Decides whether a locked object opens when the player tries it. A matching key in the player's
 * inventory opens it and may be used up. Otherwise a lock-pick attempt compares the player's
 * Unlock skill rank, then the companion's, against DifficultyRating, unless a key is strictly
 * required. Each path shows a HUD popup, and successful picks award experience.
 */
using UnityEngine;

public class Lock : MonoBehaviour
{
	public bool isLocked;
	public bool KeyRequired;
	public string KeyName;
	public bool DestroyKeyAfterUse = true;
	public int DifficultyRating = 1;
	public AudioClip UnlockSound;
	public AudioClip LockedSound;
	public AudioClip PickLockSuccessSound;
	public AudioClip PickLockFailedSound;

	public bool Unlock()
	{
        // Returns the lock state after the attempt, so false means it opened; an already open lock
        // returns false at once.
        if (isLocked)
        {
            // With an empty KeyName no key can help, and the attempt goes straight to lock
            // picking.
            if (KeyName != string.Empty)
            {
                if (Player.Inventory.ContainsItem(KeyName))
                {
                    isLocked = false;
                    if (DestroyKeyAfterUse)
                    {
                        Player.Inventory.TakeInventoryItem(KeyName);
                    }
                    Player.HUD.DisplayMessage("Key Used", UnlockSound, HudMessageType.Popup);
                }
                else
                {
                    isLocked = AttemptLockPick();
                }
            }
            else
            {
                isLocked = AttemptLockPick();
            }
        }
		return isLocked;
	}

    bool AttemptLockPick()
    {
        // When a key is required, picking is not tried and the lock stays shut.
        if (KeyRequired)
        {
            Player.HUD.DisplayMessage("Key Required", LockedSound, HudMessageType.Popup);
        }
        else if (Player.Character.GetSkillRank(SkillType.Unlock) > 0)
        {
            // Example: DifficultyRating 2 with player rank 1 falls through to the companion. A
            // companion at rank 2 or more opens it; otherwise the failure popup names tier 2.
            if (Player.Character.GetSkillRank(SkillType.Unlock) >= DifficultyRating)
            {
                isLocked = false;
                string s = "Unlock Success: Tier " + DifficultyRating + " Skill";
                Player.HUD.DisplayMessage(s, PickLockSuccessSound, HudMessageType.Popup);
                Player.Character.ApplyExperiencePoints(Constants.XP_SKILL_USE);
            }
            else if (!CompanionAttemptLockPick())
            {
                string s = "Unlock Failed: Tier " + DifficultyRating + " Open Locks Skill Required";
                Player.HUD.DisplayMessage(s, PickLockFailedSound, HudMessageType.Popup);
            }
        }
        else if (!CompanionAttemptLockPick())
        {
            string s = "Locked: Tier " + DifficultyRating + " Open Locks Skill Required";
            Player.HUD.DisplayMessage(s, LockedSound, HudMessageType.Popup);
        }
        return isLocked;
    }

    bool CompanionAttemptLockPick()
    {
        if (Party.Companion != null)
        {
            if (Party.Companion.GetSkillRank(SkillType.Unlock) > 0 && 
               (Party.Companion.GetSkillRank(SkillType.Unlock) >= DifficultyRating))
            {
                isLocked = false;
                string s = Party.Companion.DisplayName + " Assisted Unlock: Tier " + DifficultyRating + " Skill";
                Player.HUD.DisplayCompanionMessage(s, PickLockSuccessSound);
                Player.Character.ApplyExperiencePoints(Constants.XP_SKILL_USE);

                Party.Companion.ActionShout(ShoutType.Unlock);
            }
        }
        // Returns true when the companion opened the lock, which lets the callers skip their own
        // failure message.
        return !isLocked;
    }
}
