// Stand-in for the in-app purchase plug-in (App Store / Google Play / Amazon billing) that lives on "/StoreLicenseManager".
// No store can be reached here: every product is named with a price, every purchase answers "not paid", every unlock
// code is refused and a restore finds no past purchases. Only a test's own call of AnswerPaid makes it answer paid.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A product as the store lists it.</summary>
public class StoreProduct
{
    public string Id;
    public string Title;
    public string Description;
    public string Price;
    public bool Locked;     // sold only against an unlock code

    public StoreProduct(string id, string title, string description, string price, bool locked)
    {
        Id = id; Title = title; Description = description; Price = price; Locked = locked;
    }
}

public class StoreLicenseManager : MonoBehaviour
{
    /// <summary>Seconds the store takes to answer a request.</summary>
    public const float ANSWER_DELAY = 1f;

    static readonly StoreProduct[] catalogue =
    {
        new StoreProduct("OSTSS010101_IAP_01", "Hint Guide", "The complete hint guide: walkthroughs, maps and secrets.", "$1.99", false),
        new StoreProduct("OSTSS010101_IAP_02", "Warrior Pack", "Heavy armour and a fine blade to start the adventure.", "$0.99", false),
        new StoreProduct("OSTSS010101_IAP_03", "Rogue Pack", "Light armour and quick blades to start the adventure.", "$0.99", false),
        new StoreProduct("OSTSS010101_IAP_04", "Mage Pack", "Robes and a staff for the arcane arts.", "$0.99", false),
        new StoreProduct("BONUS_01", "Purse of Plenty", "A purse of coins for the road.", "$0.99", true),
        new StoreProduct("BONUS_02", "Barterer's Ledger", "Better prices with every merchant.", "$0.99", true),
        new StoreProduct("BONUS_03", "Song of the Sands", "A book of songs from the desert.", "$0.99", true),
        new StoreProduct("BONUS_04", "Perils of the Road", "A traveller's book of warnings.", "$0.99", true),
        new StoreProduct("BONUS_05", "Prose of Ossian", "Stories of the old kingdom.", "$0.99", true),
        new StoreProduct("BONUS_06", "Poems of the Shadow Sun", "Verses of the eclipse.", "$0.99", true),
    };

    static bool answerPaid;
    static readonly List<string> purchased = new List<string>();

    struct Request
    {
        public float due;
        public Action answer;
    }
    static readonly List<Request> pending = new List<Request>();

    /// <summary>Tests only: make the store answer purchases as paid (and remember them for a restore).</summary>
    public static void AnswerPaid(bool paid)
    {
        answerPaid = paid;
        if (!paid) purchased.Clear();
    }

    /// <summary>The product the store sells under this id, or null.</summary>
    public static StoreProduct GetProduct(string id)
    {
        foreach (StoreProduct p in catalogue)
            if (p.Id == id) return p;
        return null;
    }

    /// <summary>Asks the store to sell a product; the answer (paid, message) comes later.</summary>
    public static void Purchase(string id, string unlockCode, Action<bool, string> answer)
    {
        StoreProduct product = GetProduct(id);
        Later(() =>
        {
            if (product == null) answer(false, "This product is not available in the store.");
            else if (product.Locked && !answerPaid) answer(false, "The unlock code " + (unlockCode ?? "") + " is not valid.");
            else if (!answerPaid) answer(false, "Payment was not completed: the purchase was cancelled.");
            else
            {
                if (!purchased.Contains(id)) purchased.Add(id);
                answer(true, "Thank you for your purchase.");
            }
        });
    }

    /// <summary>Asks the store for the products bought before; the answer (ok, message, ids) comes later.</summary>
    public static void Restore(Action<bool, string, List<string>> answer)
    {
        Later(() => answer(true, "Restore complete.", new List<string>(purchased)));
    }

    static void Later(Action answer)
    {
        pending.Add(new Request { due = Time.time + ANSWER_DELAY, answer = answer });
    }

    /// <summary>Delivers the answers that are due (the plug-in's object calls this every frame).</summary>
    public static void Poll()
    {
        for (int i = 0; i < pending.Count; i++)
        {
            if (pending[i].due > Time.time) continue;
            Action answer = pending[i].answer;
            pending.RemoveAt(i--);
            answer();
        }
    }

    void Update()
    {
        Poll();
    }
}
