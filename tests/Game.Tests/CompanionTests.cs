using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// Companions and the pet: Ashe joins in the intro and takes orders from her portrait; the hideout (AR1301) fires the
/// party and sends the chosen companion and the dog along; the dog is named through the pet window; companions help
/// with locks, level with the player and are saved with the game (re-created from Resources "Companions/name").
/// </summary>
public class CompanionTests
{
    // The companion's portrait and its mode and talk buttons, the pet's portrait and talk button, in GUI coordinates
    const float PortraitX = 71.7f, PortraitY = 192f, SupportX = 215f, TalkX = 276.5f;
    const float PetX = 71.7f, PetY = 291.8f, PetTalkX = 153.6f;

    // Chooses the n-th reply of a conversation (replies are picture buttons with their text beside them)
    static void Reply(int n, string text)
    {
        Assert.Contains(text, EngineHost.PrintScreen());
        Tap(n, 0.5f);
    }

    static void TapAt(float x, float y)
    {
        EngineHost.Tap(x, y);
        EngineHost.Run(0.3f);
    }

    // A new game's player, in the start scene
    static void NewPlayer()
    {
        StartScene(null, null);
        Player.Model.gameObject.AddComponent(typeof(Animation));   // what the body model's art holds
        Player.Character.Create(GenderType.Male);
    }

    // The hideout as its scene holds it: the companions who wait there and the dog, a few steps from the party
    static void Hideout()
    {
        Scenes.Area("AR1301");
        // The waiting companions and the dog stand 3 apart along x, 6 in front.
        float x = 3f;
        foreach (string name in new[] { "Abbadas", "Ashe", "Davorn", "Zehira", "Dog" })
        {
            // Instantiate names a copy with "(Clone)" appended. The name is reset because
            // Script.GetPet and the party look them up by plain name.
            Object.Instantiate(Resources.Load("Companions/" + name), new Vector3(x, 0f, 6f), Quaternion.identity).name = name;
            x += 3f;
        }
    }

