using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Licenses for the in-app products: asks the store, keeps what was bought in the licenses file,
/// and hands the items of a licensed product to the player
/// </summary>
public class LicenseEngine
{
    /// <summary>
    /// Number of products the player has seen in the store window
    /// </summary>
    public static int DisplayCount = 0;

    static readonly string[] productIds =
    {
        Constants.IAP_PRODUCT_CODE_WARRIOR, Constants.IAP_PRODUCT_CODE_ROGUE, Constants.IAP_PRODUCT_CODE_ARCANE,
        Constants.IAP_PRODUCT_CODE_GUIDE, Constants.IAP_PRODUCT_CODE_PURSE, Constants.IAP_PRODUCT_CODE_BARTER,
        Constants.IAP_PRODUCT_CODE_SONG, Constants.IAP_PRODUCT_CODE_PERILS, Constants.IAP_PRODUCT_CODE_PROSE,
        Constants.IAP_PRODUCT_CODE_POEMS
    };

    // items each product puts into the inventory it is delivered to
    static readonly Dictionary<string, string[]> productItems = new Dictionary<string, string[]>()
    {
        { Constants.IAP_PRODUCT_CODE_WARRIOR, new string[] { "it_ar_chainmail", "it_wp_longsword_hero", "it_sh_buckler1" } },
        { Constants.IAP_PRODUCT_CODE_ROGUE, new string[] { "it_ar_leather_northern", "it_wp_shortsword_acrobat", "it_wp_dagger_momentum" } },
        { Constants.IAP_PRODUCT_CODE_ARCANE, new string[] { "it_ar_robe_arcane", "it_wp_staff_arcane" } },
        { Constants.IAP_PRODUCT_CODE_PURSE, new string[] { "it_ex_purse_bonus" } },
        { Constants.IAP_PRODUCT_CODE_BARTER, new string[] { "it_bk_barter" } },
        { Constants.IAP_PRODUCT_CODE_SONG, new string[] { "it_bk_song" } },
        { Constants.IAP_PRODUCT_CODE_PERILS, new string[] { "it_bk_perils" } },
        { Constants.IAP_PRODUCT_CODE_PROSE, new string[] { "it_bk_prose" } },
        { Constants.IAP_PRODUCT_CODE_POEMS, new string[] { "it_bk_poems" } },
    };

    static List<string> licenses;
    static string playerID;

    static bool buyResult;
    static string buyResultMessage;
    static bool restoreResult;
    static string restoreResultMessage;
    static List<string> restoredProducts = new List<string>();

    /// <summary>
    /// Number of products in the store
    /// </summary>
    public static int GetProductCount()
    {
        return productIds.Length;
    }

    /// <summary>
    /// Product by its place in the store's list
    /// </summary>
    public static LicenseProduct GetProduct(int index)
    {
        return GetProduct(productIds[index]);
    }

    /// <summary>
    /// Product by its identifier, as the store names and prices it; null if the store doesn't sell it
    /// </summary>
    public static LicenseProduct GetProduct(string productIdentifier)
    {
        StoreProduct p = StoreLicenseManager.GetProduct(productIdentifier);
        if (p == null) return null;
        return new LicenseProduct(p.Id, p.Title, p.Description, p.Price);
    }

    /// <summary>
    /// True if the player owns a license for the product
    /// </summary>
    public static bool GetIsLicensed(string productIdentifier)
    {
        Load();
        return licenses.Contains(productIdentifier);
    }

    /// <summary>
    /// True if the product costs money
    /// </summary>
    public static bool GetIsPaid(string productIdentifier)
    {
        LicenseProduct product = GetProduct(productIdentifier);
        return product != null && product.Price != "0";
    }

    /// <summary>
    /// True if the product is sold only against an unlock code
    /// </summary>
    public static bool GetIsLocked(string productIdentifier)
    {
        StoreProduct p = StoreLicenseManager.GetProduct(productIdentifier);
        return p != null && p.Locked;
    }

    /// <summary>
    /// Asks the store for a license; the result arrives later (GetBuyResultMessage stops being null)
    /// </summary>
    /// <param name="productIdentifier">product to buy</param>
    /// <param name="unlockCode">code of a code-locked product, or null</param>
    public static void BuyLicense(string productIdentifier, string unlockCode)
    {
        buyResult = false;
        buyResultMessage = null;
        StoreLicenseManager.Purchase(productIdentifier, unlockCode, delegate(bool paid, string message)
        {
            if (paid) GrantLicense(productIdentifier);
            buyResult = paid;
            buyResultMessage = message;
        });
    }

