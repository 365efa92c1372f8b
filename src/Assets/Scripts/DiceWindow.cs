/*
 * Runs a three-round dice game between the player and a conversation partner, for coins and an
 * optional item. Show loads the bet item, resets turn, totals and gameOver, and records the
 * camera's viewport width. The panel is then drawn to the right of that camera's share of the
 * screen. Each Roll or Double click calls RollDice, which rolls two dice per side and keeps each
 * side's best pair sum. Once three rounds are done, OnGUI sets gameOver, shows the result, and its
 * Done button closes the window and restarts the conversation. GetLastGameResult and Finish read
 * that state afterwards.
 */
using UnityEngine;

public class DiceWindow : Window {
    /// <summary>
    /// Index 0 is the blank face drawn in every slot not yet rolled; indices 1 to 6 match the
    /// rolled values.
    /// </summary>
    public Texture2D[]    diceFaces = new Texture2D[7];
    public Texture2D      diceItemIcon;
    public AudioClip      rollDiceSound;
    public AudioClip      winGameSound;

    private Character     speaker;
    private InventoryItem betItem = null;
    private int           betValue = 0;
    /// <summary>
    /// Fraction of the screen width used by the camera's viewport, turned into the panel's left
    /// edge in pixels.
    /// </summary>
    private float         cameraViewportWidth;
    /// <summary>
    /// Number of rounds rolled so far, from 0 to 3; it gates which dice are drawn and which buttons
    /// are offered.
    /// </summary>
    private int           turn = 0;
    /// <summary>
    /// Round r stores its pair at indices 2(r-1) and 2(r-1)+1, so round 2 fills indices 2 and 3.
    /// </summary>
    private int[]         playerRolls = new int[6];
    private int[]         opponentRolls = new int[6];
    /// <summary>
    /// Highest pair sum so far, not a running sum of all rounds.
    /// </summary>
    private int           playerTotal = 0;
    private int           opponentTotal = 0;
    private bool          gameOver = false;

    /// <summary>
    /// Returns 1 for a player win and -1 for a loss. A draw, or a game still in progress, returns
    /// 0.
    /// </summary>
    public int GetLastGameResult () {
        if (gameOver) {
            if (playerTotal > opponentTotal)
                return 1;
            else if (playerTotal < opponentTotal)
                return -1;
        }
        return 0;
    }

    public bool IsGameOver () {
        return gameOver;
    }

    /// <summary>
    /// On a win the player gains betValue coins and the bet item; on a loss betValue is taken away;
    /// a draw changes nothing. gameOver is cleared first, so a second call pays nothing.
    /// </summary>
    public void Finish () {
        if (gameOver) {
            gameOver = false;
            if (playerTotal > opponentTotal) {
                Player.Character.ApplyCoins (betValue);
                if (betItem != null) {
                    Script.PlayerGiveItem (betItem.name);
                }
            }
            if (playerTotal < opponentTotal) {
                Player.Character.ApplyCoins (-betValue);
            }
        }
    }

    /// <summary>
    /// If no prefab exists under Items/ with that tag, betItem is null and only coins are at stake.
    /// Old rolls stay in the arrays, but turn 0 keeps them from being drawn.
    /// </summary>
    public void Show (Character gambler, Camera cam, string betItemTag, int betValue) {
        speaker = gambler;
        GameObject obj = Resources.Load ("Items/" + betItemTag) as GameObject;
        if (obj != null) {
            betItem = obj.GetComponent (typeof(InventoryItem)) as InventoryItem;
        } else {
            betItem = null;
        }
        this.betValue = betValue;
        this.turn = 0;
        this.playerTotal = 0;
        this.opponentTotal = 0;
        this.gameOver = false;
        cameraViewportWidth = cam.rect.width;

        PlaySound (Player.GUI.guiSoundOpenWindow);
        Open ();
    }

    /// <summary>
    /// Switches from the first player camera to the second while the dice window is open.
    /// </summary>
    protected override void SetupCameras () {
        Player.Camera1.Use (false);
        Player.Camera2.Use (true);
    }