    // A companion hired as the debug window does, beside the player
    static Companion Hire(string name)
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load("Companions/" + name), Vector3.right, Quaternion.identity);
        // The clone is renamed for the same reason: the party and the save go by the plain name.
        go.name = name;
        Party.Companion = (Companion)go.GetComponent(typeof(Companion));
        return Party.Companion;
    }

    // Leaves the hideout the way its chooser does: Go opens the map, travelling to the Oblong takes the party along
    static void GoToTheOblong()
    {
        Player.Map.ShowMapPoint("AR1100", true, false);
        Tap("Go", 0.5f);
        Tap("The Oblong", 0.5f);
        EngineHost.Run(5f);
        Assert.Equal("AR1100", Application.loadedLevelName);
    }

    [Fact]
    public void AsheJoinsInTheIntroFollowsTakesOrdersFromHerPortraitAndLeavesWhenTold()
    {
        NewPlayer();
        Game.Play("AR1000", "WP_1000_FROM_START");
        // The intro runs 28 seconds before Ashe's line comes up.
        EngineHost.Run(28f);
        Assert.Contains("Stay close. Shar is no place to wander alone.", EngineHost.PrintScreen());
        Reply(1, "Lead on, Ashe.");
        EngineHost.Run(3f);
        Companion ashe = Party.Companion;
        Assert.Equal("Ashe", ashe.name);
        // The player keeps the companion by name. Dismissing her sets it to an empty string, not
        // null.
        Assert.Equal("Ashe", Player.Character.Companion);

        // she keeps up with the player
        Player.Character.transform.position = new Vector3(8f, 0f, 0f);
        // From 8 units away she must close to within 3 in 4 seconds.
        EngineHost.Run(4f);
        Assert.True(Vector3.Distance(ashe.transform.position, Player.Character.transform.position) < 3f);

        // her portrait offers attack, support and talk
        TapAt(PortraitX, PortraitY);
        // Attack is her mode at first.
        Assert.Contains("<mode1SelectedIcon>", EngineHost.PrintScreen());
        TapAt(SupportX, PortraitY);
        Assert.Equal(CompanionModeType.Support, ashe.CompanionMode);
        TapAt(PortraitX, PortraitY);
        Assert.Contains("<mode2SelectedIcon>", EngineHost.PrintScreen());
        TapAt(TalkX, PortraitY);
        Assert.Contains("Ready when you are.", EngineHost.PrintScreen());
        Reply(1, "Go back to the hideout.");
        Assert.Null(Party.Companion);
        // The name is cleared to an empty string, not null.
        Assert.Equal("", Player.Character.Companion);
        // A destroyed companion compares equal to null only through Unity's == override.
        Assert.True(ashe == null);
    }

    [Fact]
    public void TheHideoutDogFollowsWhenToldIsNamedAndComesAlongWhenThePartyLeaves()
    {
        NewPlayer();
        EngineHost.RegisterScene("AR1301", Hideout);
        Enter("AR1301");
        Pet dog = Script.GetPet("Dog");
        // The dog waits in the hideout until told to follow.
        Assert.True(Pet.Stay);

        // talking to the dog (as its Talk action does)
        Player.Character.StartConversation(dog.gameObject, null, false);
        EngineHost.Run(0.5f);
        Assert.Contains("Dog wags its tail.", EngineHost.PrintScreen());
        Reply(1, "Follow me.");
        Assert.False(Pet.Stay);
        Player.Character.StartConversation(dog.gameObject, null, false);
        EngineHost.Run(0.5f);
        Reply(3, "Let's find you a name.");
        Assert.Contains("Name Your Pet", EngineHost.PrintScreen());
        // The name field is tapped by the dog's current name.
        Tap("Dog", 0.5f);
        Assert.True(EngineHost.Type("Rex"));
        EngineHost.Run(0.1f);
        Tap("Done", 0.5f);
        Assert.Equal("Rex", dog.DisplayName);
        // The chosen name is also kept as a global.
        Assert.Equal("Rex", Game.GetGlobal("_PET_NAME_DOG"));

        // the party leaves with Abbadas, whom the chooser offers first, and the dog
        Player.GUI.ShowCompanionWindow(0, 0);
        // No companion is picked, so the chooser's first offer, Abbadas, goes along.
        EngineHost.Run(0.5f);
        Assert.Contains("Choose a Companion", EngineHost.PrintScreen());
        GoToTheOblong();
        Assert.Equal("Abbadas", Party.Companion.name);
        Assert.Same(dog, Party.Pet);

        // in the field the dog answers from its portrait
        TapAt(PetX, PetY);
        TapAt(PetTalkX, PetY);
        Assert.Contains("Rex wags its tail.", EngineHost.PrintScreen());
        Reply(2, "Stay here.");
        Assert.True(Pet.Stay);
    }

    [Fact]
    public void TheHideoutFiresTheCompanionAndSendsTheExaminedOneAlongAtThePlayersLevel()
    {
        NewPlayer();
        EngineHost.RegisterScene("AR1301", Hideout);
        Enter("arena");
        Companion ashe = Hire("Ashe");
        // The hired companion follows the player to level 2, where she has 35 health.
        Player.Character.ApplyExperiencePoints(Rules.GetExperienceForLevel(2));
        Assert.Equal(2, ashe.GetLevel());
        Assert.Equal(35, ashe.GetMaxHealthPoints());

        // Entering the hideout dismisses the companion. The one Ashe left is the hideout's own.
        Level.Load("AR1301", "WP_1301_FROM_MAP", false);
        EngineHost.Run(5f);
        Assert.Null(Party.Companion);
        Assert.True(ashe == null);
        Assert.Single(Object.FindObjectsOfType(typeof(Ashe)));

        Player.GUI.ShowCompanionWindow(0, 0);
        EngineHost.Run(0.5f);
        // The button label is matched with its leading spaces, as the chooser prints it.
        Tap("   Davorn", 0.5f);
        Tap("Examine", 0.5f);
        string stats = EngineHost.PrintScreen();
        Assert.Contains("Davorn", stats);
        Assert.Contains("2/10", stats);
        Assert.Contains("Open Locks:", stats);
        Tap("Close", 0.5f);
        GoToTheOblong();
        Assert.Equal("Davorn", Party.Companion.name);
        Assert.Equal(2, Party.Companion.GetLevel());
    }

    [Fact]
    public void ACompanionOpensALockUpToHerRankForAPlayerWithoutTheSkill()
    {
        NewPlayer();
        Lock[] locks = new Lock[2];
        EngineHost.RegisterScene("arena", delegate
        {
            Scenes.Area("arena");
            for (int i = 0; i < 2; i++)
            {
                GameObject door = Scenes.Object("Door" + (i + 1), null, typeof(Lock), typeof(Door));
                locks[i] = (Lock)door.GetComponent(typeof(Lock));
                locks[i].isLocked = true;
                // The doors are tier 1 and tier 2. Ashe opens the first and not the second.
                locks[i].DifficultyRating = i + 1;
                Scenes.Fill(door);
            }
        });
        Enter("arena");
        Hire("Ashe");

        ((Door)locks[0].GetComponent(typeof(Door))).Open();
        EngineHost.Run(0.2f);
        Assert.Contains("Ashe Assisted Unlock: Tier 1 Skill", EngineHost.PrintScreen());
        EngineHost.Run(1f);
        Assert.True(((Door)locks[0].GetComponent(typeof(Door))).Opened);
        ((Door)locks[1].GetComponent(typeof(Door))).Open();
        EngineHost.Run(1f);
        Assert.True(((Door)locks[1].GetComponent(typeof(Door))).Locked);
        Assert.Contains("Locked: Tier 2 Open Locks Skill Required", EngineHost.PrintScreen());
    }

    [Fact]
    public void TheCompanionAndThePetAreSavedAndComeBackFromTheirBlueprints()
    {
        NewPlayer();
        Enter("arena");
        Companion ashe = Hire("Ashe");
        ashe.CompanionMode = CompanionModeType.Support;
        ashe.Influence = 3;
        GameObject dogObject = (GameObject)Object.Instantiate(Resources.Load("Companions/Dog"), Vector3.left, Quaternion.identity);
        dogObject.name = "Dog";
        Pet dog = (Pet)dogObject.GetComponent(typeof(Pet));
        dog.SetName("Rex");
        dog.Influence = 5;
        Party.Pet = dog;
        // The game is saved to slot 1 and loaded from it. The companion and the pet must be new
        // objects carrying the saved values.
        Game.Save(1);

        Assert.True(Game.Load(1));
        EngineHost.Run(5f);
        // NotSame shows that the companion was re-created, not kept from before the load.
        Assert.NotSame(ashe, Party.Companion);
        Assert.Equal("Ashe", Party.Companion.name);
        Assert.Equal(CompanionModeType.Support, Party.Companion.CompanionMode);
        Assert.Equal(3, Party.Companion.Influence);
        Assert.NotSame(dog, Party.Pet);
        Assert.Equal("Rex", Party.Pet.DisplayName);
        // the dog's loyalty adds to its life at each level: 20 at level 1, 5 more for every 5 points
        Assert.Equal(25, Party.Pet.GetMaxHealthPoints());
    }
}
