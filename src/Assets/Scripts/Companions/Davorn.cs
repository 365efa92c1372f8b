using UnityEngine;
using System;
using System.Collections;

public class Davorn : Companion 
{
	bool	isAttackRound	= true;

	//
	// Levelup matrix
	// Need Con Od Dm Ss Cs  Ra  Df
	//		Pr Ch Ra Sl Rh St Sp   Lg Wp Mp Ac Sc Bl Lb It Ap
	
	int[,] levelupMatrix = {
							// Life Pr  Ma Ra Ch Sl Dr Ww Sh Wi Wr Ra Rh Dg Ca Mh Bl Ap Sc
							{  21,   0,  6,  5,  6,  7,  5,  6, 0, 0, 0, 3, 1, 0, 0, 50, 0, 0, -3},
							{  32,   2,  6,  6,  6,  7,  5,  6, 0, 0, 0, 3, 1, 0, 0, 45, 0, 0,  3},
							{  43,   2,  6,  6,  6,  8,  5,  6, 0, 0, 0, 3, 1, 0, 0, 40, 0, 0,  3},
							{  58,   3,  6,  6,  7,  8,  5,  6, 0, 0, 1, 2, 2, 0, 0, 35, 0, 0,  4},
							{  70,   3,  6,  6,  7,  8,  5,  7, 0, 0, 1, 2, 2, 0, 0, 30, 0, 0,  4},
							{  82,   3,  6,  6,  7,  9,  5,  7, 0, 0, 1, 2, 2, 0, 0, 25, 0, 0,  5},
							{  94,   4,  6,  6,  8,  9,  5,  7, 0, 0, 2, 2, 3, 0, 0, 20, 0, 0,  6},
							{ 106,   4,  6,  6,  8, 10,  5,  7, 0, 0, 2, 2, 3, 0, 0, 15, 0, 0,  7},
							{ 118,   4,  6,  6,  8, 10,  5,  8, 0, 0, 2, 1, 3, 0, 0, 10, 0, 0,  7},
							{ 140,   4,  6,  6,  9, 10,  5,  8, 0, 0, 2, 1, 3, 0, 0,  5, 0, 0,  7}};

	protected override IEnumerator CombatActionMode2()
	{
		// Alternate rounds between normal attacks and taunts.  The intent of this is not to outdamage CN, but to draw
		// more enemy attention.

		if (isAttackRound == true)
		{
			yield return StartCoroutine(CombatActionMode1());
		}
		else
		{
			yield return StartCoroutine(Taunt());
		}

		isAttackRound = !isAttackRound;
	}

	IEnumerator Taunt()
	{
		// Each hostile within weapon range has an even chance of switching its target to Davorn.

		myBillboard.PostCombatMessage("* Taunt *");
		ActionPlayVoice(GetTauntVoiceFile());
		float	animDuration = Animations.PlayTaunt();
		yield return new WaitForSeconds(animDuration);

		float minDist = Weapon.GetWeaponRange();
		GameObject[] hostiles = GameObject.FindGameObjectsWithTag(Constants.TAG_HOSTILE);
		for(int i = 0; i < hostiles.Length; ++i)
		{
			if (IsWithinRange(hostiles[i].transform.position, minDist))
			{
				if (Rules.d2(1) == 1)
				{
					Enemy hostile = (Enemy)hostiles[i].GetComponent(typeof(Enemy));
					if (hostile != null)
						hostile.Target = this;
				}
			}
		}

		yield return new WaitForSeconds(attackDelayTime);
	}

	string	GetTauntVoiceFile()
	{
		int whichTaunt = UnityEngine.Random.Range(1, 7);
		return "vsm_davorn_insult" + whichTaunt;
	}

	protected override int GetLevelupMatrixValue(int n, int c)
	{
		return levelupMatrix[n - 1, c];
	}

	protected override void	SetAttackRating(int n)
	{
		skills[(int)AttributeType.Attack] = n;
	}

	protected override void OnCompanionModeChanged()
	{
		if (CompanionMode == CompanionModeType.Support)
			myAnimationManager.PlayTaunt();

		if (CompanionMode == CompanionModeType.Attack)
			myAnimationManager.PlayConversationAnimation(ConversationAnimationType.Victory);

		base.OnCompanionModeChanged();
	}

	public override string Description
	{
		get
		{
			return TalkTable.Get(25);
		}
	}

	public override string DescriptionAttack
	{
		get
		{
			return TalkTable.Get(26);
		}
	}

	public override string DescriptionSupport
	{
		get
		{
			return TalkTable.Get(27);
		}
	}
}
