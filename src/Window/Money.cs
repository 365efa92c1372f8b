using UnityEngine;

/// <summary>
/// Writes and paints an amount of coins in gold, silver and copper (100 copper make a silver, 100 silver a gold).
/// </summary>
public static class Money
{
	private const int SILVER = 100;
	private const int GOLD = 10000;

	// the widest amount a purse shows, to lay out the money column
	private const string WIDEST = "999g 99s 99c";

	/// <summary>
	/// An amount of coins as gold, silver and copper, e.g. "1g 25s 3c" (empty denominations left out).
	/// </summary>
	public static string ToString(int coins)
	{
		int gold = coins / GOLD;
		int silver = (coins % GOLD) / SILVER;
		int copper = coins % SILVER;

		string text = string.Empty;
		if (gold != 0)
		{
			text = gold + "g";
		}
		if (silver != 0)
		{
			text = (text.Length > 0 ? text + " " : text) + silver + "s";
		}
		if (copper != 0 || text.Length == 0)
		{
			text = (text.Length > 0 ? text + " " : text) + copper + "c";
		}
		return text;
	}

	/// <summary>
	/// Paints an amount of coins at left, top in the style.
	/// </summary>
	public static void PaintMoney(int left, int top, int coins, GUIStyle style)
	{
		GUI.Label(new Rect(left, top, GetMoneyDisplayWidth(style), GetMoneyDisplayHeight(style)), ToString(coins), style);
	}

	/// <summary>
	/// Width that any amount takes in the style.
	/// </summary>
	public static float GetMoneyDisplayWidth(GUIStyle style)
	{
		return style.CalcSize(new GUIContent(WIDEST)).x;
	}

	/// <summary>
	/// Height of an amount in the style.
	/// </summary>
	public static int GetMoneyDisplayHeight(GUIStyle style)
	{
		return (int)style.CalcSize(new GUIContent(WIDEST)).y;
	}
}
