/*
 * Runs the seven-step doubling board. Each Show wraps a child named Show0 to Show6 and displays
 * that step's stake. The board hides every step while the player has no win. Otherwise it reveals
 * the step just reached and refreshes the pass-prize label.
 */
using UnityEngine;

namespace GARSARA.Poker
{
	public class BlueboardDouble
	{
		public class Show
		{
			public Transform transform;
			public Animator animator;
			public UILabel label;
			public Transform arrow;

			private int id;
			private AutoTwinkle mTwinkle;

			public Show(Transform tran)
			{
				transform=tran;
				animator=tran.GetComponent<Animator>();
				// id is whatever follows "Show" in the transform name, so "Show3" gives 3. Any
				// other leftover text makes int.Parse throw.
				id=int.Parse(tran.name.Replace("Show",string.Empty));
			}

			public void Init()
			{
				transform.gameObject.SetActive(false);
			}

			public void ShowHint()
			{
				if(!transform.gameObject.activeInHierarchy)
				{
					transform.gameObject.SetActive(true);
				}
			}

			/// <summary>
			/// label and arrow are public and are not set by the constructor, so whoever builds a
			/// Show must assign them before calling these state methods.
			/// </summary>
			public void SetLast()
			{
				animator.Play("last");
				label.color=Color.red;
				arrow.gameObject.SetActive(false);
				mTwinkle.twinkle=false;
			}

			public void SetIdle()
			{
				animator.Play("idle");
				label.color=Color.red;
				arrow.gameObject.SetActive(false);
				mTwinkle.twinkle=false;
			}

			public void SetNext()
			{
				animator.Play("next");
				label.color=Color.red;
				arrow.gameObject.SetActive(true);
				mTwinkle.twinkle=true;
			}

			public void SetLater()
			{
				animator.Play("next");
				label.color=Color.gray;
				arrow.gameObject.SetActive(false);
				mTwinkle.twinkle=false;
			}
			
			public void Update(int win)
			{
				// Each step doubles the stake, so win 50 at id 3 shows 50 × 2³ = 400. Mathf.Pow
				// returns a float, so the float's text is what gets shown.
				label.text=(win*Mathf.Pow(2,id)).ToString();
			}
		}

		public Transform transform {get;set;}
		public Show[] show=new Show[7];
		public UILabel passPrize;

		public BlueboardDouble(Transform tran)
		{
			transform=tran;

			for(int i=0;i<show.Length;i++)
			{
				show[i]=new Show(tran.Find("Show"+i));
			}

			passPrize=tran.Find("PassPrize").GetComponent<UILabel>();
		}

		public void Update(int index,int win)
		{
			// The reset depends on LibAlg.player.win alone; the win argument is not read anywhere
			// in this method.
			if(LibAlg.player.win==0)
			{
				for(int i=0;i<show.Length;i++)
				{
					show[i].Init();
				}
				return;
			}

			// index counts reached steps from 1, so index 1 reveals Show0 and index 0 reveals
			// nothing. Steps already revealed stay visible.
			if(index>0)
			{
				show[index-1].ShowHint();
			}

			passPrize.text=LibAlg.player.passPrize.ToString();
		}

		public void Init()
		{
			for(int i=0;i<show.Length;i++)
			{
				show[i].Init();
			}
		}
	}
}
