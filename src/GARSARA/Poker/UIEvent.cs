/*
 * Looks up the settings bar and its three dialogs under a given root and keeps references for
 * UIGlobal to wire. The bar holds GetScore, Set and Back buttons. The dialogs are score transfer
 * (coin and score labels, push and pull buttons), sound settings (two toggles) and quit
 * confirmation (ok and cancel).
 */
using UnityEngine;

namespace GARSARA.Poker
{
	public class UIEvent
	{
		public Transform uiSetting;
		public UIButton uiSettingGetScore;
		public UIButton uiSettingSet;
		public UIButton uiSettingBack;

		public Transform uidGetScore;
		public UILabel uidGetScoreCoin;
		public UILabel uidGetScoreScore;
		public UIButton uidGetScorePush;
		public UIButton uidGetScorePull;

		public Transform uidSetting;
		public UIToggle uidSettingSoundEffect;
		public UIToggle uidSettingBGM;

		public Transform uidBack;
		public UIButton uidBackOk;
		public UIButton uidBackCancel;

		/// <summary>
		/// Every path must exist under p, because Find returns null and the GetComponent call that
		/// follows then throws.
		/// </summary>
		public UIEvent(Transform p)
		{
			uiSetting=p.Find("UISetting");
			uiSettingGetScore=uiSetting.Find("GetScore").GetComponent<UIButton>();
			uiSettingSet=uiSetting.Find("Set").GetComponent<UIButton>();
			uiSettingBack=uiSetting.Find("Back").GetComponent<UIButton>();
			
			uidGetScore=p.Find("UIDGetScore");
			uidGetScoreCoin=uidGetScore.Find("Background/Coin").GetComponent<UILabel>();
			uidGetScoreScore=uidGetScore.Find("Background/Score").GetComponent<UILabel>();
			uidGetScorePush=uidGetScore.Find("Background/Push").GetComponent<UIButton>();
			uidGetScorePull=uidGetScore.Find("Background/Pull").GetComponent<UIButton>();
			
			uidSetting=p.Find("UIDSetting");
			uidSettingSoundEffect=uidSetting.Find("Background/SoundEffect").GetComponent<UIToggle>();
			uidSettingBGM=uidSetting.Find("Background/BGM").GetComponent<UIToggle>();
			
			uidBack=p.Find("UIDBack");
			uidBackOk=uidBack.Find("Background/Ok").GetComponent<UIButton>();
			uidBackCancel=uidBack.Find("Background/Cancel").GetComponent<UIButton>();
		}
	}
}
