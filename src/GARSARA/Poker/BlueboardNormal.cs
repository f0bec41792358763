/*
 * Builds the normal-round paytable from a UI hierarchy. A Bonus panel holds the jackpot labels,
 * and one Item row per winning hand carries big, middle and small payout labels. Update rewrites
 * every payout as the bet times a fixed multiplier and copies the jackpot amounts from
 * LibAlg.player. ShowWin tints the winning row and one payout column yellow, and Init turns them
 * back to white. Rows are found through a static list that each Item constructor appends to, so
 * that list is shared by every board built.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GARSARA.Poker
{
	/// <summary>
	/// 正常竞猜牌局
	/// </summary>
	public class BlueboardNormal
	{
		public class Bonus
		{
			public Transform transform;
			public UILabel ratio;
			public UILabel FiveOfAKind;
			public UILabel RoyalFlush;
			public UILabel StrFlush;
			public UILabel FourOfAKind;

			/// <summary>
			/// Each path must exist under tran, because Find returns null and the GetComponent call
			/// on it then throws.
			/// </summary>
			public Bonus(Transform tran)
			{
				transform=tran;
				ratio=tran.Find("Ratio/Label").GetComponent<UILabel>();
				FiveOfAKind=tran.Find("FiveOfAKind").GetComponent<UILabel>();
				RoyalFlush=tran.Find("RoyalFlush").GetComponent<UILabel>();
				StrFlush=tran.Find("StrFlush").GetComponent<UILabel>();
				FourOfAKind=tran.Find("FourOfAKind").GetComponent<UILabel>();
			}
		}

		public class Item
		{
			/// <summary>
			/// Shared by all BlueboardNormal instances: after two boards are built it holds twenty
			/// rows, and Init and ShowWin walk all of them.
			/// </summary>
			public static List<Item> list=new List<Item>(10);

			public Transform transform {get;set;}
			public CardType type;
			public UISprite content;
			public UILabel big;
			public UILabel middle;
			public UILabel small;

			public Item(Transform tran,CardType type)
			{
				list.Add(this);

				transform=tran;
				this.type=type;
				content=tran.GetComponent<UISprite>();
				big=tran.Find("Big").GetComponent<UILabel>();
				middle=tran.Find("Middle").GetComponent<UILabel>();
				small=tran.Find("Small").GetComponent<UILabel>();
			}
		}

		public Transform transform {get;set;}
		public Bonus bonus;
		public Item FiveOfAKind;
		public Item RoyalFlush;
		public Item StrFlush;
		public Item FourOfAKind;
		public Item FullHouse;
		public Item Flush;
		public Item Straight;
		public Item ThrOfAKind;
		public Item TwoPairs;
		public Item SevBetter;

		public BlueboardNormal(Transform tran)
		{
			transform=tran;
			bonus=new Bonus(tran.Find("Bonus"));
			FiveOfAKind=new Item(tran.Find("Win/FiveOfAKind"),CardType.FiveOfAKind);
			RoyalFlush=new Item(tran.Find("Win/RoyalFlush"),CardType.RoyalFlush);
			StrFlush=new Item(tran.Find("Win/StrFlush"),CardType.StrFlush);
			FourOfAKind=new Item(tran.Find("Win/FourOfAKind"),CardType.FourOfAKind);
			FullHouse=new Item(tran.Find("Win/FullHouse"),CardType.FullHouse);
			Flush=new Item(tran.Find("Win/Flush"),CardType.Flush);
			Straight=new Item(tran.Find("Win/Straight"),CardType.Straight);
			ThrOfAKind=new Item(tran.Find("Win/ThrOfAKind"),CardType.ThrOfAKind);
			TwoPairs=new Item(tran.Find("Win/TwoPairs"),CardType.TwoPairs);
			SevBetter=new Item(tran.Find("Win/SevBetter"),CardType.SevBetter);
		}

		/// <summary>
		/// Linear search returns the first row of that type in the shared list, which is the first
		/// board's row when several boards exist. It returns null when no row matches.
		/// </summary>
		private Item GetItem(CardType type)
		{
			for(int i=0;i<Item.list.Count;i++)
			{
				if(Item.list[i].type==type)
				{
					return Item.list[i];
				}
			}
			return null;
		}

		public void Init()
		{
			// Win effects are cleared first; then every row in the shared list, including rows of
			// other boards, goes back to white.
			UIEfftect.instence.HideEffect();

			for(int i=0;i<Item.list.Count;i++)
			{
				Item.list[i].content.color=Color.white;
				Item.list[i].small.color=Color.white;
				Item.list[i].middle.color=Color.white;
				Item.list[i].big.color=Color.white;
			}
		}

		public void Update(int bet)
		{
			// The ratio label is capped to 0–80, but the payouts use the raw bet. A zero bet
			// counts as 1, so the table shows base payouts instead of zeros. For example, bet 5
			// gives FiveOfAKind 2500, 2000 and 1500.
			bonus.ratio.text=Mathf.Clamp(bet,0,80).ToString();

			if(bet==0)
			{
				bet=1;
			}

			bonus.FiveOfAKind.text=LibAlg.player.bonus5K.ToString();
			bonus.RoyalFlush.text=LibAlg.player.bonusRS.ToString();
			bonus.StrFlush.text=LibAlg.player.bonusSF.ToString();
			bonus.FourOfAKind.text=LibAlg.player.bonus4K.ToString();

			FiveOfAKind.big.text=(bet*500).ToString();
			FiveOfAKind.middle.text=(bet*400).ToString();
			FiveOfAKind.small.text=(bet*300).ToString();
			
			RoyalFlush.big.text=(bet*250).ToString();
			RoyalFlush.middle.text=(bet*200).ToString();
			RoyalFlush.small.text=(bet*150).ToString();
			
			StrFlush.big.text=(bet*140).ToString();
			StrFlush.middle.text=(bet*120).ToString();
			StrFlush.small.text=(bet*100).ToString();
			
			FourOfAKind.big.text=(bet*60).ToString();
			FourOfAKind.middle.text=(bet*50).ToString();
			FourOfAKind.small.text=(bet*40).ToString();
			
			FullHouse.big.text=(bet*12).ToString();
			FullHouse.middle.text=(bet*10).ToString();
			FullHouse.small.text=(bet*8).ToString();
			
			Flush.big.text=(bet*8).ToString();
			Flush.middle.text=(bet*7).ToString();
			Flush.small.text=(bet*6).ToString();
			
			Straight.big.text=(bet*6).ToString();
			Straight.middle.text=(bet*5).ToString();
			Straight.small.text=(bet*4).ToString();
			
			ThrOfAKind.big.text=(bet*3).ToString();
			ThrOfAKind.middle.text=(bet*3).ToString();
			ThrOfAKind.small.text=(bet*3).ToString();
			
			TwoPairs.big.text=(bet*2).ToString();
			TwoPairs.middle.text=(bet*2).ToString();
			TwoPairs.small.text=(bet*2).ToString();
			
			SevBetter.big.text=(bet*1).ToString();
			SevBetter.middle.text=(bet*1).ToString();
			SevBetter.small.text=(bet*1).ToString();
		}
		
		public void ShowWin(CardType type,int odds)
		{
			// HighCard is not a winning hand, so no effect plays and no row lights.
			if(type==CardType.HighCard)
			{
				return;
			}

			UIEfftect.instence.ShowWinfire(type);
			
			// Five kings (FiveBars) have no row of their own: they light the FiveOfAKind row.
			Item item=GetItem(type==CardType.FiveBars?CardType.FiveOfAKind:type);
			// GetItem returns null for a type that has no row, and this line then throws.
			item.content.color=Color.yellow;
			
			// odds picks the column: 0 small, 1 middle, 2 big, and any other value tints nothing.
			// The column is tinted on every row in the list, not just the winning one.
			for(int i=0;i<Item.list.Count;i++)
			{
				switch(odds)
				{
				case 0:
					Item.list[i].small.color=Color.yellow;
					break;
				case 1:
					Item.list[i].middle.color=Color.yellow;
					break;
				case 2:
					Item.list[i].big.color=Color.yellow;
					break;
				}
			}
		}

		/// <summary>
		/// Refreshes only the four jackpot labels and leaves the bet-based payouts as they are.
		/// </summary>
		public void UpdateWinPool()
		{
			bonus.FiveOfAKind.text=LibAlg.player.bonus5K.ToString();
			bonus.RoyalFlush.text=LibAlg.player.bonusRS.ToString();
			bonus.StrFlush.text=LibAlg.player.bonusSF.ToString();
			bonus.FourOfAKind.text=LibAlg.player.bonus4K.ToString();
		}
	}
}
