using UnityEngine;

public class Dog : Pet
{
	//
	// Levelup matrix
	// Need Con Od Dm Ss Cs  Ra  Df
	//		Pr Ch Ra Sl Rh St Sp   Lg Wp Mp Ac Sc Bl Lb It Ap
	
	int[,] levelupMatrix = {
						    // Life Pr  Ma Ra Ch Sl Dr Ww Sh Wi Wr Ra Rh Dg Ca Mh Bl Ap Sc
						    {  20,   2,  5,  5,  5,  7,  1,  5, 0, 0, 3, 5, 1, 0, 0, 0, 0, 10, 1},
						    {  30,   2,  5,  5,  5,  7,  1,  5, 0, 0, 3, 5, 1, 0, 0, 0, 0, 10, 1},
						    {  40,   2,  5,  5,  5,  8,  1,  5, 0, 0, 3, 5, 1, 0, 0, 0, 0, 10, 1},
						    {  50,   2,  5,  5,  5,  8,  1,  5, 0, 0, 3, 4, 2, 0, 0, 0, 0, 10, 2},
						    {  60,   2,  5,  5,  5,  8,  1,  5, 0, 0, 3, 4, 2, 0, 0, 0, 0, 10, 2},
						    {  70,   2,  5,  5,  5,  9,  1,  5, 0, 0, 3, 4, 2, 0, 0, 0, 0, 10, 2},
						    {  80,   2,  5,  5,  5,  9,  1,  5, 0, 0, 3, 3, 3, 0, 0, 0, 0, 10, 3},
						    {  90,   2,  5,  5,  5, 10,  1,  5, 0, 0, 3, 3, 3, 0, 0, 0, 0, 10, 3},
						    { 100,   2,  5,  5,  5, 10,  1,  5, 0, 0, 3, 3, 3, 0, 0, 0, 0, 10, 3},
						    { 110,   2,  5,  5,  5, 10,  1,  5, 0, 0, 3, 3, 3, 0, 0, 0, 0, 10, 3}};

	protected override int GetLevelupMatrixValue(int n, int c)
	{
		return levelupMatrix[n - 1, c] + GetLevelupBonusValue(c);
	}
	
	protected override void	SetAttackRating(int n)
	{
		skills[(int)AttributeType.Hide] = n;
	}

	int GetLevelupBonusValue(int n)
	{
		switch (n)
		{
			case 0: // Life Force
				return 5 * (influenceValue / 5); // intentional integer division
			case 17: // Block Attacks
				return (influenceValue / 5);
			default:
				return 0;
		}
	}
}