    public static bool GetBuyResult()
    {
        return buyResult;
    }

    public static string GetBuyResultMessage()
    {
        return buyResultMessage;
    }

    /// <summary>
    /// Asks the store for the products bought before; the result arrives later (GetRestoreResultMessage stops being null)
    /// </summary>
    public static void RestoreLicenses()
    {
        restoreResult = false;
        restoreResultMessage = null;
        restoredProducts = new List<string>();
        StoreLicenseManager.Restore(delegate(bool ok, string message, List<string> products)
        {
            foreach (string id in products)
            {
                GrantLicense(id);
            }
            restoredProducts = products;
            restoreResult = ok;
            restoreResultMessage = message;
        });
    }

    public static bool GetRestoreResult()
    {
        return restoreResult;
    }

    public static string GetRestoreResultMessage()
    {
        return restoreResultMessage;
    }

    public static List<string> GetRestoredProducts()
    {
        return restoredProducts;
    }

    /// <summary>
    /// Records a license and keeps it in the licenses file
    /// </summary>
    public static void GrantLicense(string productIdentifier)
    {
        Load();
        if (!licenses.Contains(productIdentifier))
        {
            licenses.Add(productIdentifier);
            Save();
        }
    }

    /// <summary>
    /// Removes a license from the licenses file
    /// </summary>
    public static void RevokeLicense(string productIdentifier)
    {
        Load();
        if (licenses.Remove(productIdentifier))
        {
            Save();
        }
    }

    /// <summary>
    /// Puts the items of a licensed product into an inventory, once per game
    /// </summary>
    public static void DeliverProduct(string productIdentifier, Inventory inventory)
    {
        if (inventory == null || !GetIsLicensed(productIdentifier) || !productItems.ContainsKey(productIdentifier))
            return;
        if (PlotTable.GetPlotFlag("_IAP", productIdentifier) != 0)
            return;

        foreach (string item in productItems[productIdentifier])
        {
            inventory.AddInventoryItem(item);
        }
        PlotTable.SetPlotFlag("_IAP", productIdentifier, 1);
    }

    /// <summary>
    /// Delivers every licensed product not yet delivered in this game
    /// </summary>
    public static void DeliverAllProducts(Inventory inventory)
    {
        foreach (string id in productIds)
        {
            DeliverProduct(id, inventory);
        }
    }

    /// <summary>
    /// Equips the player with the items of a starter pack from the player's inventory
    /// </summary>
    public static void EquipProduct(string productIdentifier)
    {
        if (!GetIsLicensed(productIdentifier) || !productItems.ContainsKey(productIdentifier))
            return;

        // the pack is put on before the scene starts: whatever pose the player holds gives way
        Player.Character.Animations.Reset();
        foreach (string name in productItems[productIdentifier])
        {
            InventoryItem item = Player.Inventory.GetInventoryItem(name);
            if (item != null && item.IsEquippable() && !item.IsEquipped())
            {
                item.Equip();
            }
        }
    }

    /// <summary>
    /// Text telling the player where the items of a product went
    /// </summary>
    public static string GetProductDeliveryMessage(string productIdentifier)
    {
        LicenseProduct product = GetProduct(productIdentifier);
        string title = (product != null) ? product.Title : productIdentifier;
        if (productIdentifier == Constants.IAP_PRODUCT_CODE_GUIDE)
            return "The " + title + " is now available from the Options.";
        return "The items of the " + title + " are waiting for you in the chest of your hideout.";
    }

    /// <summary>
    /// Identifier of this player, made once and kept with the licenses
    /// </summary>
    public static string GetPlayerID()
    {
        Load();
        return playerID;
    }

    private static void Load()
    {
        if (licenses != null) return;

        licenses = new List<string>();
        string path = GameDirectory.GetLicensesPath();
        if (File.Exists(path))
        {
            string[] lines = File.ReadAllLines(path);
            if (lines.Length > 0) playerID = lines[0];
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length > 0) licenses.Add(lines[i]);
            }
        }
        if (string.IsNullOrEmpty(playerID))
        {
            playerID = Guid.NewGuid().ToString("N");
            Save();
        }
    }

    private static void Save()
    {
        List<string> lines = new List<string>();
        lines.Add(playerID);
        lines.AddRange(licenses);
        File.WriteAllLines(GameDirectory.GetLicensesPath(), lines.ToArray());
    }
}
