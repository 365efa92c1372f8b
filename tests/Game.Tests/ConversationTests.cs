/*
 * Drives conversations end to end. Each test builds Old Man Geezou from an inline XML tree, made
 * into a TextAsset, inside the scene builder that StartInArena runs when the arena loads. It then
 * plays the tree through the action button and numbered replies, checking the printed screen,
 * coins, XP and plot counters. In the XML, each N node holds a Text line, If conditions (CNC_,
 * with Not="1" inverting one) and Do actions (CNA_, CNX_), and its child N nodes are what follows.
 * The dice game and the tutorial and alert windows are reached from conversation actions or from
 * triggers.
 */
using System.Text;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// Conversations with an NPC (the Talk action, TriggerTalk), the dice game played from one, the tutorial screens and
/// the alerts. The areas hold no NPC: each test builds one with its Conversation and a small conversation file.
/// </summary>
public class ConversationTests
{
    // The HUD's action button, in GUI coordinates, where Scenes places it
    const float ActionX = 921.6f, ActionY = 652.8f;

    // Old Man Geezou: greets once, takes 5 coins for the guild (a counter), and gives the plague-over XP once
    const string GeezouTalk =
        "<N>" +
        "  <N><Text>Back again?</Text><If Call=\"CNC_CounterEquals\" Param=\"Guild|1\"/><N><Text>Farewell.</Text></N></N>" +
        "  <N><Text>The plague is over.</Text><Do Call=\"CNX_GivePlagueOverXP\"/>" +
        "    <N><Text Icon=\"1\">Here, for the guild.</Text><If Call=\"CNC_HasCoins\" Param=\"5\"/>" +
        "      <Do Call=\"CNA_TakeCoins\" Param=\"5\"/><Do Call=\"CNA_CounterIncrement\" Param=\"Guild\"/>" +
        "      <N><Text>Bless you.</Text><N><Text>Farewell.</Text></N></N></N>" +
        "    <N><Text>I have no coin.</Text><If Call=\"CNC_HasCoins\" Param=\"5\" Not=\"1\"/></N>" +
        "  </N>" +
        "</N>";

    // Geezou's dice game: the line after a game pays or takes the bet (and gives the potion on a win)
    const string GeezouDice =
        "<N>" +
        "  <N><Text>You won.</Text><If Call=\"CNC_DiceGameWon\"/><Do Call=\"CNA_DiceGameFinish\"/><N><Text>Bye.</Text></N></N>" +
        "  <N><Text>You lost.</Text><If Call=\"CNC_DiceGameLost\"/><Do Call=\"CNA_DiceGameFinish\"/><N><Text>Bye.</Text></N></N>" +
        "  <N><Text>A draw.</Text><If Call=\"CNC_DiceGameDraw\"/><Do Call=\"CNA_DiceGameFinish\"/><N><Text>Bye.</Text></N></N>" +
        "  <N><Text>Dice?</Text><N><Text>Yes.</Text><Do Call=\"CNA_DiceGameStart\" Param=\"Geezou|it_po_healing|10\"/></N></N>" +
        "</N>";

    // An alert and a tutorial screen from a line, the tutorial a second later
    const string GeezouAlert =
        "<N><N><Text>Listen.</Text><Do Call=\"CNA_Alert\" Param=\"16|18|0\"/><Do Call=\"CNA_Tutorial\" Param=\"4|1\"/>" +
        "<N><Text>Bye.</Text></N></N></N>";

    /// <summary>
    /// Puts the XML into a new TextAsset's bytes as UTF-8, set through reflection, so it can be
    /// given to Conversation.ConversationFile.
    /// </summary>
    static TextAsset Text(string xml)
    {
        TextAsset file = new TextAsset();
        typeof(TextAsset).GetProperty("bytes").SetValue(file, Encoding.UTF8.GetBytes(xml));
        return file;
    }

