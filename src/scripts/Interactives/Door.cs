using UnityEngine;
using System.Collections;

//a door that can be locked (with a Lock) and opened. an open door no longer blocks the way and is kept open with the scene

public class Door : SceneObject
{
    public AudioClip openSound;

    private bool isLocked = false;
    private bool isOpened = false;
    private Lock myLock;

    public override void Awake()
    {
        base.Awake();

        myLock = (Lock)GetComponent(typeof(Lock));
        if (myLock != null)
        {
            isLocked = myLock.isLocked;
        }

        OnLoadData();
    }

    /// <summary>
    /// Whether the door is locked (only a door with a Lock can be)
    /// </summary>
    public bool Locked
    {
        get { return isLocked; }
        set
        {
            if (myLock != null) { isLocked = value; }
            else { isLocked = false; }
        }
    }

    /// <summary>
    /// Whether the door stands open; opening it clears the way and ends its use
    /// </summary>
    public bool Opened
    {
        get { return isOpened; }
        set
        {
            if (value != isOpened)
            {
                isOpened = value;
                ShowOpened(isOpened, false);

                if (isOpened)
                {
                    SetSceneState(SceneStateType.Inactive);
                }
            }
        }
    }

    /// <summary>
    /// The point a character turns to before opening the door
    /// </summary>
    public Vector3 GetFacingPoint()
    {
        return transform.position;
    }

    /// <summary>
    /// Opens the door, picking its lock first when it is locked
    /// </summary>
    public virtual void Open()
    {
        if (isOpened)
            return;

        bool wasLocked = false;
        if (isLocked)
        {
            wasLocked = true;
            isLocked = myLock.Unlock();

            //still locked: the lock told the player why
            if (isLocked)
                return;

            //send unlock event
            if (Events)
                Events.EventUnlock();
        }

        StartCoroutine(OpenCoroutine(wasLocked));
    }

    protected IEnumerator OpenCoroutine(bool unlockAnimation)
    {
        if (unlockAnimation)
        {
            float delay = Player.Character.Animations.PlayUnlockDoor();
            yield return new WaitForSeconds(delay);
        }

        Player.HUD.PlaySound(openSound);

        Opened = true;
        Player.HUD.Clear();

        //send open event
        if (Events)
            Events.EventOpen();
    }

    /// <summary>
    /// Shows the door open or shut: an open door's solid colliders no longer block the way
    /// </summary>
    protected virtual void ShowOpened(bool opened, bool immediate)
    {
        Collider[] colliders = GetComponentsInChildren<Collider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            if (!colliders[i].isTrigger)
            {
                colliders[i].enabled = !opened;
            }
        }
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
                isLocked = reader.ReadBool();
                isOpened = reader.ReadBool();

                if (isOpened)
                    ShowOpened(true, true);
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
            writer.WriteBool(isLocked);
            writer.WriteBool(isOpened);
            Level.SetObjectData(guid, writer.ToArray());
        }
    }
}
