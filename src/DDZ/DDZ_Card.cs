/*
 * Maps a card id from 1 to 54 to its suit, face value and comparison grade, and orders cards
 * strongest first. ResetCardInfo runs the three static lookups in sequence, so a card's fields
 * always match its id.
 */
using System;
using UnityEngine;

namespace DDZ
{
    public class DDZ_Card : IComparable<DDZ_Card>
    {

        /// <summary>
        /// Thirteen ids per suit in the order diamond, club, heart, spade, then 53 for the small
        /// joker; every other id falls to the big joker.
        /// </summary>
        public int id;
        public CardSuitType suitType;
        //花色
        public CardNumType numType;
        //数字
        public int grade;
        //比较等级

        public DDZ_Card () { }
        public DDZ_Card(int id)
        {
            ResetCardInfo(id);
        }

        /// <summary>
        /// The grade is derived from numType, so GetNumType has to run before GetGrade here.
        /// </summary>
        public void ResetCardInfo(int id)
        {
            this.id = id;
            suitType = GetSuitType(id);
            numType = GetNumType(id);
            grade = GetGrade(numType);
        }

        /// <summary>
        /// 取得花色
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static CardSuitType GetSuitType(int id)
        {
            // An out-of-range id is only logged, so 0, negatives and values above 54 still fall
            // through and return max_Joker.
            if (id < 1 || id > 54) Debug.LogError("牌的id超出范围id:" + id);
            CardSuitType type;
            if (id >= 1 && id <= 13) type = CardSuitType.diamond;
            else if (id >= 14 && id <= 26) type = CardSuitType.club;
            else if (id >= 27 && id <= 39) type = CardSuitType.heart;
            else if (id >= 40 && id <= 52) type = CardSuitType.spade;
            else if (id == 53) return CardSuitType.min_Joker;
            else return CardSuitType.max_Joker;
            return type;
        }
        /// <summary>
        /// 取得牌的数字
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static CardNumType GetNumType(int id)
        {
            if (id < 1 || id > 54) Debug.LogError("牌的id超出范围id:" + id);
            CardNumType num;
            if (id >= 1 && id <= 52)
            {
                // The remainder gives the face value within a suit. For example, id 14 gives 1 and
                // id 22 gives 9, while each suit's last id, such as 26, leaves 0 and becomes K.
                num = (CardNumType)((id % 13));
                if (num == 0) num = CardNumType.K;
            }
            else if (id == 53) return CardNumType.min_Joker;
            else return CardNumType.max_Joker;
            return num;
        }

        /// <summary>
        /// 取得牌的等级 1 to 17  并不等于数字
        /// </summary>
        /// <param name="cardNum"></param>
        /// <returns></returns>
        public static int GetGrade(CardNumType cardNum)
        {
            int cardNumInt = (int)cardNum;
            int grate;
            // Reorders face values so that 3 is weakest: 3 to 13 become grades 1 to 11, 1 and 2
            // become 12 and 13, and jokers keep their enum value. Every call is also logged.
            if (cardNumInt >= 3 && cardNumInt <= 13)
            {
                grate = cardNumInt - 2;
            }
            else if (cardNumInt <= 2)
            {
                grate = cardNumInt + 11;
            }
            else
                grate = cardNumInt;
            Debug.Log(cardNum + ">>>>>" + cardNumInt + "等级" + grate);
            return grate;
        }
        /// <summary>
        /// 通过等级获得牌数字
        /// </summary>
        /// <param name="_grade"></param>
        /// <returns></returns>
        public static CardNumType GradeGetNumType(int _grade)
        {
            int cardNumInt = 0;
            // This inverts GetGrade: grade 1 gives 3, grade 11 gives 13, and grades 12 and 13 give
            // 1 and 2. Any other grade is cast back unchanged.
            if (_grade >= 1 && _grade <= 11)
            {
                cardNumInt = _grade + 2;
            }
            else if (_grade == 12 || _grade == 13)
            {
                cardNumInt = _grade - 11;
            }
            else
                cardNumInt = _grade;
            return (CardNumType)cardNumInt;
        }

        /// <summary>
        /// 取得牌的等级 1 to 17  并不等于数字
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int GetGrade(int id)
        {
            CardNumType cardNum = GetNumType(id);
            return GetGrade(cardNum);
        }

        //按等级降序
        public int CompareTo(DDZ_Card other)
        {
            int compareResult = 0;

            // Comparing other against this puts the higher grade first. Equal grades fall back to
            // the suits' enum order, ascending.
            if (other.grade == grade)
            {
                compareResult = suitType.CompareTo(other.suitType);
            }
            else
                compareResult = other.grade.CompareTo(grade);
            return compareResult;

        }
    }
}
