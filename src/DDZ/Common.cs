/*
 * Enums for a card game's card ranks, suits, hand groupings and round phases.
 */
using UnityEngine;

namespace DDZ 
{
	//必须为4位 乘以几种花色 值不为0具备唯一标识
	public enum CardNumType
	{
		/// <summary>
		/// A starts at 1, so ranks run 1 through 15 (K is 13, max_Joker 15), and no rank is 0.
		/// </summary>
		A = 1,  two, three ,four , five , Six , seven , 
		eight , nine , ten , J , Q , K , min_Joker , max_Joker,
	}

	public enum CardSuitType
	{
		spade = 0 , heart = 1 , club = 2, diamond =3 , min_Joker 
			= 4 , max_Joker = 5,
	}

	public enum PokerGroup
	{
		Error = 0 , A , AA , AAA ,AAAB , AAABB , ABCDE , AAAABC , AAAABBCC , Bomb, Nothing
	}

	public enum RunType
	{
		Wait_Start = 0 , Deal_Poker , Qian_Di_Zhu , Playing , End_Account
	}
}
