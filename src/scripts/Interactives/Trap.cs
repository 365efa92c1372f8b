using UnityEngine;
using System.Collections;

//a trap on the ground: one of the area's, which springs on the party, or one the player has set, which springs on
//hostile creatures. a trap whose model is hidden (a secret) is not visible until it is found. it is kept with the scene

public class Trap : SceneObject
{
    public int difficulty = 1;                          //rank of the Disarm Traps skill needed
    public DamageType damageType = DamageType.Piercing;
    public int damageDice = 4;                          //damage in d2
    public AudioClip springSound;
    public AudioClip disarmSound;

    private Player owner;

    /// <summary>
    /// The player who set the trap, or null for a trap of the area
    /// </summary>
    protected Player Owner
    {
        get { return owner; }
    }

    public override void Awake()
    {
        base.Awake();

        OnLoadData();
    }

    /// <summary>
    /// Whether the trap can be seen: the player's own traps, and the area's once found
    /// </summary>
    public bool Visible
    {
        get { return myModel != null && myModel.gameObject.activeInHierarchy; }
    }

    /// <summary>
    /// Makes the trap one the player has set: it shows and springs on hostile creatures only
    /// </summary>
    public void SetOwner(Player player)
    {
        owner = player;

        if (myModel != null)
            myModel.gameObject.SetActive(true);
    }

    /// <summary>
    /// The player tries to disarm the trap with the Disarm Traps skill, or the companion does
    /// </summary>
    public IEnumerator Disarm(Player player)
    {
        float delay = player.Animations.PlayDisarmTrap();
        yield return new WaitForSeconds(delay);

        if (SceneState == SceneStateType.Destroyed)
            yield break;

        if (owner != null)
        {
            Player.HUD.DisplayMessage("Trap Removed", disarmSound, HudMessageType.Popup);
            Remove();
        }
        else if (player.GetSkillRank(SkillType.Untrap) >= difficulty)
        {
            string s = "Disarm Success: Tier " + difficulty + " Skill";
            Player.HUD.DisplayMessage(s, disarmSound, HudMessageType.Popup);
            Disarmed(player);
        }
        else if (Party.Companion != null && Party.Companion.GetSkillRank(SkillType.Untrap) >= difficulty)
        {
            string s = Party.Companion.DisplayName + " Assisted Disarm: Tier " + difficulty + " Skill";
            Player.HUD.DisplayCompanionMessage(s, disarmSound);
            Party.Companion.ActionShout(ShoutType.Untrap);
            Disarmed(player);
        }
        else
        {
            string s = "Disarm Failed: Tier " + difficulty + " Disarm Traps Skill Required";
            Player.HUD.DisplayMessage(s, Player.GUI.guiSoundFail, HudMessageType.Popup);
        }
    }

    //the trap springs on the first one it is meant for
    protected void OnTriggerEnter(Collider other)
    {
        if (SceneState == SceneStateType.Destroyed || SceneState == SceneStateType.Inactive)
            return;

        Combatant victim = (Combatant)other.GetComponent(typeof(Combatant));
        if (victim == null || !victim.Alive)
            return;

        bool isParty = (victim is Player) || (victim == Party.Companion) || (victim == Party.Pet);
        if (owner != null ? (victim is Enemy && victim.Hostile) : isParty)
        {
            if (myModel != null)
                myModel.gameObject.SetActive(true);

            if (audio != null && springSound != null)
                audio.PlayOneShot(springSound);

            Spring(victim);
            Remove();
        }
    }

    /// <summary>
    /// Harms the one who stepped in
    /// </summary>
    protected virtual void Spring(Combatant victim)
    {
        victim.ApplyDamage(owner, Damage.Array(damageType, Rules.d2(damageDice)), DeathType.Normal);
    }

    private void Disarmed(Player player)
    {
        Stats.PegTrapDisarm(this);
        player.ApplyExperiencePoints(Constants.XP_SKILL_USE);
        Remove();
    }

    private void Remove()
    {
        SceneState = SceneStateType.Destroyed;
        Level.DestroySceneObject(gameObject, 1.0f);
        Player.HUD.AdvertiseAction(HudActionType.None, false, null);   // the action goes, the message of what became of the trap stays
    }

    public override void OnLoadData()
    {
        if (guid != string.Empty)
        {
            int state;
            byte[] data;
            if (Level.GetObjectData(gameObject, guid, out state, out data))
            {
                ByteStream reader = new ByteStream(data);
                SceneState = (SceneStateType)reader.ReadInt();
                if (reader.ReadBool())
                    SetOwner(Player.Character);
            }

            if (SceneState == SceneStateType.Destroyed)
                Destroy(gameObject);
        }
    }

    public override void OnSaveData()
    {
        if (guid != string.Empty)
        {
            ByteStream writer = new ByteStream();
            writer.WriteInt((int)SceneState);
            writer.WriteBool(owner != null);
            Level.SetObjectData(guid, writer.ToArray());
        }
    }
}
