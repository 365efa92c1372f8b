/*
 * Runs cutscenes, a conversation and the journal through the test engine and checks what each
 * reports along the way. StepScene records each stage of a cutscene with the playing state at that
 * moment, so the two cutscene tests can compare the recorded list against the expected order while
 * EngineHost.Run advances time past the one-second wait inside Scene. The conversation test loads
 * an inline XML tree into a ConversationEngine and steps through replies, while a plot-table
 * counter changes which branches are offered. The journal test loads the journal file and adds
 * entries, reading the entry count and unread counts as it goes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// Cutscenes, conversations and the journal: the order a cutscene runs in, a reply's condition and action, and the
/// journal's unread entries.
/// </summary>
public class EventTests
{
    // A cutscene that writes down each step and whether a cutscene was playing then.
    class StepScene : Cutscene
    {
        /// <summary>
        /// Filled in order by the overrides; each entry holds the stage name and Cutscene.Playing
        /// at that moment, written as True or False by bool's string form.
        /// </summary>
        public List<string> steps = new List<string>();
        /// <summary>
        /// Returned by GetPlayPermit; the second test sets it to false to check that Play then runs
        /// none of the stages.
        /// </summary>
        public bool permit = true;

        protected override bool GetPlayPermit()
        {
            return permit;
        }

        protected override void PreScene()
        {
            steps.Add("pre " + Playing);
        }

        /// <summary>
        /// Records whether the HUD is visible at the first step, then waits one second of engine
        /// time before ending itself with Stop; the tests expect PostScene's entry after this one,
        /// with Playing already false.
        /// </summary>
        protected override IEnumerator Scene()
        {
            steps.Add("scene " + Playing + " hud " + Player.HUD.Visible);
            yield return new WaitForSeconds(1f);
            steps.Add("scene end " + Playing);
            Stop();
        }

        protected override void PostScene()
        {
            steps.Add("post " + Playing);
        }
    }

    /// <summary>
    /// Builds the cutscene object with its first camera switched off, so the tests can see Play
    /// turn the camera on and the end of the scene turn it off again.
    /// </summary>
    static StepScene MakeScene()
    {
        GameObject go = Scenes.Object("Cutscene - Steps", null, typeof(StepScene));
        StepScene scene = (StepScene)go.GetComponent(typeof(StepScene));
        scene.Camera1 = Scenes.Object("Camera1", null, typeof(Camera)).camera;
        scene.Camera1.enabled = false;
        return scene;
    }

    [Fact]
    public void CutsceneRunsPreSceneSceneThenPostSceneWhilePlaying()
    {
        StartIn("arena", null);
        StepScene scene = MakeScene();

        // Play raises Cutscene.Playing and enables Camera1 before any frame runs; half a second
        // in, PreScene and the start of Scene are recorded but the one-second wait has not yet
        // passed.
        scene.Play();
        Assert.True(Cutscene.Playing);
        Assert.True(scene.Camera1.enabled);
        EngineHost.Run(0.5f);
        Assert.Equal(new[] { "pre True", "scene True hud False" }, scene.steps);

        // A further second brings the total to 1.5 seconds, past the wait, so Scene finishes and
        // PostScene runs after Playing has dropped; the camera is off again and the HUD is shown.
        EngineHost.Run(1f);
        Assert.Equal(new[] { "pre True", "scene True hud False", "scene end True", "post False" }, scene.steps);
        Assert.False(Cutscene.Playing);
        Assert.False(scene.Camera1.enabled);
        Assert.True(Player.HUD.Visible);
    }

    [Fact]
    public void CutsceneWithoutPermitDoesNotPlay()
    {
        StartIn("arena", null);
        StepScene scene = MakeScene();
        scene.permit = false;

        // Two seconds would be enough for a permitted scene to run to its end, so an empty step
        // list shows that no stage ran at all.
        scene.Play();
        EngineHost.Run(2f);
        Assert.Empty(scene.steps);
        Assert.False(Cutscene.Playing);
    }

    /// <summary>
    /// The root's children are the openings, each opening's children are its replies, and a reply's
    /// children are what is said next. An If node gates its node on a call whose Param is split by
    /// a pipe, Not inverts that test, Do runs an action when the reply is chosen, Goto jumps back
    /// to the node with the matching Id, and the escaped &lt;Name&gt; is filled by a custom token.
    /// </summary>
    const string CounterConversation =
        "<N>" +
        "  <N><Text>Back again?</Text><If Call=\"CNC_CounterEquals\" Param=\"Visits|1\"/></N>" +
        "  <N>" +
        "    <Text Id=\"hello\">Greetings, &lt;Name&gt;.</Text>" +
        "    <N><Text>Do I know you?</Text><If Call=\"CNC_CounterEquals\" Param=\"Visits|1\"/></N>" +
        "    <N><Text Icon=\"1\" Font=\"Italics\">Count me in.</Text><If Call=\"CNC_CounterEquals\" Param=\"Visits|1\" Not=\"1\"/>" +
        "      <Do Call=\"CNA_CounterIncrement\" Param=\"Visits\"/>" +
        "      <N><Text Speaker=\"Nobody\">Counted.</Text><N><Text Goto=\"hello\">Again.</Text></N><N><Text>Farewell.</Text></N></N>" +
        "    </N>" +
        "  </N>" +
        "</N>";

    [Fact]
    public void ChosenReplyRunsItsActionAfterItsConditionHeld()
    {
        TestEngine.Reset();
        // Clears the plot flags so the Visits counter starts at zero and the first opening's
        // condition, Visits equals 1, fails.
        PlotTable.Clear();
        GameObject npc = Scenes.Object("Mathis", null, typeof(Readable), typeof(Conversation));
        Readable owner = (Readable)npc.GetComponent(typeof(Readable));

        ConversationEngine engine = new ConversationEngine();
        engine.Load(CounterConversation);
        engine.Owner = owner;
        // The token is set after Load, yet the greeting fetched below already carries the name.
        ConversationEngine.SetCustomToken("<Name>", "Zayd");
        Assert.True(ConversationEngine.Playing);

        // the first opening's condition fails: the second is said, with only the reply whose condition holds
        Assert.Equal("Greetings, Zayd.", engine.GetSpeakerText().text);
        // Reply numbering starts at 1. The reply gated with Not=1 is offered because Visits is
        // still 0, and its Icon and Font attributes come through as icon 1 and the Italics value.
        ConversationText reply = engine.GetReplyText(1);
        Assert.Equal("Count me in.", reply.text);
        Assert.Equal(1, reply.icon);
        Assert.Equal((int)ConversationTextType.Italics, reply.font);
        Assert.Null(engine.GetReplyText(2));

        // Choosing the reply runs its Do action, raising the Visits flag under _CC to 1, and moves
        // to the reply's child; that line's Speaker attribute still leaves the owner as speaker.
        Assert.True(engine.ChooseReply(1));
        Assert.Equal(1, PlotTable.GetPlotFlag("_CC", "Visits"));
        Assert.Equal("Counted.", engine.GetSpeakerText().text);
        Assert.Same(owner, engine.Speaker);

        // going back to the greeting: now the other reply is offered
        Assert.True(engine.ChooseReply(1));
        // With Visits now at 1, the Not-gated reply is hidden and the other reply is offered in
        // its place.
        Assert.Equal("Do I know you?", engine.GetReplyText(1).text);
        Assert.Null(engine.GetReplyText(2));

        // a reply that leads nowhere ends the conversation
        Assert.False(engine.ChooseReply(1));
        engine.Close();
        Assert.False(ConversationEngine.Playing);
    }

    [Fact]
    public void JournalEntryIsAddedOnceAndUnreadUntilRead()
    {
        TestEngine.Reset();
        // Loads the quest definitions, then clears any entries, so the counts below start from an
        // empty journal.
        JournalEngine.Load(Scenes.Text("journalFile").text);
        JournalEngine.Clear();

        // A second copy of an entry and an entry name missing from the file both add nothing,
        // which leaves a single journal entry.
        JournalEngine.AddJournalEntry("MQ102", "TheDirectRoute");
        JournalEngine.AddJournalEntry("MQ102", "TheDirectRoute");
        JournalEngine.AddJournalEntry("MQ102", "NoSuchEntry");
        Assert.Equal(1, JournalEngine.GetJournalSize());
        JournalEntry quest = JournalEngine.GetJournalEntry(0);
        Assert.Equal("The Direct Route.", quest.text);
        Assert.Equal(1, JournalEngine.GetUnreadCount(0));

        JournalEngine.ReadJournalEntry(quest);
        Assert.Equal(0, JournalEngine.GetUnreadCount(0));
        // Adding an entry the quest already shows does not mark the quest unread again.
        JournalEngine.AddJournalEntry("MQ102", "TheDirectRoute");
        Assert.Equal(0, JournalEngine.GetUnreadCount(0));

        // a new entry marks the quest unread again, latest text first
        JournalEngine.AddJournalEntry("MQ102", "DrunkenGuards");
        Assert.Equal(1, JournalEngine.GetUnreadCount(0));
        // A quest's texts are joined by a blank line, with the newest first.
        Assert.Equal("Drunken Guards.\n\nThe Direct Route.", quest.text);

        // an entry that completes its quest moves it to the completed ones, at the top
        JournalEngine.AddJournalEntry("MQ202", "ThePlagueEnded");
        // MQ202 is a second quest; its completed entry is placed at index 0, while MQ102 keeps its
        // own unread mark.
        Assert.Equal(2, JournalEngine.GetJournalSize());
        Assert.True(JournalEngine.GetJournalEntry(0).complete);
        Assert.Equal(1, JournalEngine.GetUnreadCount(1));
        Assert.Equal(1, JournalEngine.GetUnreadCount(0));
    }
}
