/*
 * Shared base for lootable objects: it holds coins and a message, exposes the sibling Inventory
 * component, and shows a sparkle effect while items remain. Open sorts the inventory, plays a
 * sound, raises the open event and starts ShowWindow. ShowWindow fades out, frames a close-up and
 * then calls the overridable ShowWindowNow.
 */
using UnityEngine;
using System.Collections;

//a generalized object that can store things. common base class for chests and corpses

public abstract class Container : SceneObject
{
    public Transform vfxSparkle;
    public AudioClip openSound;

    protected int coins;
    protected string message;

    public virtual void Start()
    {
        UpdateSparkles();
    }

    public Inventory Inventory
    {
        // Looked up with GetComponent on every access rather than cached.
        get { return (Inventory)GetComponent(typeof(Inventory)); }
    }

    public int Coins
    {
        get { return coins; }
        set { coins = value; }
    }

    public virtual bool Locked
    {
        get { return false; }
        // Base containers are never locked, and the setter ignores assignments.
        set { }
    }

    public string Message
    {
        get { return message; }
        set { message = value; }
    }

    public virtual bool Open(GameObject player)
    {
        Inventory.SortInventory();

        Player.HUD.PlaySound(openSound);

        //send open event
        if (Events) 
            Events.EventOpen();

        StartCoroutine(ShowWindow());

        return true;
    }

    public virtual void Close(GameObject player)
    {
        //send close event
        if (Events) 
            Events.EventClose();

        UpdateSparkles();
    } 

    public override void SetSceneState(SceneStateType newState)
    {
        base.SetSceneState(newState);

        UpdateSparkles();
    }

    protected void UpdateSparkles()
    {
        if (vfxSparkle != null)
        {
            // Sparkles show while the inventory holds at least one item, but an Inactive scene
            // state hides them regardless.
            bool isVisible = Inventory.GetInventorySize() > 0;
            vfxSparkle.gameObject.SetActive(isVisible);

            if (SceneState == SceneStateType.Inactive)
            {
                vfxSparkle.gameObject.SetActive(false);
            }
        }
    }

    protected IEnumerator ShowWindow()
    {
        float dur = Player.HUD.FadeToBlack();
        // Waits for the fade duration the HUD reports before unblanking and opening the close-up.
        yield return new WaitForSeconds(dur);

        Player.HUD.BlankScreen(false);

        Player.Camera2.ShowCloseup(gameObject, true);

        //new sends to overridable method
        ShowWindowNow();
    }

    protected virtual void ShowWindowNow()
    {
        Player.GUI.ShowContainerWindow(this);
    }
}