    // Geezou, a step in front of the party's waypoint, with a Talk trigger around him
    static GameObject Geezou(string conversation)
    {
        // The cv_0000_plagueoverxp script is what CNX_GivePlagueOverXP reaches; the first test
        // expects 50 XP from it.
        GameObject go = Scenes.Object("Geezou", null, typeof(Commoner), typeof(Conversation), typeof(cv_0000_plagueoverxp));
        Scenes.Object("Model", go.transform, typeof(Animation), typeof(MeshRenderer));
        // The child sphere, 1.5 in radius, has a Talk trigger around Geezou, so the HUD's action
        // button becomes Talk once the party is near him.
        GameObject trigger = Scenes.Object("Trigger", go.transform, typeof(SphereCollider), typeof(TriggerHudAction));
        ((SphereCollider)trigger.GetComponent(typeof(SphereCollider))).isTrigger = true;
        ((SphereCollider)trigger.GetComponent(typeof(SphereCollider))).radius = 1.5f;
        ((TriggerHudAction)trigger.GetComponent(typeof(TriggerHudAction))).actionType = HudActionType.Talk;
        // Geezou stands 1.5 ahead of the waypoint, inside his own trigger from the moment the
        // party arrives.
        go.transform.position = new Vector3(0f, 0f, 1.5f);
        ((Commoner)go.GetComponent(typeof(Commoner))).DisplayName = "Old Man Geezou";
        ((Conversation)go.GetComponent(typeof(Conversation))).ConversationFile = Text(conversation);
        Scenes.Fill(go);
        return go;
    }

    // A new game with coins in the arena, whose scene holds what the test builds
    static void StartInArena(int coins, System.Action build)
    {
        // Clears the plot counters, so the Guild counter starts at zero and GeezouTalk opens on
        // the plague line, not on "Back again?".
        PlotTable.Clear();
        StartScene("arena", build);
        Player.Model.gameObject.AddComponent(typeof(Animation));
        Player.Character.Create(GenderType.Male);
        // Coins are given before entering, so CNC_HasCoins sees them from the first line.
        Player.Character.ApplyCoins(coins);
        Enter("arena");
    }

    [Fact]
    public void TalkingShowsTheLineAndTheRepliesThatHoldAndAReplysActionsRunUntilTheEnd()
    {
        StartInArena(12, delegate { Geezou(GeezouTalk); });
        EngineHost.Tap(ActionX, ActionY);
        EngineHost.Run(3f);
        Assert.Contains("Old Man Geezou\nThe plague is over.\n[1: <none>]\n<convoReplyIcons1>\nHere, for the guild.\n", EngineHost.PrintScreen());
        Assert.DoesNotContain("I have no coin.", EngineHost.PrintScreen());
        Assert.True(ConversationEngine.Playing);
        // Reaching the plague line ran CNX_GivePlagueOverXP, the only XP source here.
        Assert.Equal(50, Player.Character.GetXP());   // the cv script's hook

        Tap(1, 0.5f);
        Assert.Contains("Bless you.", EngineHost.PrintScreen());
        // 12 coins less the 5 taken gives 7; CounterIncrement put the Guild counter, stored under
        // "_CC", at 1.
        Assert.Equal(7, Player.Character.Coins);
        Assert.Equal(1, PlotTable.GetPlotFlag("_CC", "Guild"));

        // Choosing "Farewell.", a node with no children, ends the talk, unpauses the game and
        // gives the action button back its Talk texture.
        Tap(1, 0.5f);
        EngineHost.Run(3f);
        Assert.False(ConversationEngine.Playing);
        Assert.False(Game.Paused);
        Assert.Contains("<actionButtonTalkTexture>", EngineHost.PrintScreen());

        // the counter picks the other opening
        EngineHost.Tap(ActionX, ActionY);
        // Guild now equals 1, so the earlier top-level node's condition holds and opens instead of
        // the plague line.
        EngineHost.Run(3f);
        Assert.Contains("Back again?", EngineHost.PrintScreen());
        Tap(1, 0.5f);
        Assert.False(ConversationEngine.Playing);
    }

