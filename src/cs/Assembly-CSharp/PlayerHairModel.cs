using UnityEngine;

/// <summary>
/// Names the player's hair look as the portrait and hair resources do: a six letter prefix for gender, skin and
/// hair colour (e.g. "mwhbr_" for a white man with brown hair) followed by the hair style ("mwhbr_short").
/// </summary>
public static class PlayerHairModel
{
	/// <summary>
	/// The name of the player's current hair look.
	/// </summary>
	public static string GetHairStyleName()
	{
		return GetHairStyleName(Player.Character.HairStyle);
	}

	/// <summary>
	/// The name of a hair style on the player's gender, skin and hair colour; with no style, the prefix that
	/// every style of the player's look starts with.
	/// </summary>
	public static string GetHairStyleName(string hairStyle)
	{
		Player player = Player.Character;

		string gender = (player.Gender == GenderType.Female) ? "f" : "m";
		string skin = (player.SkinColor == SkinColorType.Black) ? "bk" : (player.SkinColor == SkinColorType.Brown) ? "br" : "wh";
		string hair = (player.HairColor == HairColorType.Blonde) ? "bl" : (player.HairColor == HairColorType.Red) ? "rd" : (player.HairColor == HairColorType.Brown) ? "br" : "bk";

		return gender + skin + hair + "_" + hairStyle;
	}
}
