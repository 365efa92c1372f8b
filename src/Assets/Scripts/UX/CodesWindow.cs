/*
 * Runs a two-screen debug-code dialog. On the entry screen a touch-screen keyboard edits
 * `codeString`, which is capped at 32 characters and upper-cased on every repaint. Pressing Enter
 * passes the code to `DebugCode`, which splits it into words and dispatches on the second word to
 * item, ability, points, map, heal or win handlers. The returned text goes into `resultMessage`,
 * and `screenNum` flips to 1 so the results screen shows it. `Show` resets the shared fields so
 * each opening starts on a blank entry screen.
 */
using UnityEngine;
using System;

/// <summary>
/// GUI for allowing player to enter debug codes
/// </summary>
public class CodesWindow : Window
{
    /// <summary>
    /// Kept across repaints so the open keyboard's text can be read back on each GUI pass.
    /// </summary>
    private TouchScreenKeyboard keyboard = null;
    /// <summary>
    /// 1 while keyboard edits are being copied into `codeString`, 0 once the keyboard reports done
    /// or before it is opened.
    /// </summary>
    private int keyboardState = 0;

    private string codeString = null;
    /// <summary>
    /// 0 paints the code entry screen and 1 paints the results screen; no other value paints
    /// content.
    /// </summary>
    private int screenNum = 0;

    /// <summary>
    /// Only the item command sets this, and the results screen draws its icon when it is non-null.
    /// </summary>
    private InventoryItem deliveredItem = null;
    private string resultMessage;

    public CodesWindow()
        : base()
    {
    }

    /// <summary>
    /// Methods
    /// </summary>
    public new void Show()
    {
        // Clearing these before `Open` keeps a previous code, keyboard session or delivered item
        // from showing on the next opening.
        codeString = null;
        keyboardState = 0;
        deliveredItem = null;
        screenNum = 0;

        Open();
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        if (screenNum == 0)
        {
            PaintCodesScreen();
            PaintNavigationBar(WindowType.Options);
        }
        if (screenNum == 1)
        {
            PaintResultsScreen();
            PaintNavigationBar(WindowType.Options);
        }
    }