    protected override void OnGUI () {
        base.OnGUI ();
        GUIStyle labelStyle = GUI.skin.GetStyle ("Dflt_Label");
        GUIStyle titleStyle = GUI.skin.GetStyle ("Dflt_TitleCenter");
        GUIStyle buttonStyle = GUI.skin.GetStyle ("Dflt_ButtonCenter");

        int left = WindowStyle.PixelsWide (cameraViewportWidth);
        int top = WindowStyle.TitleHeight;

        // Title Bar
        PaintTopBevelBox (
            left,
            0,
            Screen.width - left,
            top);

        // Panel Background
        PaintBackground (
            new Rect (
                left,
                top,
                Screen.width - left,
                Screen.height - top),
            WindowBackground);

        // Crappy looking bevel
        PaintEdge (left, top, Screen.height - top);

        left += WindowStyle.Padding;
        int y = 0;

        PaintTitleCenter (WindowStyle.LeftTitle (left, 0), speaker.DisplayName);
        y = top + WindowStyle.Padding;

        float coinWidth = Money.GetMoneyDisplayWidth (GUI.skin.GetStyle ("Dflt_TinyText"));
        PaintMoneyIcon (Screen.width - (int)coinWidth, y, Player.Character.Coins);
        GUI.Label (WindowStyle.LeftText (left, y), Player.Character.DisplayName, labelStyle);

        // Dice table
        y += WindowStyle.TextHeight;
        // Seven slots per row: six dice and a total column. Blank faces are painted first, then
        // rolled faces for the rounds reached are drawn over them.
        for (int i = 0; i < 7; ++i) {
            GUI.DrawTexture (WindowStyle.LeftTabGrid (i, left, y), GetDiceImage (0));
        }

        if (turn >= 1) {
            GUI.DrawTexture (WindowStyle.LeftTabGrid (0, left, y), GetDiceImage (playerRolls [0]));
            GUI.DrawTexture (WindowStyle.LeftTabGrid (1, left, y), GetDiceImage (playerRolls [1]));
            GUI.Label (WindowStyle.LeftTabGrid (6, left, y), playerTotal.ToString (), titleStyle);
        }
        if (turn >= 2) {
            GUI.DrawTexture (WindowStyle.LeftTabGrid (2, left, y), GetDiceImage (playerRolls [2]));
            GUI.DrawTexture (WindowStyle.LeftTabGrid (3, left, y), GetDiceImage (playerRolls [3]));
        }
        if (turn >= 3) {
            GUI.DrawTexture (WindowStyle.LeftTabGrid (4, left, y), GetDiceImage (playerRolls [4]));
            GUI.DrawTexture (WindowStyle.LeftTabGrid (5, left, y), GetDiceImage (playerRolls [5]));
        }

        y += WindowStyle.ButtonHeight;
        GUI.Label (WindowStyle.LeftText (left, y), speaker.DisplayName, labelStyle);

        // Dice table
        y += WindowStyle.TextHeight;
        for (int i = 0; i < 7; ++i) {
            GUI.DrawTexture (WindowStyle.LeftTabGrid (i, left, y), GetDiceImage (0));
        }

        if (turn >= 1) {
            GUI.DrawTexture (WindowStyle.LeftTabGrid (0, left, y), GetDiceImage (opponentRolls [0]));
            GUI.DrawTexture (WindowStyle.LeftTabGrid (1, left, y), GetDiceImage (opponentRolls [1]));
            GUI.Label (WindowStyle.LeftTabGrid (6, left, y), opponentTotal.ToString (), titleStyle);
        }
        if (turn >= 2) {
            GUI.DrawTexture (WindowStyle.LeftTabGrid (2, left, y), GetDiceImage (opponentRolls [2]));
            GUI.DrawTexture (WindowStyle.LeftTabGrid (3, left, y), GetDiceImage (opponentRolls [3]));
        }
        if (turn >= 3) {
            GUI.DrawTexture (WindowStyle.LeftTabGrid (4, left, y), GetDiceImage (opponentRolls [4]));
            GUI.DrawTexture (WindowStyle.LeftTabGrid (5, left, y), GetDiceImage (opponentRolls [5]));
        }

        // Bet
        y += WindowStyle.ButtonHeight;

        PaintMoneyIcon (Screen.width - (int)coinWidth, y, betValue);

        if (betItem != null) {
            GUI.Label (WindowStyle.LeftText (left, y), "Bet", labelStyle);
            y += WindowStyle.TextHeight;
            GUIContent cont = new GUIContent (betItem.DisplayName, betItem.icon);
            GUI.Button (WindowStyle.LeftButton (left, y), cont, labelStyle);
            y += WindowStyle.ButtonHeight;
        }

        // Centres the result text between the current y and the button row. For example, y 200,
        // button row at 400 and text height 30 give 200 + 100 - 15 = 285.
        y = y + ((WindowStyle.PixelsFromBottom (WindowStyle.ButtonHeight) - y) / 2) - (WindowStyle.TextHeight / 2);

        // Win/Lose/Draw
        if (turn >= 3) {
            // OnGUI runs repeatedly, so the speaker's reaction and the win sound are kept to the
            // first pass by setting gameOver right after. The speaker reacts to the player's
            // result in reverse: dejected when the player wins, happy when the player loses.
            if (!gameOver) {
                if (playerTotal > opponentTotal) {
                    speaker.Animations.PlayConversationAnimation (ConversationAnimationType.Dejected, true);
                }
                if (playerTotal < opponentTotal) {
                    speaker.Animations.PlayConversationAnimation (ConversationAnimationType.Happy);
                }
                if (playerTotal == opponentTotal) {
                    speaker.Animations.PlayConversationAnimation (ConversationAnimationType.ArmsCrossed, true);
                }
                if (playerTotal > opponentTotal)
                    PlaySound (winGameSound);
            }
            gameOver = true;

            Blink (true);

            if (playerTotal > opponentTotal) {
                GUI.Label (WindowStyle.LeftText (left, y), "Win", titleStyle);
            }
            if (playerTotal == opponentTotal) {
                GUI.Label (WindowStyle.LeftText (left, y), "Draw", titleStyle);
            }
            if (playerTotal < opponentTotal) {
                GUI.Label (WindowStyle.LeftText (left, y), "Lose", titleStyle);
            }

            Blink (false);
        }

        int bottom = WindowStyle.PixelsFromBottom (WindowStyle.ButtonHeight);
        int right = Screen.width - WindowStyle.Padding;

        if (turn < 3) {
            // Double is offered only while the coins exceed twice the current bet, and it doubles
            // the bet before rolling. For example, bet 50 with 120 coins: Double raises the bet to
            // 100, and the next round needs more than 200 coins to offer it again.
            if (Player.Character.Coins > betValue * 2) {
                if (GUI.Button (WindowStyle.ButtonGrid (0, 2, left, right, bottom), "Double", buttonStyle)) {
                    betValue *= 2;
                    RollDice ();
                }

                if (GUI.Button (WindowStyle.ButtonGrid (1, 2, left, right, bottom), "Roll", buttonStyle)) {
                    RollDice ();
                }
            } else {
                if (GUI.Button (WindowStyle.ButtonGrid (0, 1, left, right, bottom), "Roll", buttonStyle)) {
                    RollDice ();
                }
            }
        } else {
            if (GUI.Button (WindowStyle.ButtonGrid (0, 1, left, right, bottom), "Done", buttonStyle)) {
                Player.HUD.PlaySound (Player.GUI.guiSoundClickButton);

                // Closes before restarting the conversation with the speaker, looked up by its
                // object name.
                Close ();
                Script.StartConversation (speaker.name);
            }
        }
    }

