/*
 * Sets up this area each time the party enters: it dismisses the companion and pet, shows or
 * removes Zehira and Ashe by plot flags, fills a purchase chest, rests the player, and may start
 * one of three party conversations through a blank-screen coroutine. EventExit brings the
 * companion and the dog back, so the two calls bracket the stay here.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;

#pragma warning disable 414 // substitute with private when used
public class rv_1301_events : EventScript
{
  public GameObject dogBlueprint;
  public override bool EventEnter()
  {
    // save off companion name for recreation
    string name = null;
    // The name is kept only to choose the Purcell speaker below, and clearing Party.Companion
    // detaches the companion before FireCompanions unhires every companion in the scene.
    if (Party.Companion != null) 
    {
      name = Party.Companion.name;
      Party.Companion = null;
    }

    // fire any companions that are in the level
    FireCompanions();
    
    // remove the pet
    if (Party.Pet != null)
    {
      Party.Pet = null;
    }

    Script.ShowBeacon("Davorn", false);

    // Once talked to, Zehira keeps her object but loses her beacon; before that the check further
    // down destroys her.
    if (PlotTable.GetPlotFlag(  "MQ201_Zehira", "Talked") != 0)
    {
      Script.ShowBeacon("Zehira", false);
    }

    PlotTable.SetPlotFlag("MQ102", "Started", 1);

    if (PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End") != 0)
    {
      Script.DestroyObject("Ashe");
    }

    if (PlotTable.GetPlotFlag("MQ201_Zehira", "Talked") == 0)
    {
      Script.DestroyObject("Zehira");
    }

    // Products are delivered into the chest's inventory, and the chest is made active only when
    // that leaves at least one item in it.
    GameObject go = Script.GetObject("Chest - IAP");
    if (go != null) 
    {
      Inventory inventory = go.GetComponent(typeof(Inventory)) as Inventory;
      LicenseEngine.DeliverAllProducts(inventory);
      if (inventory.GetInventorySize() > 0)
      {
        Container container = go.GetComponent(typeof(Chest)) as Chest;
        if (container != null)
        {
          container.SetSceneState(SceneStateType.Active);
        }
      }
    }

    // Apply rest effect
    Player.Character.ApplyRest();

    // The scene has no distance control curve
    Player.Camera1.UnlockCameraDistance();

    // if she was abducted but we haven't handled her return from the plaza
    if (PlotTable.GetPlotFlag("MQ102_PURCELL", "Free") != 0 &&
      PlotTable.GetPlotFlag("MQ102_PURCELL", "AtPlaza") == 0) 
    {
      // Only the first matching branch of the three runs on an entry; each starts a conversation
      // coroutine and returns false instead of true.
      PlotTable.SetPlotFlag("MQ102_PURCELL", "DiplomatsKilled", 1);
      string talker = "Abbadas";
      // A saved companion name of "Abbadas" gives "Davorn" as speaker, while any other name, or
      // none, gives "Abbadas".
      if (name == "Abbadas")
      {
        talker = "Davorn";
      }
      StartCoroutine(TalkAboutPurcell(talker));
      return false;
    }

    if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") == 1 &&
      PlotTable.GetPlotFlag("MQ301_SPIDER", "Note") == 0)
    {
      PlotTable.SetPlotFlag("MQ000_PLAGUE", "Cured", 1);
      StartCoroutine(TalkAboutSpider());
      return false;
    }
    
    if (PlotTable.GetPlotFlag("MQ301_SPIDER", "Complete") == 1 &&
      PlotTable.GetPlotFlag("MQ302", "Started") == 0)
    {
      PlotTable.SetPlotFlag("MQ302", "Started", 1);
      StartCoroutine(TalkAboutFountain());
      return false;
    }

    return true;
  }

  /// <summary>
  /// The companion comes from the name held by the CompanionWindow, not the one saved on entry, and
  /// that name is cleared so a later exit does not restore it again.
  /// </summary>
  public override void EventExit()
  {
    // recreate companion
    CompanionWindow companionWindow = Player.GUI.GetComponent(typeof(CompanionWindow)) as CompanionWindow;
    if (companionWindow != null) 
    {
      string companionName = companionWindow.CompanionName;
      if(companionName != null)
      {
        Party.Companion = Script.GetCompanion(companionName) as Companion;
      }
      companionWindow.CompanionName = null;
    }

    // recreate pet
    Pet pet = Script.GetPet("Dog") as Pet;
    if (pet != null && !Pet.Stay)
    {
      Party.Pet = pet;
    }
  }

  /// <summary>
  /// Sets the cutscene flag, blanks the HUD and waits half a second before starting the
  /// conversation; the flag is cleared right after the start call, not when the talk ends.
  /// </summary>
  IEnumerator TalkAboutPurcell(string talker)
  {
    Cutscene.Playing = true;
    
    Player.HUD.BlankScreen(true);
    yield return new WaitForSeconds(0.5f);

    Conversation convo = GetConversation("dlg_ls_companions_ar1301");
    Script.StartConversation(talker, convo);
    Cutscene.Playing = false;
  }

  IEnumerator TalkAboutSpider()
  {
    Cutscene.Playing = true;

    Player.HUD.BlankScreen(true);
    yield return new WaitForSeconds(0.5f);

    Conversation convo = GetConversation("dlg_ls_partymeeting_ar1301");
    Script.StartConversation("Zehira", convo);
    Cutscene.Playing = false;
  }

  IEnumerator TalkAboutFountain()
  {
    Cutscene.Playing = true;

    Player.HUD.BlankScreen(true);
    yield return new WaitForSeconds(0.5f);

    Conversation convo = GetConversation("dlg_ls_partymeetingfinal_ar1301");
    Script.StartConversation("Zehira", convo);
    Cutscene.Playing = false;
  }

  void FireCompanions()
  {
    Companion[] companions = FindObjectsOfType(typeof(Companion)) as Companion[];
    if (companions != null)
    {
      for (int ix = 0; ix < companions.Length; ++ix)
      {
        companions[ix].Hired = false;
      }
    }
  }
#region Helpers
  /// <summary>
  /// Returns the first Conversation component whose ConversationFile name equals the given name, or
  /// null when none matches.
  /// </summary>
  Conversation GetConversation(string name)
  {
    Conversation conversation = null;
    Conversation[] conversations = GetComponents<Conversation>();
    if (conversations != null)
    {
      for (int ix = 0; ix < conversations.Length; ++ix)
      {
        if (conversations[ix].ConversationFile.name == name)
        {
          conversation = conversations[ix];
          break;
        }
      }
    }
    return conversation;
  }
#endregion
}
