/*
 * A money bag whose coin amount is rolled the first time it is painted inside a container. Paint
 * stores that amount on the container and draws it, and the amount is credited to the player on
 * pickup. GetRandomCoins builds the amount in copper units, then applies the shared bonus
 * percentage and a possible luck doubling.
 */
using UnityEngine;

public class InventoryItemMoneyBag : InventoryItem
{
	public CoinType coinType;
	public AudioClip goodFortuneSound;

	private int coins;
	public int minCoins = 5;
	public int maxCoins = 50;

	public InventoryItemMoneyBag()
	{
	}

	/// <summary>
	/// Bonus is static, so one percentage applies to every money bag.
	/// </summary>
	private static int bonus = 0;
	public static int Bonus { get { return bonus; } set { bonus = value; } }

	public override void OnItemPickup()
	{
		Player.Character.ApplyCoins(coins);
		Player.Inventory.TakeInventoryItem(name);
	}
	
	public override void Paint(Container container, int left, int top, int width, int height)
	{
		// Coins are rolled only while the container holds none, so later paints do not reroll. The
		// roll is also kept in coins for OnItemPickup.
		if (container.Coins <= 0)
		{
			coins = GetRandomCoins(container);
			container.Coins = coins;
		}
		
		// Paint Coins Icon and Money
		GUIStyle style = GUI.skin.GetStyle("Dflt_TinyText");
		int x = width - (int) Money.GetMoneyDisplayWidth(style) - 3 * WindowStyle.Padding;
		int y = top + (WindowStyle.IconButtonHeight - (int) Money.GetMoneyDisplayHeight(style)) / 2;
		Money.PaintMoney(x, y, container.Coins, style);
	}

	private int GetRandomCoins(Container container)
	{
		// Unity's integer Random.Range excludes the maximum, so the defaults give 5 to 49.
		int amount = Random.Range(minCoins, maxCoins);

		// Convert copper to 1s
		if (coinType == CoinType.Silver)
		{
			// For example, 20 silver becomes 2000, plus 0 to 48 copper.
			amount *= 100;
			amount += Random.Range(0, 49);
		}

		// Convert silver to 100s and copper to 1s
		if (coinType == CoinType.Gold)
		{
			// Gold counts 10000 per coin, plus 0 to 48 silver at 100 each and 0 to 48 copper.
			amount *= 10000;
			amount += Random.Range(0, 49) * 100;
			amount += Random.Range(0, 49);
		}

		// Add bonus
		amount += (int)(amount * bonus/100.0f);

		// Roll Luck Check for additional amount
		if (Rules.RollLuckCheck(Player.Character, 100))
		{
			Player.HUD.PlaySound(goodFortuneSound);
			container.Message = "Good Fortune: x2 Coins";
			// On a passed luck check the total doubles, after the bonus is added, and the
			// container shows a message.
			amount *= 2;
		}
		
		return amount;
	}
}
