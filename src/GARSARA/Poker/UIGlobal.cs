/*
 * Runs the table-wide header and settings UI. Awake caches the user labels; Start builds a UIEvent
 * over this object's children, wires its buttons, toggles and LibAlg events, then opens the
 * score-transfer dialog at once. The three dialogs are mutually exclusive, because each opener
 * calls HideAllDialog first. Coin and score text refreshes whenever LibAlg reports a sit or a
 * transfer, and the sound toggles write to LibAlg.run and swap their sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace GARSARA.Poker
{	
	/// <summary>
	/// 全局UI,包括信息栏,等
	/// </summary>
	public class UIGlobal : Spawn
	{
		protected ViewManager mViewManager;
		protected AlgConf mRun;

		protected UILabel mTips;

		protected UIEvent mEvent;
		private UILabel mNickname;
		private UILabel mCoin;


		private void Awake()
		{
			// Awake runs before Start, so these labels exist before any handler registered in
			// EventRegister can fire.
			mNickname = transform.Find("UISetting/User/Name").GetComponent< UILabel >();
			mCoin = transform.Find("UISetting/User/Coins/Label").GetComponent< UILabel >();
		}
		
		private void Start()
		{
			mViewManager=transform.root.GetComponent<ViewManager>();
			mRun=mViewManager.run;

			mEvent=new UIEvent(transform);
			
			mTips=transform.Find("Tips").GetComponent<UILabel>();

			EventRegister();

			// Opening the score dialog here also fills its labels with the current coin and score.
			EventUISettingGetScore();

			ATT_Player.underControlled.uiGlobal = this;
			// Reads the toggles through mEvent, so it has to follow the UIEvent construction
			// above.
			SetSetingSprite();
		}
		
		void Update()
		{
			if(Input.GetKeyDown(KeyCode.B))
			{
			}
		}

		IEnumerator ShowTips()
		{
			while(true)
			{
				yield return new WaitForSeconds(0.5f);
			}
		}

		private void EventRegister()
		{
			mEvent.uiSettingGetScore.onClick.Add(new EventDelegate(EventUISettingGetScore));
			mEvent.uiSettingSet.onClick.Add(new EventDelegate(EventUISettingSet));
			mEvent.uiSettingBack.onClick.Add(new EventDelegate(EventUISettingBack));
			
			mEvent.uidGetScorePush.onClick.Add(new EventDelegate(EventUIDGetScorePush));
			mEvent.uidGetScorePull.onClick.Add(new EventDelegate(EventUIDGetScorePull));
			
			mEvent.uidSettingSoundEffect.onChange.Add(new EventDelegate(EventUIDSettingSoundEffect));
			mEvent.uidSettingBGM.onChange.Add(new EventDelegate(EventUIDSettingBGM));
			
			mEvent.uidBackOk.onClick.Add(new EventDelegate(EventUIDBackOk));
			mEvent.uidBackCancel.onClick.Add(new EventDelegate(EventUIDBackCancel));

			// EventUIDGetScoreUpdate writes LibAlg.player.nickname, then this line overwrites it
			// with LibAlg.run.nickname, so the run value is the one shown.
			LibAlg.onSit+=() => 
			{
				EventUIDGetScoreUpdate();
				mNickname.text = LibAlg.run.nickname.ToString();
			};
			LibAlg.onCoinToScore+=EventUIDGetScoreUpdate;
			LibAlg.onScoreToCoin+=EventUIDGetScoreUpdate;
		}
		
		/// EventUISetting
		private void EventUISettingGetScore()
		{
			HideAllDialog();
			mEvent.uidGetScore.gameObject.SetActive(true);
			
			EventUIDGetScoreUpdate();
		}
		
		private void EventUISettingSet()
		{
			HideAllDialog();
			mEvent.uidSetting.gameObject.SetActive(true);
			
			// Loads the stored BGM and sound-effect flags into the toggles, then matches the
			// sprites to them.
			mEvent.uidSettingBGM.value=LibAlg.run.bgm;
			mEvent.uidSettingSoundEffect.value=LibAlg.run.se;
			SetSetingSprite();
		}
		
		private void EventUISettingBack()
		{
			HideAllDialog();
			mEvent.uidBack.gameObject.SetActive(true);
		}
		
		private void HideAllDialog()
		{
			mEvent.uidGetScore.gameObject.SetActive(false);
			mEvent.uidSetting.gameObject.SetActive(false);
			mEvent.uidBack.gameObject.SetActive(false);
		}

		/// <summary>
		/// Only the get-score and settings buttons change; the back button stays usable.
		/// </summary>
		public void SetHideButtonActive(bool enabled)
		{
			mEvent.uiSettingGetScore.isEnabled=enabled;
			mEvent.uiSettingSet.isEnabled=enabled;
		}
		
		/// EventUIDGetScore
		private void EventUIDGetScorePush()
		{
			// Push and Pull only send requests. The labels update later, when LibAlg raises
			// onScoreToCoin or onCoinToScore.
			LibAlg.SendScoreToCoin();
		}
		
		private void EventUIDGetScorePull()
		{
			LibAlg.SendCoinToScore();
		}
		
		private void EventUIDGetScoreUpdate()
		{
			mEvent.uidGetScoreCoin.text=LibAlg.run.coin.ToString();
			mEvent.uidGetScoreScore.text=LibAlg.run.score.ToString();
			mNickname.text = LibAlg.player.nickname;
			mCoin.text = LibAlg.run.coin.ToString();
		}
		
		private void EventUIDGetScoreActive(bool active)
		{
			if(active)
			{
			}
		}
		
		/// EventUIDSetting
		private void EventUIDSettingSoundEffect()
		{
			LibAlg.run.SetSE(mEvent.uidSettingSoundEffect.value);

			SetSetingSprite();
		}
		
		private void EventUIDSettingBGM()
		{
			LibAlg.run.SetBGM(mEvent.uidSettingBGM.value);
			SetSetingSprite();
		}
		public UnityEngine.Sprite openSpr;
		public UnityEngine.Sprite CloseSpr;
		void SetSetingSprite()
		{
			// A toggle that is on shows openSpr and one that is off shows CloseSpr; both are
			// public fields.
			mEvent.uidSettingSoundEffect.GetComponent<UI2DSprite>().sprite2D	=  mEvent.uidSettingSoundEffect.value ? openSpr : CloseSpr;
			mEvent.uidSettingBGM.GetComponent<UI2DSprite>().sprite2D = mEvent.uidSettingBGM.value ? openSpr : CloseSpr;
		}
		
		/// EventUIDBack
		private void EventUIDBackOk()
		{
			// Notifies LibAlg and LocalTest before loading the scene named exitGame.
			LibAlg.ApplicationQuit();
			LocalTest.instence.ExitGame();
			Application.LoadLevel("exitGame");
		}
		/// <summary>
		/// Cancel only closes the dialogs and sends nothing.
		/// </summary>
		private void EventUIDBackCancel()
		{
			HideAllDialog();
		}
	}
}