    private void RollDice () {
        PlaySound (rollDiceSound);

        // Turn is raised first, so the pair index t is 0, 2 and 4 for rounds 1 to 3; any call past
        // round 3 only plays the sound.
        if (++turn <= 3) {
            int roll1 = 0;
            int roll2 = 0;
            int t = 2 * (turn - 1);

            roll1 = GetDiceRoll (Player.Character);
            playerRolls [t] = roll1;
            roll2 = GetDiceRoll (Player.Character);
            playerRolls [t + 1] =  roll2;
            // Keeps the best pair; rounds summing 7, 5 and 9 leave a total of 9.
            playerTotal = Mathf.Max (playerTotal, roll1 + roll2);

            roll1 = GetDiceRoll (speaker);
            opponentRolls [t] = roll1;
            roll2 = GetDiceRoll (speaker);
            opponentRolls [t + 1] = roll2;
            opponentTotal = Mathf.Max (opponentTotal, roll1 + roll2);
        }
    }

    private Texture2D GetDiceImage (int n) {
        // Returns null for values outside 0 to 6.
        if (n >= 0 && n <= 6)
            return diceFaces [n];
        return null;
    }

    /// <summary>
    /// Range(1, 7) gives 1 to 6. Each rank in Lucky adds a 10% chance of +1, since Range(0, 100)
    /// gives 0 to 99, and rank 10 or more always adds it. The clamp keeps a bumped 6 at 6. A null
    /// character gets a plain roll.
    /// </summary>
    private int GetDiceRoll (Character player) {
        int result = UnityEngine.Random.Range (1, 7);
        if (player != null) {
            int skillRank = player.GetSkillRank (SkillType.Lucky);
            if (skillRank > 0) {
                // roll 1d100, each rank increases chance by 10%
                if (UnityEngine.Random.Range (0, 100) < 10 * skillRank) {
                    ++result;
                }
            }
        }
        result = Mathf.Clamp (result, 1, 6);
        return result;
    }
}
