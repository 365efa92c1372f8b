/*
 * In-game store run by screenNum as a small state machine: 1 is the product list with description
 * and buy button, 2 is unlock code entry, 3 and 4 wait for a purchase or a restore result, and 5
 * and 6 show those results. Show opens it as a normal window. Paint instead runs OnGUI and Update
 * directly in Modal mode, which hides Close, and reports whether the code entry screen is showing.
 * Purchases and restores go through LicenseEngine; once a result message appears, DeliverProduct
 * puts the product into the Inventory of the "Chest - IAP" object and activates that chest if it
 * then holds anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LicenseWindow : Window
{
    // Content
    public Texture2D[] productIcons;

    public Texture2D checkmarkIcon;
    public Texture2D coinIcon;

    // Controls
    private int screenNum                               = 0;
    /// <summary>
    /// Index into LicenseEngine's products; Initialize sets it to 0 and a touch on a list row
    /// changes it.
    /// </summary>
    private int selectedProduct                         = -1;

    private TouchScreenKeyboard keyboard;               // Native keyboard control
    /// <summary>
    /// 1 while the native keyboard's text is copied into codeString each frame; set back to 0 once
    /// the keyboard reports done.
    /// </summary>
    private int keyboardState                           = 0;
    /// <summary>
    /// Shown on the code button and passed as the unlock code to BuyLicense when Next is pressed.
    /// </summary>
    private string codeString;                          // Text input string

    // List layout
    private int productListLeft;
    private int productListTop;
    private int productListWidth;
    private int productListHeight;

    // Description layout
    private int descriptionLeft;
    private int descriptionTop;
    private int descriptionWidth;
    private int descriptionHeight;

    private int buyButtonTop;
    private int buyButtonWidth;

    private int closeButtonTop;

    private int rowHeight;
    private int rowWidth;

    private int listHeight;
    /// <summary>
    /// Holds the previous frame's listHeight, so Update clamps the scroll position only when the
    /// height changes.
    /// </summary>
    private int lastListHeight;


    public LicenseWindow()
    {
    }

    //  
    // Init
    //

    protected override void Init()
    {
        // The screen splits at 47.5% of its width: the description on the left and the product
        // list on the right.
        productListLeft = WindowStyle.PixelsWide(0.475f) + WindowStyle.Padding;
        productListTop = WindowStyle.TitleHeight + WindowStyle.Padding;
        productListWidth = WindowStyle.PixelsToRight(productListLeft) - WindowStyle.ScrollKnobWidth;
        productListHeight = WindowStyle.PixelsFromBottom(productListTop) - WindowStyle.ButtonHeight - WindowStyle.Padding;

        descriptionLeft = WindowStyle.Padding;
        descriptionTop = WindowStyle.TitleHeight + WindowStyle.Padding;
        descriptionWidth = WindowStyle.PixelsWide(0.475f) - WindowStyle.Padding - descriptionLeft;
        descriptionHeight = WindowStyle.PixelsFromBottom(descriptionTop) - WindowStyle.ButtonHeight - WindowStyle.Padding;

        // The buy button and the Close and Restore buttons share the bottom strip.
        buyButtonTop = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
        buyButtonWidth = descriptionWidth;

        closeButtonTop = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);

        rowHeight = WindowStyle.IconButtonHeight;
        rowWidth = productListWidth;
    }

    public void Show()
    {
        // Not modal, so the footer's Close button is drawn. Initialize must run before Open so the
        // window opens on the list screen.
        Modal = false;

        Initialize();
        Open();
    }

    /// <summary>
    /// Draws one frame directly, OnGUI then Update, with Modal set so Close stays hidden. It
    /// returns false while screen 2 is showing and true otherwise.
    /// </summary>
    public bool Paint()
    {
        Modal = true;

        OnGUI();
        Update();

        return (screenNum != 2);            // 2 is the code entry screen
    }

    /// <summary>
    /// Returns to the list screen with the first product selected and an empty code, then resets
    /// the scroll position and touch state.
    /// </summary>
    public void Initialize()
    {
        codeString = null;
        keyboardState = 0;
        selectedProduct = 0;

        screenNum = 1;

        SetupScrolling();
        ResetTouchLocation();
    }

    protected void Update()
    {
        if (screenNum == 1)
        {
            // The product count is read again each frame on screen 1, so a change in
            // GetProductCount moves the scroll limits.
            listHeight = CalculateListHeight(rowHeight, productListHeight, LicenseEngine.GetProductCount());
            SetScrollLimits(listHeight, rowHeight, productListHeight);
            // Clamping only on a change keeps the user's position while the list height stays the
            // same.
            if (listHeight != lastListHeight)
            {
                scrollPosition.y = Mathf.Clamp(scrollPosition.y, scrollMinimum, scrollMaximum);
            }
            lastListHeight = listHeight;

            // Flicks are processed only on the list screen; the other pages do not scroll.
            ProcessFlickEvents(productListLeft, productListTop, rowWidth, productListHeight,
                scrollMaximum, scrollMinimum, rowHeight);
        }
    }

    //  
    // OnGUI
    //

    protected override void OnGUI()
    {
        base.OnGUI();

        // Get skins
        GUIStyle darkLabelStyle = GUI.skin.GetStyle("Dflt_label");
        GUIStyle mainLabelStyle = GUI.skin.GetStyle("Menu_label");
        GUIStyle blackButtonStyle = GUI.skin.GetStyle("Dflt_ButtonHilite");
        GUIStyle transButtonStyle = GUI.skin.GetStyle("Dflt_Button");
        GUIStyle clearButtonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
        GUIStyle clearButtonStyle2 = GUI.skin.GetStyle("Dflt_ButtonCenter");
        GUIStyle boxStyle = GUI.skin.GetStyle("Menu_box");
        GUIStyle centerLabelStyle = GUI.skin.GetStyle("Dflt_LabelCenter");

        //
        // Header
        //

        PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
        PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), WindowBackground);

        PaintTitleCenter(WindowStyle.CenterText(0), "Ossian Store");

        //
        // Footer
        //

        PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);
        // Close is hidden on the code entry screen and in Modal mode; pressing it closes this
        // window and opens the options window.
        if (screenNum != 2 && !Modal)
        {
            if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, productListLeft, closeButtonTop), "Close", clearButtonStyle2))
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                Close();
                Player.GUI.ShowOptionsWindow();
            }
        }


        //
        // Main page
        //

        if (screenNum == 1)
        {
            Rect listRect = new Rect(productListLeft, productListTop, rowWidth, productListHeight);

            // Paint list area
            PaintScrollKnob(productListLeft + rowWidth, productListTop, productListHeight, listHeight);

            scrollPosition = GUI.BeginScrollView(
                listRect,
                scrollPosition,
                new Rect(0, 0, rowWidth, listHeight));

            // Same slot offset as the journal list: one row height of space above the first row
            // when the list overflows.
            int mod = (listHeight > productListHeight) ? 1 : 0;
            int i;
            int products = LicenseEngine.GetProductCount();

            for (i = 0; i < products; i++)
            {
                // Rows outside the visible rectangle are skipped, but the slot counter still
                // advances, so later rows keep their positions.
                if (IsDrawnInList(rowHeight * mod, rowHeight, listRect))
                {

                    LicenseProduct product = LicenseEngine.GetProduct(i);

                    GUIStyle buttonStyle = transButtonStyle;
                    if (selectedProduct == i)
                    {
                        buttonStyle = blackButtonStyle;
                    }

                    // Paint list entry
                    Texture icon = GetProductIcon(product.Id);
                    GUI.Button(new Rect(0, rowHeight * mod, productListWidth, rowHeight), string.Empty, buttonStyle);
                    PaintButtonIcon(0, rowHeight * mod, productListWidth, icon, product.Title, ButtonIconLocation.Left);
                    // A licensed product shows a checkmark; a paid but unlicensed one shows a
                    // coin; one that is neither shows no mark.
                    if (LicenseEngine.GetIsLicensed(product.Id))
                    {
                        PaintCheckmarkIcon(0, rowHeight * mod, productListWidth, rowHeight);
                    }
                    else if (LicenseEngine.GetIsPaid(product.Id))
                    {
                        PaintCoinIcon(0, rowHeight * mod, productListWidth, rowHeight);
                    }

                    // Detect touch
                    if (IsTouchInWindow(GetTouchLocation(), 0, rowHeight * mod, rowWidth, rowHeight) && !IsFlickInProgress())
                    {
                        PlaySound(Player.GUI.guiSoundClickButton);
                        selectedProduct = i;
                        ResetTouchLocation();
                    }
                }
                mod++;
            }

            GUI.EndScrollView();


            // Details
            if (selectedProduct >= 0 && selectedProduct < products)
            {
                LicenseProduct product = LicenseEngine.GetProduct(selectedProduct);

                GUI.Box(new Rect(descriptionLeft, descriptionTop, descriptionWidth, descriptionHeight),
                    product.Description, darkLabelStyle);

                // The buy button appears only for unlicensed products. Only the exact price text
                // "0" shows "** Free **"; any other price, such as "0.99", shows "Buy for 0.99".
                if (!LicenseEngine.GetIsLicensed(product.Id))
                {
                    string priceString = "Buy for " + product.Price;

                    if (product.Price == "0")
                    {
                        priceString = "** Free **";
                    }

                    if (GUI.Button(new Rect(WindowStyle.Padding, buyButtonTop, buyButtonWidth, WindowStyle.ButtonHeight), priceString, clearButtonStyle))
                    {
                        PlaySound(Player.GUI.guiSoundClickButton);
                        // A locked product first needs an unlock code on screen 2; any other
                        // product is bought at once with a null code and the window waits on
                        // screen 3.
                        if (LicenseEngine.GetIsLocked(product.Id))
                        {
                            screenNum = 2;
                        }
                        else
                        {
                            LicenseEngine.BuyLicense(product.Id, null);
                            screenNum = 3;
                        }
                    }
                }

            }

            // Bottom
            if (GUI.Button(WindowStyle.LeftButtonGrid(0, 2, productListLeft, closeButtonTop), "Restore", clearButtonStyle2))
            {
                LicenseEngine.RestoreLicenses();
                screenNum = 4;
            }


            // Update what is displayed
            if (products > LicenseEngine.DisplayCount)
            {
                LicenseEngine.DisplayCount = products;
            }
        }


        //
        // Code entry page
        //

        if (screenNum == 2)
        {
            GUI.Label(WindowStyle.CenterButtonGrid(0, 0.25f, 0.75f), "Enter Unlock Code:", centerLabelStyle);

            // Enter code
            if (GUI.Button(WindowStyle.CenterButtonGrid(1, 0.25f, 0.75f), codeString, clearButtonStyle))
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                keyboardState = 1;
                keyboard = TouchScreenKeyboard.Open(codeString, TouchScreenKeyboardType.Default, false, false, false);
            }
            if (keyboard != null)
            {
                // Updating contents from touch keyboard
                if (keyboardState == 1)
                {
                    // Limit length and enforce upper-case
                    if (keyboard.text.Length > 32)
                    {
                        keyboard.text = keyboard.text.Substring(0, 32);
                    }
                    keyboard.text = keyboard.text.ToUpper();
                    codeString = keyboard.text;
                }

                // Close out editing
                if (keyboard.done)
                {
                    keyboardState = 0;
                }
            }

            // Previous and Next take slots 1 and 2 of a four-slot row at 70% of the screen height.
            int bottomY = WindowStyle.PixelsHigh(0.7f);
            if (GUI.Button(WindowStyle.LeftButtonGrid(1, 4, 0, Screen.width, bottomY, WindowStyle.ButtonHeight), "< Previous", clearButtonStyle2))
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                screenNum = 1;
            }

            if (GUI.Button(WindowStyle.LeftButtonGrid(2, 4, 0, Screen.width, bottomY, WindowStyle.ButtonHeight), "Next >", clearButtonStyle2))
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                // Submits the code for the product that was selected on screen 1, then waits on
                // screen 3.
                LicenseProduct product = LicenseEngine.GetProduct(selectedProduct);
                LicenseEngine.BuyLicense(product.Id, codeString);
                screenNum = 3;
            }
        }


        //
        // Connecting page
        //

        if (screenNum == 3)
        {
            Blink(true);
            GUI.Label(WindowStyle.CenterText(0.5f), "... Connecting to Store ...", mainLabelStyle);
            Blink(false);

            // Polled every frame until the engine has a non-null buy message. Delivery happens
            // here, and the success flag is read only on screen 5.
            if (LicenseEngine.GetBuyResultMessage() != null)
            {
                LicenseProduct product = LicenseEngine.GetProduct(selectedProduct);

                DeliverProduct(product.Id);

                // Leaving screen 3 at once means DeliverProduct runs a single time for each buy
                // message.
                screenNum = 5;
            }
        }


        //
        // Product restore page
        //

        if (screenNum == 4)
        {
            Blink(true);
            GUI.Label(WindowStyle.CenterText(0.5f), "... Connecting to Store ...", mainLabelStyle);
            Blink(false);

            // Every product id the restore returns is delivered before the window moves to the
            // result screen.
            if (LicenseEngine.GetRestoreResultMessage() != null)
            {
                List<string> restoredProducts = LicenseEngine.GetRestoredProducts();
                foreach (string s in restoredProducts)
                {
                    DeliverProduct(s);
                }

                screenNum = 6;
            }
        }


        //
        // Result page
        //

        if (screenNum == 5)
        {
            // On success, the selected product's delivery message is shown; on failure, the
            // engine's buy message is shown.
            if (LicenseEngine.GetBuyResult())
            {
                StartForegroundColor(Color.green);
                GUI.Label(WindowStyle.CenterText(0.25f), "Successful Purchase", mainLabelStyle);
                StopForegroundColor();

                LicenseProduct product = LicenseEngine.GetProduct(selectedProduct);
                string deliveryMessage = LicenseEngine.GetProductDeliveryMessage(product.Id);

                GUI.Box(WindowStyle.CenterText(0.5f, 0.9f, WindowStyle.TextHeight * 2), deliveryMessage, boxStyle);
            }
            else
            {
                StartForegroundColor(Color.red);
                GUI.Label(WindowStyle.CenterText(0.25f), "Not Successful", mainLabelStyle);
                StopForegroundColor();

                GUI.Label(WindowStyle.CenterText(0.5f, 0.9f, WindowStyle.TextHeight * 2), LicenseEngine.GetBuyResultMessage(), boxStyle);
            }
            // Returns to the list without resetting scroll or selection, so the buy button shows
            // again only if the product is still unlicensed.
            if (GUI.Button(new Rect(WindowStyle.Padding, buyButtonTop, buyButtonWidth, WindowStyle.ButtonHeight), "Return to Store", clearButtonStyle))
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                screenNum = 1;
            }
        }


        //
        // Restore page
        //

        if (screenNum == 6)
        {
            if (LicenseEngine.GetRestoreResult())
            {
                StartForegroundColor(Color.green);
                GUI.Label(WindowStyle.CenterText(0.25f), "Successful Restore", mainLabelStyle);
                StopForegroundColor();
            }
            else
            {
                StartForegroundColor(Color.red);
                GUI.Label(WindowStyle.CenterText(0.25f), "Not Successful", mainLabelStyle);
                StopForegroundColor();

                // Only a failed restore shows the engine's message under the heading.
                GUI.Label(WindowStyle.CenterText(0.5f, 0.9f, WindowStyle.TextHeight * 2), LicenseEngine.GetRestoreResultMessage(), boxStyle);

            }
            if (GUI.Button(new Rect(WindowStyle.Padding, buyButtonTop, buyButtonWidth, WindowStyle.ButtonHeight), "Return to Store", clearButtonStyle))
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                screenNum = 1;
            }
        }
    }


    /// <summary>
    /// Finds the "Chest - IAP" scene object by name and returns without doing anything if that
    /// object or its Inventory is missing. The chest is set Active only when its inventory is
    /// non-empty after delivery.
    /// </summary>
    private void DeliverProduct(string productIdentifer)
    {
        GameObject obj = Script.GetObject("Chest - IAP");
        if (obj != null)
        {
            Inventory inv = obj.GetComponent(typeof(Inventory)) as Inventory;
            if (inv != null)
            {
                LicenseEngine.DeliverProduct(productIdentifer, inv);
                if (inv.GetInventorySize() > 0)
                {
                    //  Make the object active
                    Chest c = obj.GetComponent(typeof(Chest)) as Chest;
                    if (c != null)
                    {
                        c.SetSceneState(SceneStateType.Active);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Same computation as Update's, but it also moves the list to scrollMinimum and clears
    /// velocity and touch, so the window opens at a fixed scroll position.
    /// </summary>
    private void SetupScrolling()
    {
        listHeight = CalculateListHeight(rowHeight, productListHeight, LicenseEngine.GetProductCount());
        SetScrollLimits(listHeight, rowHeight, productListHeight);

        scrollPosition.y = scrollMinimum;
        ResetScrollVelocity();
        ResetTouchLocation();
    }


    /// <summary>
    /// Maps each known product code to a fixed icon index, skipping index 3; any other id gets
    /// index 0.
    /// </summary>
    private Texture GetProductIcon(string productIdentifier)
    {
        if (productIdentifier == Constants.IAP_PRODUCT_CODE_ARCANE)
        {
            return productIcons[1];
        }
        else if (productIdentifier == Constants.IAP_PRODUCT_CODE_BARTER)
        {
            return productIcons[2];
        }
        else if (productIdentifier == Constants.IAP_PRODUCT_CODE_GUIDE)
        {
            return productIcons[4];
        }
        else if (productIdentifier == Constants.IAP_PRODUCT_CODE_PERILS)
        {
            return productIcons[5];
        }
        else if (productIdentifier == Constants.IAP_PRODUCT_CODE_POEMS)
        {
            return productIcons[6];
        }
        else if (productIdentifier == Constants.IAP_PRODUCT_CODE_PROSE)
        {
            return productIcons[7];
        }
        else if (productIdentifier == Constants.IAP_PRODUCT_CODE_PURSE)
        {
            return productIcons[8];
        }
        else if (productIdentifier == Constants.IAP_PRODUCT_CODE_ROGUE)
        {
            return productIcons[9];
        }
        else if (productIdentifier == Constants.IAP_PRODUCT_CODE_SONG)
        {
            return productIcons[10];
        }
        else if (productIdentifier == Constants.IAP_PRODUCT_CODE_WARRIOR)
        {
            return productIcons[11];
        }

        return productIcons[0];
    }


    /// <summary>
    /// Right-aligns a 16-unit scaled icon inside the row, inset by 12 scaled units and centred
    /// vertically. For example, with a scale of 1, width 300, top 80 and height 40, the rectangle
    /// is at x = 300 - 16 - 12 = 272, y = 80 + 12 = 92.
    /// </summary>
    private void PaintCheckmarkIcon(int left, int top, int width, int height)
    {
        int iconSize = WindowStyle.GetIconSize(16);
        int inset = Mathf.CeilToInt(WindowStyle.GetIconSizeMultiplier() * 12);
        Rect iconRect = new Rect(width - iconSize - inset, top + (height - iconSize) / 2, iconSize, iconSize);
        GUI.DrawTexture(iconRect, checkmarkIcon);
    }


    /// <summary>
    /// Same placement as the checkmark; the list loop draws only one of the two icons per row, so
    /// they never overlap.
    /// </summary>
    private void PaintCoinIcon(int left, int top, int width, int height)
    {
        int iconSize = WindowStyle.GetIconSize(16);
        int inset = Mathf.CeilToInt(WindowStyle.GetIconSizeMultiplier() * 12);
        Rect iconRect = new Rect(width - iconSize - inset, top + (height - iconSize) / 2, iconSize, iconSize);
        GUI.DrawTexture(iconRect, coinIcon);
    }
}
