/*
 * Groups the cards of one play with their compare value and kind, all set once by the constructor.
 */
using UnityEngine;

public class OneHandCards
{
	DropCardKind kind;
	PokerCard[] cards;
	int compareValue;

	public OneHandCards (PokerCard[] _cards, int _comPareValue, DropCardKind _kind)
	{
		cards = _cards;
		compareValue = _comPareValue;
		kind = _kind;
	}
}
