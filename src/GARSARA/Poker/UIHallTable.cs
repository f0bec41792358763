/*
 * Runs the lobby. Ten table entries show whether each seat is taken, and after login a coroutine
 * asks for table status every half second. A sit reply either loads the game scene or prints a
 * failure. Update calls LibAlg.GetCmdType every frame. The onLogin, onTableStatus and onSit
 * handlers added in Start are removed in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System;

namespace GARSARA.Poker
{
	public class UIHallTable : MonoBehaviour
	{
		#region class
		public class Table
		{
			public UISprite status;
			public UIButton seat;

			public Table(Transform tran,Action<Transform> ac)
			{
				transform=tran;

				status=tran.GetComponent<UISprite>();
				seat=tran.Find("Seat").GetComponent<UIButton>();

				// A new table starts as free with its seat button hidden until the first status
				// reply arrives.
				status.spriteName="没人座";
				seat.gameObject.SetActive(false);
				// The click passes the seat's own transform, and OnClickSitDown reads the table
				// number from that transform's parent.
				seat.onClick.Add(new EventDelegate(()=>ac(seat.transform)));
			}

			public Transform transform {get;private set;}
			
			public void SetStatus(bool value)
			{
				// true means occupied, which hides the seat button; false shows it so the table
				// can be chosen.
				if(value)
				{
					status.spriteName="有人座";
					seat.gameObject.SetActive(false);
				}
				else
				{
					status.spriteName="没人座";
					seat.gameObject.SetActive(true);
				}
			}
		}
		#endregion

		private UIButton mBack;
		private UILabel mNickname;
		private UILabel mScore;
		private UILabel mCoin;
		
		private int mSitTable;
		private Table[] mTable=new Table[10];
		
		private void Start()
		{
			mBack=transform.Find("Header/Back").GetComponent<UIButton>();
			mNickname=transform.Find("Header/Nickname").GetComponent<UILabel>();
			mScore=transform.Find("Header/Score").GetComponent<UILabel>();
			mCoin=transform.Find("Header/Coin").GetComponent<UILabel>();

			Transform tblParent=transform.Find("Table/ScrollView/UIWrapContent");
			// Table children must be named "0" to "9" under the wrap content.
			for(int i=0;i<10;i++)
			{
				mTable[i]=new Table(tblParent.Find(i.ToString()),OnClickSitDown);
			}

			mBack.onClick.Add(new EventDelegate(OnClickBack));

			// The login state is reset to Idle before the login coroutine starts.
			LibAlg.run.login_game=LoginStatus.Idle;
			StartCoroutine(LibAlg.CLoginGame());

			LibAlg.onLogin+=OnLogin;
			LibAlg.onTableStatus+=OnTableStatus;
			LibAlg.onSit+=OnSit;
		}

		void Update()
		{
			LibAlg.GetCmdType();
		}

		void OnDisable()
		{
			LibAlg.onLogin-=OnLogin;
			LibAlg.onTableStatus-=OnTableStatus;
			LibAlg.onSit-=OnSit;
		}

		private void OnLogin()
		{
			mNickname.text=LibAlg.run.nickname;
			mScore.text=LibAlg.run.score.ToString();
			mCoin.text=LibAlg.run.coin.ToString();

			StartCoroutine(CGetTableStatus());
		}
		
		private void OnTableStatus()
		{
			for(int i=0;i<10;i++)
			{
				mTable[i].SetStatus(LibAlg.run.table_active[i]);
			}
		}
		
		private void OnClickSitDown(Transform tran)
		{
			// The table number is the parent's name, so "4" gives 4. It is kept so OnSit can store
			// it in LibAlg.run.table.
			mSitTable=int.Parse(tran.parent.name);
			LibAlg.SendSetSitDown(mSitTable);
		}
		
		private void OnSit()
		{
			// player.active set after the sit reply means the seat was granted.
			if(LibAlg.player.active)
			{
				LibAlg.run.table=mSitTable;
				LoadScene.LoadLevel(SceneName.game_ATT);
			}
			else
			{
				print("seat faild");
			}
		}
		
		IEnumerator CGetTableStatus()
		{
			// Runs until this component stops its coroutines or is destroyed, sending one request
			// every 0.5 s.
			while(true)
			{
				LibAlg.SendGetTableStatus();
				yield return new WaitForSeconds(0.5f);
			}
		}
		
		private void OnClickBack()
		{
			LibAlg.ApplicationQuit();
			Application.LoadLevel(0);
		}

	}
}
