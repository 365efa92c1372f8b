using UnityEngine;

public class TrapWindow : Window
{
    // Public
    public Texture fireTrapIcon;                    // Texture for the fire trap icon
    public Texture spikeTrapIcon;                   // Texture for the spike trap icon
    public Texture greaseTrapIcon;                   // Texture for the grease trap icon
    public Texture acidTrapIcon;                    // Texture for the acid trap icon
    public Texture poisonTrapIcon;                    // Texture for the poison trap icon
    public Texture stunTrapIcon;
    public AudioClip createTrapSound;                // Sound when creating trap

    // Private
    private int trapButtonLeft;                     // Center distance from left side to left button
    private int trapButtonRight;                    // Center distance from left side to right button
    private int trapButtonWidth;                    // Button width
    private int kitQuantity;                        // Number of trap kits player has
    
    // Perform custom initializations for this window
    protected override void Init()
    {
        trapButtonLeft = WindowStyle.PixelsWide(0.1f);
        trapButtonWidth = (Screen.width - 2 * trapButtonLeft - 2 * WindowStyle.Padding) / 2;
        trapButtonRight = trapButtonLeft + trapButtonWidth + 2 * WindowStyle.Padding;
    }

    // Function to display the window
    public void Show()
    {
        // Count the trap kits
        kitQuantity = Player.Inventory.CountItems( "it_kt_trap");

        // Show the GUI
        PlaySound( Player.GUI.guiSoundOpenWindow);
        Open();
    }

    // GUI for the window
    protected override void OnGUI()
    {
        // Display base window graphics
        base.OnGUI();

        // Styles
        GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
        GUIStyle textCenterStyle = GUI.skin.GetStyle("Dflt_LabelCenter");

        // Display window title, background and bottom bevel
        PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
        PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight),WindowBackground);
        PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);
        PaintTitleCenter( WindowStyle.CenterText(0), "Set Trap");
        
        // Display each of the 6 trap buttons in 3 rows
        int top = WindowStyle.TitleHeight + WindowStyle.TextHeight;

        // Prevent traps from being set if a popup is showing
        if( IsPopupShowing()) DimScreen();

        DrawTrapButton( trapButtonLeft, top, 1, spikeTrapIcon, "Spike Trap", "pl_tp_spike");
        DrawTrapButton( trapButtonRight, top, 1, greaseTrapIcon, "Grease Trap", "pl_tp_grease");

        top += WindowStyle.IconButtonHeight + WindowStyle.Padding;

        DrawTrapButton( trapButtonLeft, top, 2, fireTrapIcon, "Fire Trap", "pl_tp_fire");
        DrawTrapButton( trapButtonRight, top, 2, acidTrapIcon, "Acid Trap", "pl_tp_acid");

        top += WindowStyle.IconButtonHeight + WindowStyle.Padding;

        DrawTrapButton( trapButtonLeft, top, 3, stunTrapIcon, "Stun Gas Trap", "pl_tp_stun");
        DrawTrapButton( trapButtonRight, top, 3, poisonTrapIcon, "Poison Gas Trap", "pl_tp_poison");

        top += WindowStyle.IconButtonHeight + WindowStyle.Padding;

        // Quantity label,
        GUI.Label( WindowStyle.CenterText(top), "Available Trap Kits: " + kitQuantity, textCenterStyle);

        // Close button
        if( GUI.Button( WindowStyle.LeftButtonGrid(5, 6, 0, Screen.height - WindowStyle.ButtonHeight), "Close", buttonStyle))
        {
            // Check for popup first, so don't close main window and leave popup in the screen
            if (!IsPopupShowing())
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                Close();
            }
        }

        // If popup message is showing, paint popup message on top of window
        if( IsPopupShowing())
        {
            PaintPopupMessage();
        }
    }

    // Draw each of the trap buttons
    private void DrawTrapButton( int left, int top, int trapRank, Texture icon, string trapName, string blueprintName)
    {
        GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_Button");
        int skill = Player.Character.GetSkillRank(SkillType.Trap);

        // Display buton with icon indicating required rank
        bool doClick = GUI.Button( new Rect( left, top, trapButtonWidth, WindowStyle.IconButtonHeight), string.Empty, buttonStyle);

        if( skill >= trapRank)
        {
            PaintButtonIcon( left, top, trapButtonWidth, icon, trapName, 0);
        }
        else
        {
            PaintButtonIconTinted( left, top, trapButtonWidth, icon, Player.GUI.guiOverlayRed, trapName, 0);
        }

        // If clicked, set the trap
        if (doClick && !IsPopupShowing())
        {
            SetTrap(blueprintName, trapRank);
        }
    }

    // Check whether the trap can be set
    private bool IsTrapAllowed( int requiredRank)
    {
        // Check for trap kits
        if (kitQuantity <= 0)
        {
            ShowPopupMessage("No trap kits in inventory.");
            return false;
        }

        // Check for trap skill level
        int skill = Player.Character.GetSkillRank(SkillType.Trap);
        if (skill < requiredRank)
        {
            ShowPopupMessage("Requires Traps Rank " + requiredRank);
            return false;
        }

        // If we get here, allow the trap to be set
        return true;
    }

    // Create trap callback
    private void SetTrap(string trapName, int requiredRank)
    {
        if (IsTrapAllowed( requiredRank))
        {
            // Play the sound
            PlaySound(createTrapSound);

            // Remove the item from inventory
            Player.Inventory.TakeInventoryItem("it_kt_trap");

            // Set the trap from its placeable resource, named after the blueprint
            string fullTrapName = "Placeables/" + trapName;
            StartCoroutine(Player.Character.ActionSetTrap(fullTrapName));

            Close();
        }
    }
}