    // results screen
    private void PaintResultsScreen()
    {
        GUIStyle labelStyle = GUI.skin.GetStyle("Dflt_LabelCenter");
        GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

        PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
        PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), WindowBackground);
        PaintTitleCenter(WindowStyle.CenterText(0), "Debug Codes");

        if (deliveredItem != null)
        {
            // Drawn as a button with a label style, so it shows the icon without acting on the
            // return value.
            GUI.Button(WindowStyle.CenterButtonGrid(0, 0.35f, 0.95f), deliveredItem.icon, labelStyle);
        }
        GUI.Label(WindowStyle.CenterButtonGrid(1, 0.35f, 0.95f), resultMessage, labelStyle);

        // done button
        if (GUI.Button(WindowStyle.CenterButtonGrid(2, 0.35f, 0.25f), "Done", buttonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickButton);

            // The window closes before the options window is shown, so control passes back to the
            // options screen.
            Close();
            Player.GUI.ShowOptionsWindow();
        }

    }

    // codes screen
    private void PaintCodesScreen()
    {
        GUIStyle labelStyle = GUI.skin.GetStyle("Dflt_LabelCenter");
        GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
        // Uses the same skin style as the buttons, so the code field looks like a centered button.
        GUIStyle codeStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");


        PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
        PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), WindowBackground);
        PaintTitleCenter(WindowStyle.CenterText(0), "Debug Codes");

        GUI.Label(WindowStyle.CenterButtonGrid(0, 0.3f, 0.75f), "Enter Your Debug Code:", labelStyle);

        // The field is a button showing the current code, and tapping it opens the keyboard
        // pre-filled with that text.
        if (GUI.Button(WindowStyle.CenterButtonGrid(1, 0.3f, 0.75f), codeString, codeStyle))
        {
            PlaySound(Player.GUI.guiSoundClickButton);
            keyboardState = 1;
            keyboard = TouchScreenKeyboard.Open(codeString, TouchScreenKeyboardType.Default, false, false, false);
        }

        if (keyboard != null)
        {
            // While the state is 1, each repaint trims the keyboard text to 32 characters and
            // upper-cases it. For example, 40 typed characters keep only the first 32.
            if (keyboardState == 1)
            {
                // limit code to 32 characters
                if (keyboard.text.Length > 32)
                {
                    keyboard.text = keyboard.text.Substring(0, 32);
                }
                keyboard.text = keyboard.text.ToUpper();
                codeString = keyboard.text;
            }

            // After done, `codeString` keeps the last mirrored text and further keyboard changes
            // are ignored.
            if (keyboard.done)
            {
                keyboardState = 0;
            }
        }

        // enter button
        if (GUI.Button(WindowStyle.CenterButton(0.75f, 0.25f), "Enter", buttonStyle))
        {
            PlaySound(Player.GUI.guiSoundClickButton);

            // `DebugCode` runs once per press, and its text is stored before switching to the
            // results screen.
            resultMessage = DebugCode(codeString);
            screenNum = 1;
        }
    }

    //*************************************
    // debug codes implementation
    //*************************************
    private string DebugCode(string codeString)
    {
        // A null code becomes empty, which splits into a single empty word and fails. Splitting on
        // single spaces means "X ITEM SWORD" gives ["x","item","sword"]. The first word is never
        // examined, and doubled spaces add empty words that change the counts below.
        string[] codes = (codeString ?? string.Empty).ToLower().Split(' ');

        // Codes with fewer than two words fall straight through to the failure message.
        if (codes.Length >= 2)
        {
            if (codes[1] == "item" && codes.Length == 3)
            {
                // check for space
                if (Player.Inventory.GetInventorySize() >= Player.Inventory.GetMaximumInventorySize())
                {
                    return "Your inventory is full.";
                }

                // If the add fails or the lookup returns null, execution falls through to the
                // failure message.
                if (Player.Inventory.AddInventoryItem(codes[2]))
                {
                    deliveredItem = Player.Inventory.GetInventoryItem(codes[2]);
                    if (deliveredItem != null)
                    {
                        return "Received Item: " + deliveredItem.DisplayName;
                    }
                }
            }
            // Each command needs an exact word count. For example, "x ability str 18" has four
            // words.
            if (codes[1] == "ability" && codes.Length == 4)
            {
                return DebugSetAbility(codes[2], codes[3]);
            }
            if (codes[1] == "points" && codes.Length == 3)
            {
                return DebugGivePoints(codes[2]);
            }
            if (codes[1] == "map")
            {
                DebugMapWindow();
            }
            if (codes[1] == "heal")
            {
                return DebugHealParty();
            }
            if (codes[1] == "win")
            {
                // Closes this window first, then asks the GUI to show the debug window with a
                // false argument.
                Close();
                Player.GUI.ShowDebugWindow(false);
            }
        }

        // Reached for unknown commands, wrong word counts and item codes that could not be
        // delivered.
        return ("Debug command failed: " + codeString);
    }

    private string DebugSetAbility(string name, string score)
    {
        // A name that matches none of the checks below leaves the default, so it acts on Strength.
        AbilityType ability = AbilityType.Strength;

        if (name == "str" || name == "strength")
        {
            ability = AbilityType.Strength;
        }
        if (name == "end" || name == "endurance")
        {
            ability = AbilityType.Endurance;
        }
        if (name == "dex" || name == "dexterity")
        {
            ability = AbilityType.Dexterity;
        }
        if (name == "int" || name == "intelligence")
        {
            ability = AbilityType.Intelligence;
        }
        if (name == "per" || name == "perception")
        {
            ability = AbilityType.Perception;
        }
        if (name == "cha" || name == "charisma")
        {
            ability = AbilityType.Charisma;
        }

        int number;
        // A non-numeric score skips the set but still returns the ability's current value.
        if (Int32.TryParse(score, out number))
        {
            Player.Character.SetAbility(ability, number);
        }

        // The result combines the enum name with the value read back from the character, e.g.
        // "Dexterity: " followed by that value.
        return (Enum.GetName(typeof(AbilityType), ability) + ": " + Player.Character.GetAbility(ability));
    }

    private string DebugGivePoints(string score)
    {
        int number;
        if (Int32.TryParse(score, out number))
        {
            // The same number goes to both pools, so "x points 5" applies 5 skill points and 5
            // ability points.
            Player.Character.ApplySkillPoints(number);
            Player.Character.ApplyAbilityPoints(number);
        }
        return ("Skill Points: " + Player.Character.GetSkillPoints() + " Ability Points: " + Player.Character.GetAbilityPoints());
    }

    private void DebugMapWindow()
    {
        Close();
        Player.GUI.ShowMapWindow(0, true);
    }

    private string DebugHealParty()
    {
        // Fixed amounts of 1000 are applied to party health and the player character's mana.
        Party.ApplyHealth(1000);
        Player.Character.ApplyMana(1000);

        return "Healed Party";
    }
}
