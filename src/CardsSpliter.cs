/*
 * Sorts a hand in place and splits it into layers by copy number, then looks at which distinct
 * values are exactly one apart, as groundwork for cutting the hand into OneHandCards. A null or
 * empty hand yields null.
 */
using System.Collections.Generic;
using UnityEngine;
public class CardsSpliter
{
    public static List<OneHandCards> splitCards(List<PokerCard> cardsList)
    {
        if (cardsList == null || cardsList.Count == 0)
        {
            return null;
        }
        cardsList.Sort();
        List<OneHandCards> cardHandList = new List<OneHandCards>();

        List<PokerCard>[] differentCardList = new List<PokerCard>[4];
        differentCardList[0] = new List<PokerCard>();
        differentCardList[1] = new List<PokerCard>();
        differentCardList[2] = new List<PokerCard>();
        differentCardList[3] = new List<PokerCard>();
        // index is how many earlier cards share the current value, so layer 0 gets one card of
        // each value and layer 1 the second copies; 5,5,5,7 gives {5,7}, {5}, {5}, {}.
        int index = 0;
        for (int i = 0; i < cardsList.Count; i++)
        {

            differentCardList[index].Add(cardsList[i]);
            if (i < cardsList.Count - 1)
            {

                if (cardsList[i + 1].cardCompareValue == cardsList[i].cardCompareValue)
                {

                    index++;
                }
                else
                {
                    index = 0;
                }

            }

        }
        for (int i = 0; i < differentCardList[0].Count; i++)
        {

            // left and right say whether the next lower and next higher values are present, so
            // left false with right true marks the lowest value of a consecutive run.
            bool left = false;
            bool right = false;
            if (i > 0)
            {
                left = differentCardList[0][i].cardCompareValue == differentCardList[0][i - 1].cardCompareValue + 1;
            }


            if (i < differentCardList[0].Count - 1)
            {
                right = differentCardList[0][i].cardCompareValue == differentCardList[0][i + 1].cardCompareValue - 1;

            }
            if (left == false && right)
            {



            }

        }

        return cardHandList;
    }

}
