/*
 * Plays a seat automatically: it bids after a short delay, and on each turn waits three seconds,
 * then picks a play with checkCards or passes. checkCards sorts the hand, splits it into layers by
 * copy count, and walks a chain of play kinds starting from the last kind on the table. It writes
 * the chosen cards into choosenCardList, and the new kind and compare value into gmManager.
 * dropCard then hands those cards to PokerTable, which removes them from the hand. pass cancels a
 * pending dropCard, so a passed or timed-out turn does not also drop cards later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class EnermyPlayer : Player {

	public Sprite cardBackSprite;
	/// <summary>
	/// Shows only the number of cards left; the hand itself is not shown face up until endPlay.
	/// </summary>
	public Text Text_cardsLeftCount;
	/// <summary>
	/// Parent that endPlay moves the revealed cards into.
	/// </summary>
	public Transform showAllParentObj;

	public override void Start ()
	{
		base.Start ();
		// Widens each grid cell to the full width of the cards parent, so each card fills a row of
		// the grid.
		RectTransform rec = (RectTransform)cardsParentObj;
		GridLayoutGroup gridLayout = rec.GetComponent<GridLayoutGroup> ();
		gridLayout.cellSize = new Vector2 (rec.rect.width, gridLayout.cellSize.y);
		// Setting the property rather than the field also asks GameManager_joker whether a new
		// round should start.
		IsReadToPlay = true;
	}

	public override void refreshCardsView ()
	{
		// Only sorts and updates the count; the cards of this seat are not repositioned here.
		cardsList.Sort ();
		Text_cardsLeftCount.text = "" + cardsList.Count;
	}

	public override void myTurn ()
	{
		base.myTurn ();
		// The play is chosen three seconds later; pass cancels this pending call by name.
		Invoke ("dropCard", 3);
	}

	public override void dropTimeOut ()
	{
		base.dropTimeOut ();
		// A timeout counts as a pass, which also cancels the pending dropCard.
		pass ();
	}

	public override void endPlay ()
	{
		base.endPlay ();
		// Reveals the remaining hand: hides each card's CardBack child, turns it a quarter turn
		// whose direction depends on whether playerIndex is 0, and moves it under showAllParentObj
		// at unit scale. cardsList is not cleared, so the count text is set to 0 directly.
		for (int i = 0; i < cardsList.Count; i++) {
			RectTransform tf = cardsList [i].GetComponent <RectTransform> ();
			tf.transform.Find ("CardBack").gameObject.SetActive (false);
			tf.transform.localRotation = Quaternion.Euler (0, 0, playerIndex == 0 ? 90 : -90);
			tf.transform.SetParent (showAllParentObj);
			tf.transform.localScale = Vector3.one;
		}
		Text_cardsLeftCount.text = "0";
	}
		
	public override void dropCard ()
	{
		// Passes when it is not this seat's turn. checkCards is given the whole hand and fills
		// choosenCardList as a side effect.
		if (!isSelfTurn || !checkCards (cardsList)) {
			pass ();
			return;
		}
		// ShowDropedCard removes the cards from cardsList and advances the turn, so the count
		// checks and sounds below see the reduced hand.
		PokerTable.instance.ShowDropedCard (choosenCardList.ToArray ());
		// Dropped so the next checkCards or addChoosenCard starts a new list.
		choosenCardList = null;
		refreshCardsView ();
		isPass = false;
		isSelfTurn = false;
		// Recorded so checkCards on the other seats can compare against this play and its side.
		gmManager.lastDropPlayer = this;
		CancelInvoke ("dropCard");
		// Warns when two cards or one card remain after the drop.
		if (cardsList.Count == 2) {
			msManager.playEffectMusic ("left2", false);
		}
		if (cardsList.Count == 1) {
			msManager.playEffectMusic ("left1", false);
		}
	}

	// 针对list现在的牌，通过牌堆遍历出一个出牌类型
	public bool checkCards (List<PokerCard> choosenCards)
	{
		// Ascending order matters: every lookup below takes the earlier copies of a value from the
		// positions just before a card in cardsList. That works because dropCard passes cardsList
		// itself as choosenCards.
		choosenCards.Sort ();
		choosenCardList = new List<PokerCard> ();
		Player lastDropPlayer = gmManager.lastDropPlayer;
		// Holds back when this seat and the last player are both without isDizhu, the last player
		// did not pass, its play has a compare value above 9, and this hand still has more than
		// three cards. For example, a partner's single of value 12 goes unbeaten while this seat
		// holds five cards.
		if (lastDropPlayer != null && !isDizhu && !lastDropPlayer.isDizhu && lastDropPlayer.playerIndex != playerIndex &&
		    !lastDropPlayer.isPass && gmManager.lastDropCompareValue > 9 && cardsList.Count > 3) {
			return false;
		}
		if (choosenCards == null || choosenCards.Count == 0) {
			return false;
		}

		// list[k] gets the (k+1)th copy of each value. For a sorted hand 3,3,3,5,7,7 the pass
		// below gives list[0] = 3,5,7, list[1] = 3,7, list[2] = 3 and an empty list[3]. Each layer
		// stays ascending, and a card in list[k] has its k earlier copies right before it in
		// cardsList.
		List<PokerCard>[] list = new List<PokerCard>[4];
		list [0] = new List<PokerCard> ();
		list [1] = new List<PokerCard> ();
		list [2] = new List<PokerCard> ();
		list [3] = new List<PokerCard> ();
		int index = 0;
		for (int i = 0; i < choosenCards.Count; i++) {
			list [index].Add (choosenCards [i]);
			if (i < choosenCards.Count - 1) {
				if (choosenCards [i + 1].cardCompareValue == choosenCards [i].cardCompareValue) {
					index++;
				} else {
					index = 0;
				}
			}
		}
		// Local copies of the table state. A failed search rewrites them to move down the chain;
		// gmManager is written only when a play is found.
		DropCardKind lastDriopKind = gmManager.lastDriopKind;
		int lastDropCompareValue = gmManager.lastDropCompareValue;
		// On a free lead the kind depends on how many copies the lowest value has, found by
		// checking whether list[1] and list[2] start with that value. With 4,4,6 the loop stops at
		// i = 2 and a pair is led. Compare value 1 lets any card qualify.
		if (lastDriopKind == DropCardKind._bukejue) {
			int i = 1;
			for (; i < 3; i++) {
				if (list [i].Count <= 0 || list [i] [0].cardCompareValue != list [0] [0].cardCompareValue) {
					break;
				}
			}
			switch (i) {
			case 1:
				lastDriopKind = DropCardKind._danzhang;
				break;
			case 2:
				lastDriopKind = DropCardKind._duizi;
				break;
			case 3:
				lastDriopKind = DropCardKind._3daidanzhang;
				break;
			}
			lastDropCompareValue = 1;
		}
		////// 如果出牌是4带2对
		if (lastDriopKind == DropCardKind._4dai2dui && list [3].Count > 0) {
			foreach (PokerCard card in list[3]) {
				if (card.cardCompareValue > lastDropCompareValue && list [1].Count > 2) {
					int index1 = cardsList.IndexOf (card);
					choosenCardList.Add (cardsList [index1]);
					choosenCardList.Add (cardsList [index1 - 1]);
					choosenCardList.Add (cardsList [index1 - 2]);
					choosenCardList.Add (cardsList [index1 - 3]);
					list [1].Remove (cardsList [index1 - 2]);

					index1 = cardsList.IndexOf (list [1] [0]);
					choosenCardList.Add (cardsList [index1]);
					choosenCardList.Add (cardsList [index1 - 1]);

					index1 = cardsList.IndexOf (list [1] [1]);
					choosenCardList.Add (cardsList [index1]);
					choosenCardList.Add (cardsList [index1 - 1]);

					ptManager.showEffect ("4带2对");
					msManager.playEffectMusic ("4dai2dui", false);

					gmManager.lastDropCompareValue = card.cardCompareValue;
					gmManager.lastDriopKind = DropCardKind._4dai2dui;
					return true;
				}
			}
			// When nothing matches and the last player is on the other side, the search moves on
			// to quads of any value, while a partner's play is left alone. The later blocks take
			// the same step.
			if (gmManager.lastDropPlayer.isDizhu != isDizhu) {
				lastDriopKind = DropCardKind._4zhangzhadan;
				lastDropCompareValue = 1;
			}
		}

		if (lastDriopKind == DropCardKind._4dai2zhang) {
			foreach (PokerCard card in list[3]) {
				if (card.cardCompareValue > lastDropCompareValue && list [0].Count > 2) {
					int index2 = cardsList.IndexOf (card);
					choosenCardList.Add (cardsList [index2]);
					choosenCardList.Add (cardsList [index2 - 1]);
					choosenCardList.Add (cardsList [index2 - 2]);
					choosenCardList.Add (cardsList [index2 - 3]);
					// Here the quad's first copy leaves list[0], so the two added singles are the
					// two lowest other values.
					list [0].Remove (cardsList [index2 - 3]);

					index2 = cardsList.IndexOf (list [0] [0]);
					choosenCardList.Add (cardsList [index2]);

					index2 = cardsList.IndexOf (list [0] [1]);
					choosenCardList.Add (cardsList [index2]);

					ptManager.showEffect ("4带2张");
					msManager.playEffectMusic ("4dai2", false);

					gmManager.lastDropCompareValue = card.cardCompareValue;
					gmManager.lastDriopKind = DropCardKind._4dai2zhang;
					return true;
				}
			}
			if (gmManager.lastDropPlayer.isDizhu != isDizhu) {
				lastDriopKind = DropCardKind._4zhangzhadan;
				lastDropCompareValue = 1;
			}
		}

		// These plays are not searched for; against the other side they can only be answered with
		// a quad or beyond.
		if (lastDriopKind == DropCardKind._feijidaiduizi) {
			if (gmManager.lastDropPlayer.isDizhu != isDizhu) {
				lastDriopKind = DropCardKind._4zhangzhadan;
				lastDropCompareValue = 1;
			}
		}

		if (lastDriopKind == DropCardKind._feijidaidanzhang) {
			if (gmManager.lastDropPlayer.isDizhu != isDizhu) {
				lastDriopKind = DropCardKind._4zhangzhadan;
				lastDropCompareValue = 1;
			}
		}

		if (lastDriopKind == DropCardKind._3daidanzhang && list [2].Count > 0) {
			foreach (PokerCard card in list [2]) {
				// list[0].Count > 1 ensures that one other value remains to attach after the
				// triple's first copy is removed from list[0].
				if (card.cardCompareValue > lastDropCompareValue && list [0].Count > 1) {
					int index1 = cardsList.IndexOf (card);
					choosenCardList.Add (cardsList [index1]);
					choosenCardList.Add (cardsList [index1 - 1]);
					choosenCardList.Add (cardsList [index1 - 2]);
					list [0].Remove (cardsList [index1 - 2]);
					index1 = cardsList.IndexOf (list [0] [0]);
					choosenCardList.Add (cardsList [index1]);
					ptManager.showEffect ("3带1个");
					msManager.playEffectMusic ("3dai1", false);

					gmManager.lastDropCompareValue = card.cardCompareValue;
					gmManager.lastDriopKind = DropCardKind._3daidanzhang;
					return true;
				}
			}
			// On a free lead, a failed triple with a single falls through to a triple with a pair,
			// and from there to a bare triple.
			if (gmManager.lastDriopKind == DropCardKind._bukejue) {
				lastDriopKind = DropCardKind._3dai1dui;
			}
			if (gmManager.lastDropPlayer.isDizhu != isDizhu) {
				lastDriopKind = DropCardKind._4zhangzhadan;
				lastDropCompareValue = 1;
			}
		}


		if (lastDriopKind == DropCardKind._3dai1dui && list [2].Count > 0) {
			foreach (PokerCard card in list [2]) {
				if (card.cardCompareValue > lastDropCompareValue && list [1].Count > 1) {
					int index1 = cardsList.IndexOf (card);
					choosenCardList.Add (cardsList [index1]);
					choosenCardList.Add (cardsList [index1 - 1]);
					choosenCardList.Add (cardsList [index1 - 2]);
					// Removes the triple's second copy so that list[1][0] names a different value
					// to attach as the pair.
					list [1].Remove (cardsList [index1 - 1]);

					index1 = cardsList.IndexOf (list [1] [0]);
					choosenCardList.Add (cardsList [index1]);
					choosenCardList.Add (cardsList [index1 - 1]);
					ptManager.showEffect ("3带1对");
					msManager.playEffectMusic ("3dai1dui", false);

					gmManager.lastDropCompareValue = card.cardCompareValue;
					gmManager.lastDriopKind = DropCardKind._3dai1dui;
					return true;
				}
			}
			if (gmManager.lastDriopKind == DropCardKind._bukejue) {
				lastDriopKind = DropCardKind._3budai;
			}
			if (gmManager.lastDropPlayer.isDizhu != isDizhu) {
				lastDriopKind = DropCardKind._4zhangzhadan;
				lastDropCompareValue = 1;
			}
		}

		if (lastDriopKind == DropCardKind._3budai && list [2].Count > 0) {
			foreach (PokerCard card in list [2]) {
				// The bare triple needs no extra cards; its cardSymbol picks both the text and the
				// sound.
				if (card.cardCompareValue > lastDropCompareValue) {
					int index1 = cardsList.IndexOf (card);
					choosenCardList.Add (cardsList [index1]);
					ptManager.showEffect ("3个" + cardsList [index1].cardSymbol);
					msManager.playEffectMusic ("3ge" + cardsList [index1].cardSymbol, false);

					choosenCardList.Add (cardsList [index1 - 1]);
					choosenCardList.Add (cardsList [index1 - 2]);
					gmManager.lastDropCompareValue = card.cardCompareValue;
					gmManager.lastDriopKind = DropCardKind._3budai;
					return true;
				}
			}
			if (gmManager.lastDropPlayer.isDizhu != isDizhu) {
				lastDriopKind = DropCardKind._4zhangzhadan;
				lastDropCompareValue = 1;
			}
		}

		if (lastDriopKind == DropCardKind._liandui) {
			int count = 1;
			int i = 0;
			// Number of pairs in the last play: 6 cards give 3 pairs. The scan looks for that many
			// consecutive values in list[1], the last of them beating the last play.
			int numCount = gmManager.lastDropCards.Length / 2;
			// Example: the last play is three pairs with compare value 4, and list[1] = 4,5,6,7.
			// count reaches 3 at i = 2, but list[1][0] = 4 does not beat 4. The loop ends at i = 3
			// with count 4, and the check below finds list[1][1] = 5 > 4, so pairs 7,6,5 are
			// taken. The check at the top of each step only covers runs ending before the last
			// card; the check after the loop covers that one.
			for (; i < list[1].Count - 1; i++) {
				if (count >= numCount && list[1][i - numCount + 1].cardCompareValue > lastDropCompareValue) {
					break;
				}
				if (list[1][i].cardCompareValue + 1 == list[1][i + 1].cardCompareValue) {
					count++;
				} else {
					count = 1;
				}
			}
			// The run's lowest value is its compare value. Each pair is then taken as its second copy
			// and the copy before it, from the highest pair down.
			if (count >= numCount && list[1][i - numCount + 1].cardCompareValue > lastDropCompareValue) {
				int dropCompareValue = list[1][i - numCount + 1].cardCompareValue;
				for (int j = 0; j < numCount; j++) {
					int index1 = cardsList.IndexOf (list [1] [i - j]);
					choosenCardList.Add (cardsList [index1]);
					choosenCardList.Add (cardsList [index1 - 1]);
				}

				gmManager.lastDropCompareValue = dropCompareValue;
				gmManager.lastDriopKind = DropCardKind._liandui;
				ptManager.showEffect ("连对");
				msManager.playEffectMusic ("liandui", false);
				efManager.PlayEffect ("liandui");
				return true;
			}
			if (gmManager.lastDropPlayer.isDizhu != isDizhu) {
				lastDriopKind = DropCardKind._4zhangzhadan;
				lastDropCompareValue = 1;
			}
		}

		if (lastDriopKind == DropCardKind._shunzi) {
			int count = 1;
			int i = 0;
			int numCount = gmManager.lastDropCards.Length;
			// Too few values for the straight: a partner's play is let be, the other side's goes on
			// to bombs.
			if (list [0].Count < numCount && gmManager.lastDropPlayer.isDizhu == isDizhu) {
				return false;
			}
			for (; i < list[0].Count - 1; i++) {
				if (count >= numCount && list[0][i - numCount + 1].cardCompareValue > lastDropCompareValue) {
					break;
				}
				if (list[0][i].cardCompareValue + 1 == list[0][i + 1].cardCompareValue) {
					count++;
				} else {
					count = 1;
				}
			}
			// Same scan as for the pairs, over one copy per value; the cards come straight from
			// list[0], highest first.
			if (count >= numCount && list[0][i - numCount + 1].cardCompareValue > lastDropCompareValue) {
				for (int j = 0; j < numCount; j++) {
					choosenCardList.Add (list [0] [i - j]);
				}
				ptManager.showEffect ("顺子");
				msManager.playEffectMusic ("shunzi", false);
				efManager.PlayEffect ("shunzi");

				gmManager.lastDropCompareValue = list[0][i - numCount + 1].cardCompareValue;
				gmManager.lastDriopKind = DropCardKind._shunzi;
				return true;
			}
			if (gmManager.lastDropPlayer.isDizhu != isDizhu) {
				lastDriopKind = DropCardKind._4zhangzhadan;
				lastDropCompareValue = 1;
			}
		}

		if (lastDriopKind == DropCardKind._4zhangzhadan && list [3].Count > 0) {
			foreach (PokerCard card in list[3]) {
				// Quads are tried lowest value first, so the smallest one that beats the last play
				// is used. On failure, a play from the other side moves on to the pair of values
				// 17 and 19.
				if (card.cardCompareValue > lastDropCompareValue) {
					int index1 = cardsList.IndexOf (card);
					choosenCardList.Add (cardsList [index1]);
					ptManager.showEffect ("炸弹");
					msManager.playEffectMusic ("zhadan", false);
					choosenCardList.Add (cardsList [index1 - 1]);
					choosenCardList.Add (cardsList [index1 - 2]);
					choosenCardList.Add (cardsList [index1 - 3]);

					gmManager.lastDropCompareValue = card.cardCompareValue;
					gmManager.lastDriopKind = DropCardKind._4zhangzhadan;
					return true;
				}
			}
			if (gmManager.lastDropPlayer.isDizhu != isDizhu) {
				lastDriopKind = DropCardKind._shuangwangzha;
				lastDropCompareValue = 1;
			}
		}

		if (lastDriopKind == DropCardKind._shuangwangzha) {
			// Looks for one card of value 17 and one of value 19 among the distinct values. No
			// compare value is written to gmManager here.
			PokerCard card1 = isListContainsCompareValue (list[0], 17);
			PokerCard card2 = isListContainsCompareValue (list[0], 19);
			if (card1 != null && card2 != null) {
				choosenCardList.Add (card2);
				choosenCardList.Add (card1);
				ptManager.showEffect ("王炸");
				msManager.playEffectMusic ("zhadan", false);
				gmManager.lastDriopKind = DropCardKind._shuangwangzha;
				return true;
			}
		}

		// Pairs and singles come after the bomb blocks, so when they fail the method returns false
		// without trying any bomb.
		if (lastDriopKind == DropCardKind._duizi) {
			if (list [1].Count > 0) {
				foreach (PokerCard card in list[1]) {
					// The lowest second copy above the last value wins, together with the copy
					// just before it.
					if (card.cardCompareValue > lastDropCompareValue) {
						int index1 = cardsList.IndexOf (card);
						choosenCardList.Add (cardsList [index1]);
						choosenCardList.Add (cardsList [index1 - 1]);
						ptManager.showEffect ("一对" + cardsList [index1].cardSymbol);
						msManager.playEffectMusic ("dui" + cardsList [index1].cardSymbol, false);

						gmManager.lastDropCompareValue = cardsList[index1].cardCompareValue;
						gmManager.lastDriopKind = DropCardKind._duizi;
						return true;
					}
				}
			}
			return false;
		}

		if (lastDriopKind == DropCardKind._danzhang) {
			if (list [0].Count > 0) {
				foreach (PokerCard card in list[0]) {
					if (card.cardCompareValue > lastDropCompareValue) {
						// With more than five cards, a value that also has a second copy is
						// skipped so a pair is not broken. After an 8, a hand holding 9,9,10 plays
						// the 10.
						if (cardsList.Count > 5 && isListContainsCompareValue (list [1], card.cardCompareValue) != null) {
							continue;
						}
						int index1 = cardsList.IndexOf (card);
						choosenCardList.Add (cardsList [index1]);
						ptManager.showEffect ("一个" + cardsList [index1].cardSymbol);
						msManager.playEffectMusic ("yige" + cardsList [index1].cardSymbol, false);

						gmManager.lastDropCompareValue = cardsList[index1].cardCompareValue;
						gmManager.lastDriopKind = DropCardKind._danzhang;
						return true;
					}
				}
			}
			return false;
		}
		return false;
	}

	public override void pass ()
	{
		base.pass ();
		// The base call advances the turn; cancelling here stops the delayed dropCard from firing
		// for this seat later.
		CancelInvoke ("dropCard");
	}

	public override void myTurnToQiangdizhu ()
	{
		base.myTurnToQiangdizhu ();
		// The decision comes after two seconds, inside the five-second limit shown by the timer.
		gmManager.showTimeLeft (5, new TimeOutDelegate (QiangdizhuTimeOut), timeCountPos);
		Invoke ("invokeQiangdizhu", 2);
	}

	public override void QiangdizhuTimeOut ()
	{
		base.QiangdizhuTimeOut ();
		// A bidding timeout always declines.
		isQiangdizhu (false);
	}

	public void invokeQiangdizhu ()
	{
		cardsList.Sort ();
		int bigCardScore = 0;
		// Scans down from the highest card. Each card of value 15 or more adds value - 14, and the
		// scan stops at the first card below 15. Values 17 and 16 give 3 + 2 = 5.
		for (int i = cardsList.Count - 1; i >= 0; i--) {
			if (cardsList [i].cardCompareValue >= 15) {
				bigCardScore += cardsList [i].cardCompareValue - 14;
			} else {
				break;
			}
		}
		// With a score of 3 or more the bid is a coin flip, since Random.Range(0, 2) returns 0 or
		// 1. Below 3 it always declines.
		if (bigCardScore >= 3) {
			isQiangdizhu (UnityEngine.Random.Range (0, 2) == 0 ? true : false);
		} else {
			isQiangdizhu (false);
		}
	}

	public override void isQiangdizhu (bool _isDizhu)
	{
		base.isQiangdizhu (_isDizhu);
	}




}
