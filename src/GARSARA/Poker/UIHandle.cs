/*
 * Runs one player's seat UI. Start reads the seat number from this object's name, finds the
 * matching ATT_Player and shared scene objects, and builds a normal paytable and a doubling board
 * from its children. Update compares cached score, bet and win with the player each frame and
 * rewrites a label only when its value changes; a bet change also refreshes the paytable.
 * ShowNormal and ShowDouble switch between the two boards, and the LibAlg sit and double events
 * refresh the doubling board. A pool created under this object backs the spawn helpers.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace GARSARA.Poker
{
	public class UIHandle : Spawn
	{
		/// <summary>
		/// These start at -1 so the first Update sees a difference and fills the labels even when
		/// the values are 0.
		/// </summary>
		protected int mScore=-1;
		protected int mBet=-1;
		protected int mWin=-1;

		protected ViewManager mViewManager;
		protected ToolsCameraMain mCameraMain;
		protected ToolsCameraNGUI mCameraNGUI;
		protected AudioHandle mAudioHandle;

		protected ATT_Player mPlayer;

		protected Transform mTips;
		protected UILabel mUIScore;
		protected UILabel mUIBet;
		protected UILabel mUIWin;
		protected UILabel warnMessage;
		protected BlueboardNormal mNormal;
		protected BlueboardDouble mDouble;
		public BlueboardNormal normal{get{return mNormal;}}
		public BlueboardDouble doubl{get{return mDouble;}}
		
		private int mId;

		public ATT_Player player{get{return mPlayer;}}
		
		public int id{get{return mId;}}
		
		void Start()
		{
			InitUI();

			// An object named "Player2" gets id 2.
			mId=int.Parse(transform.name.Replace("Player",string.Empty));
			
			mViewManager=transform.root.GetComponent<ViewManager>();
			mCameraMain=transform.root.Find("Main Camera").GetComponent<ToolsCameraMain>();
			mCameraNGUI=transform.parent.Find("Camera").GetComponent<ToolsCameraNGUI>();
			mAudioHandle=transform.root.Find("AudioHandle").GetComponent<AudioHandle>();
			// The ATT_Player is the child of the root's Player object that has this object's name,
			// which ties each seat UI to its player.
			mPlayer=transform.root.Find("Player").Find(transform.name).GetComponent<ATT_Player>();

			mUIScore=transform.Find("Score").GetComponent<UILabel>();
			mUIBet=transform.Find("Bet").GetComponent<UILabel>();
			mUIWin=transform.Find("Win").GetComponent<UILabel>();
			mTips=transform.Find("Tips");
			
			mNormal=new BlueboardNormal(transform.Find("BlueboardNormal"));
			// This child is spelled with a capital B, "BlueBoardDouble", unlike "BlueboardNormal".
			mDouble=new BlueboardDouble(transform.Find("BlueBoardDouble"));
			
			player.ShowLogoImmediate();


			warnMessage = transform.Find("warnMessage").GetComponent< UILabel >();

			LibAlg.onSit+=OnSit;
			LibAlg.onDouType+=OnDouType;
			LibAlg.onDouOpen+=OnDouOpen;
		}
		void Update()
		{
			if(mScore!=mPlayer.score)
			{
				mScore=mPlayer.score;
				mUIScore.text=mScore.ToString();
			}

			if(mBet!=mPlayer.bet)
			{
				mBet=mPlayer.bet;
				mUIBet.text=mBet.ToString();

				mNormal.Update(mBet);
			}
			
			if(mWin!=mPlayer.win)
			{
				mWin=mPlayer.win;
				mUIWin.text=mWin.ToString();
			}
		}

		private void InitUI()
		{
			// The pool is named after this object plus "UI" (for example "Player2UI") and kept at
			// unit scale.
			pool=CreatePool(transform.name+"UI");
			pool.matchPoolScale=true;
			pool.transform.localScale=Vector3.one;
		}

		#region service

		public bool GetActive(Transform instance)
		{
			// A null instance counts as not spawned.
			if(instance==null)
			{
				return false;
			}

			return pool.IsSpawned(instance);
		}

		/// <summary>
		/// Yields one frame at a time until the pool no longer holds the instance; a null instance
		/// ends at once.
		/// </summary>
		public IEnumerator WaitForInactive(Transform instance)
		{
			while(GetActive(instance))
			{
				yield return null;
			}
		}

		public void Stop(Transform instance)
		{
			// Despawns only what the pool still holds, so a second Stop on the same instance does
			// nothing.
			if(pool.IsSpawned(instance))
			{
				pool.Despawn(instance);
			}
		}
		#endregion
		
		private void HideAll()
		{
			mNormal.transform.gameObject.SetActive(false);
			mDouble.transform.gameObject.SetActive(false);
		}
		
		public void ShowNormal()
		{
			AudioHandle.instance.SetMinusBG(false);
			AudioHandle.instance.SwitchBG(false);

			UIEfftect.instence.HideFireBig();

			HideAll();
			
			// The doubling steps are hidden before the normal board is shown and reset.
			mDouble.Init();
			
			mNormal.transform.gameObject.SetActive(true);
			mNormal.Init();
		}
		
		public void ShowDouble()
		{
			AudioHandle.instance.SwitchBG(true);
			normal.transform.gameObject.SetActive(false);
			mDouble.transform.gameObject.SetActive(true);
		}

		void OnSit()
		{
			// All three events refresh the board the same way, passing doubleTimes as the reached
			// step.
			mDouble.Update(player.doubleTimes,player.normalWin);
		}

		void OnDouType()
		{
			mDouble.Update(player.doubleTimes,player.normalWin);
		}

		void OnDouOpen()
		{
			mDouble.Update(player.doubleTimes,player.normalWin);
		}

		/// <summary>
		/// Scrolls the message from local x 700 toward x = world x − 1400 − 37 per character,
		/// taking (length + 46) × 0.2 s and looping forever. For example, 10 characters take 11.2
		/// s. A new message replaces the running tween; an empty one kills it.
		/// </summary>
		public void ShowWarnMessage(string message)
		{
			warnMessage.text = message;

			warnMessage.transform.localPosition = new Vector3(700,warnMessage.transform.localPosition.y, warnMessage.transform.localPosition.z);
			warnMessage.color = UnityEngine.Color.green;

			// Position and colour are reset even for an empty message; only the tween depends on
			// the text.
			if(message != string.Empty)
			{
				int length = message.Length;
				float posFinal = warnMessage.transform.position.x - 1400 - length * 37;
				if(tween != null)
				tween.Kill();
				tween = DOTween.To(()=> warnMessage.transform.localPosition,x=>warnMessage.transform.localPosition=x,new Vector3(posFinal,warnMessage.transform.localPosition.y,warnMessage.transform.localPosition.z),(length + 46) * 0.2f);
				tween.loops = -1;
			}
			else
			{
				if(tween != null)
				tween.Kill();
			}
		}

		private DG.Tweening.Tweener tween;
		private void OOnGUI()
		{
			if(GUILayout.Button("走"))
			{
				if(warnMessage.text == string.Empty)
				{
					ShowWarnMessage("就哈的风景爱上对方拉萨党纪国法卡积分换");
				}
				else
				{
					ShowWarnMessage(string.Empty);
				}
			}
		}
	}
}