    [Fact]
    public void CounterIncrementCountsTheCounterItNames()
    {
        // Needs no scene: a bare Conversation calls its condition and action methods directly, and
        // GetConditionResult reads the last condition's result.
        TestEngine.Reset();
        PlotTable.Clear();
        Conversation conversation = (Conversation)new GameObject("Geezou").AddComponent(typeof(Conversation));
        // "Visits|1" names the counter and the step: two steps of 1 make 2, which CounterEquals
        // "Visits|2" confirms.
        conversation.CNA_CounterIncrement("Visits|1");
        conversation.CNA_CounterIncrement("Visits|1");
        conversation.CNC_CounterEquals("Visits|2");
        Assert.True(conversation.GetConditionResult());

        // Clearing takes the bare counter name and puts it back to 0.
        conversation.CNA_CounterClear("Visits");
        conversation.CNC_CounterEquals("Visits|0");
        Assert.True(conversation.GetConditionResult());
    }

    [Fact]
    public void TriggerTalkStartsItsOwnConversationWithTheSpeakerOnce()
    {
        StartInArena(0, delegate
        {
            // Geezou's own file is the dice one, but the trigger carries GeezouTalk, so "The
            // plague is over." shows that the trigger's file is played, with Geezou as the
            // speaker.
            GameObject speaker = Geezou(GeezouDice);
            GameObject trigger = Scenes.Object("Talk - Geezou", null, typeof(SphereCollider), typeof(TriggerTalk), typeof(Conversation));
            ((SphereCollider)trigger.GetComponent(typeof(SphereCollider))).isTrigger = true;
            ((TriggerTalk)trigger.GetComponent(typeof(TriggerTalk))).speaker = speaker;
            ((Conversation)trigger.GetComponent(typeof(Conversation))).ConversationFile = Text(GeezouTalk);
        });
        // Nothing is tapped: the trigger starts the talk as soon as the arena is entered.
        Assert.Contains("The plague is over.", EngineHost.PrintScreen());
        Tap(1, 0.5f);
        Assert.False(ConversationEngine.Playing);
        Assert.False(Game.Paused);

        // the area entered again: the trigger stays off
        Application.LoadLevel("arena");
        EngineHost.Run(3f);
        Assert.False(ConversationEngine.Playing);
    }

    [Fact]
    public void DiceGameFromAConversationPlaysThreeTurnsThenTheConversationSettlesTheBet()
    {
        StartInArena(100, delegate { Geezou(GeezouDice); });
        EngineHost.Tap(ActionX, ActionY);
        EngineHost.Run(3f);
        // "Yes." runs CNA_DiceGameStart with the opponent, the potion prize and a bet of 10; the
        // conversation closes while the dice window takes over.
        Tap(1, 0.5f);
        Assert.False(ConversationEngine.Playing);
        string screen = EngineHost.PrintScreen();
        Assert.Contains("10c\nBet\n[1: Healing Potion]\n[2: Double]\n[3: Roll]", screen);

        Tap("Double", 0.5f);
        Tap("Roll", 0.5f);
        Tap("Roll", 0.5f);
        screen = EngineHost.PrintScreen();
        // Double has raised the bet from 10 to 20.
        Assert.Contains("20c", screen);
        DiceWindow dice = (DiceWindow)Player.Character.GetComponent(typeof(DiceWindow));
        int result = dice.GetLastGameResult();
        Assert.Contains(result > 0 ? "Win" : result < 0 ? "Lose" : "Draw", screen);

        Tap("Done", 0.5f);
        Assert.Contains(result > 0 ? "You won." : result < 0 ? "You lost." : "A draw.", EngineHost.PrintScreen());
        // The result is weighed by the 20 bet: a win gives 120, a loss 80 and a draw leaves 100;
        // the potion comes only with a win.
        Assert.Equal(100 + 20 * result, Player.Character.Coins);
        Assert.Equal(result > 0, Player.Inventory.ContainsItem("it_po_healing"));
        // CNA_DiceGameFinish left the game not over, ready for the next one.
        Assert.False(dice.IsGameOver());
        Tap(1, 0.5f);
        Assert.False(ConversationEngine.Playing);
    }

    [Fact]
    public void DiceGameOffersDoubleOnlyWhenThePurseHoldsMoreThanTwiceTheBet()
    {
        // 20 coins is exactly twice the bet of 10, not more, so Double is not offered and Roll
        // moves up to reply 2.
        StartInArena(20, delegate { Geezou(GeezouDice); });
        Script.StartConversation("Geezou");
        EngineHost.Run(0.5f);
        Tap(1, 0.5f);
        string screen = EngineHost.PrintScreen();
        Assert.DoesNotContain("Double", screen);
        Assert.Contains("[2: Roll]", screen);
        Tap("Roll", 0.5f);
        Tap("Roll", 0.5f);
        Tap("Roll", 0.5f);
        Tap("Done", 0.5f);
        // Reply 1 is the "Bye." under whichever result line showed.
        Tap(1, 0.5f);
        Assert.False(ConversationEngine.Playing);
    }

    // A tutorial trigger at the party's waypoint
    static void TutorialTrigger(string name, int screen)
    {
        // With no position or radius set, the trigger sits at the waypoint and fires when the
        // party enters.
        GameObject go = Scenes.Object(name, null, typeof(SphereCollider), typeof(TriggerTutorial));
        ((SphereCollider)go.GetComponent(typeof(SphereCollider))).isTrigger = true;
        ((TriggerTutorial)go.GetComponent(typeof(TriggerTutorial))).screenNumber = screen;
    }

    [Fact]
    public void TutorialTriggerShowsItsScreensFromTheTalkTableWhileTheTutorialIsOn()
    {
        // The setting must be on before the trigger fires; screen 2 has two pages, Continue then
        // Close.
        Settings.Tutorial = true;
        StartInArena(0, delegate { TutorialTrigger("Tutorial - Hud", 2); });
        Assert.Contains("Your portrait shows your health and mana.", EngineHost.PrintScreen());
        Tap("Continue", 0.5f);
        Assert.Contains("The action bar holds your spells", EngineHost.PrintScreen());
        Tap("Close", 0.5f);
        Assert.DoesNotContain("The action bar", EngineHost.PrintScreen());
        Assert.False(Game.Paused);

        // off: another trigger shows nothing
        Settings.Tutorial = false;
        // Added after arrival with the tutorial off, so in a second of play it shows nothing.
        TutorialTrigger("Tutorial - Companion", 8);
        EngineHost.Run(1f);
        Assert.DoesNotContain("companion", EngineHost.PrintScreen());
    }

    [Fact]
    public void TutorialsFirstScreenAnsweredNoTurnsTheTutorialOff()
    {
        Settings.Tutorial = true;
        StartInArena(0, delegate { TutorialTrigger("Tutorial - Start", 0); });
        Assert.Contains("Would you like to see the tutorial?", EngineHost.PrintScreen());
        // Answering No on screen 0 turns the setting off and closes the screen.
        Tap("No", 0.5f);
        Assert.False(Settings.Tutorial);
        Assert.DoesNotContain("tutorial", EngineHost.PrintScreen());
    }

    [Fact]
    public void ConversationAlertAndTutorialShowTheirTalkTableTexts()
    {
        StartInArena(0, delegate { Geezou(GeezouAlert); });
        Script.StartConversation("Geezou");
        EngineHost.Run(0.5f);
        // CNA_Alert shows at once; the tutorial from the same line appears only after another
        // second.
        string screen = EngineHost.PrintScreen();
        Assert.Contains("Charisma", screen);
        Assert.Contains("Charisma opens replies in conversation", screen);
        Assert.DoesNotContain("When you are near someone", screen);
        EngineHost.Run(1f);
        Assert.Contains("When you are near someone", EngineHost.PrintScreen());
        // One Close for each window, the tutorial and the alert, before "Bye." ends the talk.
        Tap("Close", 0.5f);
        Tap("Close", 0.5f);
        Assert.DoesNotContain("Charisma", EngineHost.PrintScreen());
        Tap(1, 0.5f);
        Assert.False(ConversationEngine.Playing);
    }
}
