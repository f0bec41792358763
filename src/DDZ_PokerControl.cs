/*
 * Builds and animates every card on the table for a three-seat card game: the local player's hand,
 * the two opponents' face-down stacks, any cards an opponent has turned face up, each seat's
 * played cards and the bottom-card hint. Deal coroutines take card ids from root.data and sprites
 * from root.ass.pokerSprite, and keep their handles so Reset can stop them before clearing every
 * container. The local hand is kept in two dictionaries, object to deal index and id to object.
 * Clicks and drags on hand cards toggle a raised state that other methods later read to learn the
 * selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public class DDZ_PokerControl : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; DDZ_Root reaches this component through it.
	/// </summary>
	public static DDZ_PokerControl instance;
	DDZ_Root root{get{return DDZ_Root.instance;}}

	[HideInInspector] public List<Transform> myAllPoker = new List<Transform>();
	private List<GameObject> selectMyPoker = new List<GameObject>();
	/// <summary>
	/// Maps each hand card to its deal index. Drag selection compares these indexes, and
	/// MySelectPokerIndex reports them.
	/// </summary>
	private Dictionary<GameObject,int> myPokerPios = new Dictionary<GameObject, int>();
	/// <summary>
	/// Maps card id to hand card so ShowHintPoker can find a card by id.
	/// </summary>
	private Dictionary<int,GameObject> myPokerID = new Dictionary<int, GameObject>();
	private Dictionary<int,GameObject> rightMingPaiID = new Dictionary<int, GameObject>();
	private Dictionary<int,GameObject> leftMingPaiID = new Dictionary<int, GameObject>();

	private Transform myPokerRoot;
	private UIGrid myPlayPokerGrid;     //自己的出牌中心
	private Transform leftTablePokerRoot;
	private Transform rightTablePokerRoot;
	private UIGrid leftMingPaiPokerRoot;
	private UIGrid rightMingPaiPokerRoot;
	private UIGrid leftPlayPokerRoot;
	private UIGrid rightPlayPokerRoot;
	private UIGrid diZhuHintPokerRoot;//底牌显示

	/// <summary>
	/// Kept false while the hand is being dealt, so clicks and drags are ignored until
	/// CreateMyPokerIE finishes.
	/// </summary>
	public bool canselect;				//是否可以选择
	private Coroutine dealMyPoker;
	private Coroutine dealRightMingPaiPoker;
	private Coroutine dealLeftMingPaiPoker;
	private Coroutine dealrightOppPoker;
	private Coroutine dealleftOppPoker;

	/// <summary>
	/// Horizontal spacing of hand cards in local units.
	/// </summary>
	private float pokerInterval = 40;
	/// <summary>
	/// Opponent stacks rise along this slope: x = y / oppSlope, mirrored for the right seat.
	/// </summary>
	private float oppSlope = 1.3333334f;//对家的牌斜率以及默认出牌延展方向
	private float oppPlus_Y = 6;//对家的牌递增量
	private float pkSelectUp_Y = 20;
	/// <summary>
	/// Deal index of the card the drag is currently over.
	/// </summary>
	private int lastSelectPk;
	/// <summary>
	/// Deal index where a drag began; -1 means no drag is in progress.
	/// </summary>
	private int startSelectPk = -1;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		myPokerRoot = transform.Find("MyPoker/Poker");
		myPlayPokerGrid = transform.Find("MyPoker/PlayPoker").GetComponent<UIGrid>();
		leftTablePokerRoot = transform.Find("leftPoker/Pokerblack");
		rightTablePokerRoot = transform.Find("rightPoker/Pokerblack");
		leftMingPaiPokerRoot = transform.Find("leftPoker/MingPai").GetComponent<UIGrid>();
		rightMingPaiPokerRoot = transform.Find("rightPoker/MingPai").GetComponent<UIGrid>();
		leftPlayPokerRoot = transform.Find("leftPoker/PlayPoker").GetComponent<UIGrid>();
		rightPlayPokerRoot = transform.Find("rightPoker/PlayPoker").GetComponent<UIGrid>();
		diZhuHintPokerRoot = transform.Find("DiZhuHintPoker").GetComponent<UIGrid>();
	}

	void Update()
	{
		// Ends a drag when the button is released somewhere that sends no onDragEnd, so the range
		// is still applied and startSelectPk reset.
		if(startSelectPk >= 0 && !Input.GetMouseButton(0))//开始选区并且没有按下mouse
		{
			OnOutClick(null);
		}
		
		
	}

	void TestDealPoker()
	{
		StartCoroutine(CreateMyPokerIE());
		StartCoroutine(DealOppPokerIE(17, false));
		StartCoroutine(DealOppPokerIE(17, true));
		StartCoroutine(DealleftMingPaiIE());
		StartCoroutine(DealRightMingPaiIE());
	}


	public void CreateMyPoker()
	{
		root.button.ShowPlayButton(DDZ_Button.playButtonState.fapaiMingPai);
		dealMyPoker = StartCoroutine(CreateMyPokerIE());
	}

	/// <summary>
	/// Hand-style card with click, drag-over and drag-end handlers wired to the selection methods,
	/// parented with unit scale.
	/// </summary>
	GameObject InstantiateCard(Transform parent)
	{
		GameObject go = Instantiate(root.ass.myPokerPrefed);
		UIEventListener p = UIEventListener.Get(go);
		p.onClick = OnPKClick;
		p.onDragOver = OnPKOver;
		p.onDragEnd = OnOutClick;
		go.transform.SetParent(parent);
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>
	/// Deals the local hand one card every 0.2 s, re-spreading the whole row on each card and
	/// playing the deal sound.
	/// </summary>
	IEnumerator CreateMyPokerIE()
	{
		canselect = false;
		myPokerPios.Clear();
		myPokerID.Clear();
		DestroyAllChild(myPokerRoot);
		// Destroy takes effect at the end of the frame, so waiting one frame keeps childCount from
		// counting the old cards.
		yield return null;
		for (int i = 0; i < root.data.myPokerIDlist.Count; i++)
		{
			GameObject pk = InstantiateCard(myPokerRoot);
			if(i == 0)
			{
				pk.transform.localPosition = Vector3.zero;
			}
			else
			{
				// The new card is the last child, so index childCount-2 is the previous card; the
				// new one starts there and slides out with the rest.
				pk.transform.localPosition = myPokerRoot.GetChild(myPokerRoot.childCount-2).localPosition;
			}
			// With n cards the row starts at n * -20; for n = 3 the tweens go to -60, -20 and 20.
			myPokerRoot.GetChild(0).DOLocalMoveX(myPokerRoot.childCount * -pokerInterval * 0.5f,0.2f);
			for (int j = 1; j < myPokerRoot.childCount; j++)
			{
				myPokerRoot.GetChild(j).DOLocalMoveX(myPokerRoot.childCount * -pokerInterval * 0.5f + j * pokerInterval,0.2f);
			}
			UI2DSprite u2d = pk.GetComponent<UI2DSprite>();
			u2d.sprite2D = root.ass.pokerSprite[root.data.myPokerIDlist[i]];
			myPokerID.Add(root.data.myPokerIDlist[i],pk);
			u2d.depth = i;
			pk.collider.enabled = true;      
			myPokerPios.Add(pk,i);
			root.sound.PlayFapai();
			yield return new WaitForSeconds(0.2f);
		}

		canselect = true;

		root.button.ShowPlayButton(DDZ_Button.playButtonState.Empty);
	}

	//更新所有牌的位置
	public void UpdateMyPoker()
	{
		if(myPokerRoot.childCount > 0)
		{
			// Lays the row out instantly and drops every card to y 0. With 17 cards startX is -340
			// and card i sits at -340 + 40i, so the last is at 300.
			float startX = myPokerRoot.childCount * -pokerInterval * 0.5f;
			myPokerRoot.GetChild(0).localPosition = new Vector3(startX,0,0);
			//更新街口下位置
			for (int i = 1; i < myPokerRoot.childCount; i++)
			{
				myPokerRoot.GetChild(i).localPosition = new Vector3(myPokerRoot.GetChild(i-1).localPosition.x + pokerInterval,0,0);
			}
		}
	}
	//选择麻牌
	public void ChuPaiForMaPoker()
	{
		// Moves each raised card into the play grid as the local play.
		DestroyMyPlayPoker();
		for (int i = 0; i < myPokerRoot.childCount; i++)
		{
			// A card counts as raised when y is above 0. MoveSelectUp puts it at pkSelectUp_Y.
			if(myPokerRoot.GetChild(i).transform.localPosition.y > 0.01f)
			{
				Transform selectTran = myPokerRoot.GetChild(i);
				selectTran.collider.enabled = false;
				selectTran.SetParent(myPlayPokerGrid.transform);
				selectTran.transform.localScale = Vector3.one;
				myPlayPokerGrid.repositionNow = true;
				// SetParent removes the child from myPokerRoot at once, shifting later indexes
				// down, so the same index is checked again.
				i--;
			}
		}
		// Waits a frame in the coroutine, then announces if one or two cards remain in hand.
		StartCoroutine(PlayOnlyOneOrTwoCard(myPokerRoot.transform));
		UpdateMyPoker();
	}
	//MackSelect Poker
	public void MySelectPokerIndex()
	{
		root.data.selectPokers.Clear();
		for (int i = 0; i < myPokerRoot.childCount; i++)
		{
			if (myPokerRoot.GetChild(i).localPosition.y > 0.01f)
			{
				// Writes deal indexes, not card ids, of the raised cards into the shared selection
				// list.
				root.data.selectPokers.Add(myPokerPios[myPokerRoot.GetChild(i).gameObject]);
			}
		}
	}

	//destroy mychupai
	public void DestroyMyPlayPoker()
	{
		DestroyAllChild(myPlayPokerGrid.transform);
	}
	//Destroy leftchupai
	public void DestroyLeftPlayPoker()
	{
		DestroyAllChild(leftPlayPokerRoot.transform);
	}
	//Destroy right
	public void DestroyrightPlayPoker()
	{
		DestroyAllChild(rightPlayPokerRoot.transform);
	}
	//改变选择牌的颜色
	void SetSelectPokerColor()
	{
		// Greys cards whose deal index is between the drag start and the current card in either
		// direction, but only those still in the hand; all others return to white.
		int maxSel = Mathf.Max(startSelectPk,lastSelectPk);
		int minSel = Mathf.Min(startSelectPk,lastSelectPk);
		foreach (KeyValuePair<GameObject,int> item in myPokerPios)
		{
			if(item.Key != null)
			{
				if(item.Value >= minSel && item.Value <= maxSel && item.Key.transform.IsChildOf(myPokerRoot))
				{
					item.Key.GetComponent<UI2DSprite>().color = Color.gray;
				}
				else
				{
					item.Key.GetComponent<UI2DSprite>().color = Color.white;
				}
			}

		}
	}
	//通过limaodrag选择牌
	void OnOutClick(GameObject go)
	{
		if(!canselect)return;
		if(startSelectPk < 0) return;
		// Dragging from index 3 to 6 or from 6 to 3 both give the range 3..6, so four cards are
		// toggled.
		int maxSel = Mathf.Max(startSelectPk,lastSelectPk);
		int minSel = Mathf.Min(startSelectPk,lastSelectPk);
		foreach (KeyValuePair<GameObject,int> item in myPokerPios)
		{
			//判断
			if(item.Key != null && item.Value >= minSel && item.Value <= maxSel && item.Key.transform.IsChildOf(myPokerRoot))//是否在选择的区域内
			{
				// Toggles, so a card already raised inside the range is lowered, although its
				// index is still added to selectPokers.
				MoveSelectUp(item.Key);
				root.data.selectPokers.Add(item.Value);
				item.Key.GetComponent<UI2DSprite>().color = Color.white;
			}
		}
		// Clears the drag so Update and later drag ends do nothing until a new drag starts.
		startSelectPk = -1;

	}
	//点击牌
	void OnPKClick(GameObject go)
	{
		if(!canselect)return;
		MoveSelectUp(go);
	}

	//点击牌进入
	void OnPKOver(GameObject go)
	{
		if(!canselect)return;
		// Drag-over events only extend the selection while the left button is held.
		if(!Input.GetMouseButton(0)) return;
		SelectMyPoker(go);
		SetSelectPokerColor();
	}
	//牌升降
	void MoveSelectUp(GameObject go)
	{
		// Any non-zero y counts as raised, so the card is lowered; otherwise it is raised by
		// pkSelectUp_Y.
		if(Mathf.Abs(go.transform.localPosition.y) > 0.001f)
		{
			go.transform.localPosition = new Vector3(go.transform.localPosition.x,0,0);
		}
		else
		{
			go.transform.localPosition = new Vector3(go.transform.localPosition.x,pkSelectUp_Y,0);
		}
	}

	//取消牌上升
	public void CanselSelectUp()
	{
		for (int i = 0; i < myPokerRoot.childCount; i++)
		{
			Transform sr = myPokerRoot.GetChild(i);
			sr.localPosition = new Vector3(sr.localPosition.x,0,0);
		}
	}

	//选择牌
	void SelectMyPoker(GameObject go)
	{
		if(startSelectPk < 0)
		{
			// Only the first card touched in a drag fixes the start index.
			startSelectPk = myPokerPios[go];
		}

		lastSelectPk = myPokerPios[go];

	}

	
	//根据Y获得牌的X
	float GetOppPokerX(float Y,bool isRight)
	{
		// Inverts the slope line. For Y = 18 it gives 13.5 on the left and -13.5 on the right.
		return isRight ? Y / -oppSlope : Y / oppSlope;
	}
	
	public void DealOppPoker(int pokerCount,bool isRight)
	{
		Coroutine co= StartCoroutine(DealOppPokerIE(pokerCount,isRight));
		if(isRight)
		{
			dealrightOppPoker = co;
		}
		else
		{
			dealleftOppPoker = co;
		}
	}
	IEnumerator DealOppPokerIE(int pokerCount,bool isRight)
	{
		yield return null;
		for (int i = 0; i < pokerCount; i++)
		{
			// Adds one face-down card every 0.2 s.
			AddMinusOppPoker(1,isRight);
			yield return new WaitForSeconds(0.2f);
		}
	}
	//增加对家牌的数量
	public void AddMinusOppPoker(int count,bool isRight)
	{
		// Only positive counts add cards; zero or negative counts change nothing.
		if(count == 0)return;
		Transform tableParent = isRight ? rightTablePokerRoot : leftTablePokerRoot;
		if(count > 0)//增加
		{
			// The right stack is mirrored with an x scale of -1.
			Vector3 localOppPokerlw = isRight ? new Vector3(-1,1,1) : Vector3.one;
			for (int i = 0; i < count; i++)
			{
				GameObject pk = Instantiate(root.ass.oppPokerBackPrefed);
				pk.transform.SetParent(tableParent);
				pk.transform.localScale = localOppPokerlw;
				// childCount already includes the new card, so the third card gets y = 18 and x =
				// ±13.5.
				pk.transform.localPosition = new Vector3(GetOppPokerX(tableParent.childCount * oppPlus_Y,isRight),oppPlus_Y * tableParent.childCount,0);
			}
		}
	}
                

	public void DealleftMingPai()
	{
		dealLeftMingPaiPoker = StartCoroutine(DealleftMingPaiIE());
	}

	IEnumerator DealleftMingPaiIE()
	{
		// Dictionary.Add throws on a duplicate key, so old entries are cleared before the same ids
		// are dealt again.
		leftMingPaiID.Clear();
		for (int i = 0; i < root.data.leftMingPaoPokerlist.Count; i++)
		{
			GameObject pk = Instantiate(root.ass.myPokerPrefed);
			leftMingPaiID.Add(root.data.leftMingPaoPokerlist[i],pk);
			pk.transform.SetParent(leftMingPaiPokerRoot.transform);
			pk.transform.localScale = Vector3.one;
			UI2DSprite u2d = pk.GetComponent<UI2DSprite>();
			u2d.sprite2D = root.ass.pokerSprite[root.data.leftMingPaoPokerlist[i]];
			u2d.depth = i;
			leftMingPaiPokerRoot.repositionNow = true;
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void DealRightMingPai()
	{
		dealRightMingPaiPoker = StartCoroutine(DealRightMingPaiIE());
	}
	
	IEnumerator DealRightMingPaiIE()
	{
		rightMingPaiID.Clear();
		for (int i = 0; i < root.data.rightMingPaoPokerlist.Count; i++)
		{
			GameObject pk = Instantiate(root.ass.myPokerPrefed);
			rightMingPaiID.Add(root.data.rightMingPaoPokerlist[i],pk);
			pk.transform.SetParent(rightMingPaiPokerRoot.transform);
			pk.transform.localScale = Vector3.one;
			UI2DSprite u2d = pk.GetComponent<UI2DSprite>();
			u2d.sprite2D = root.ass.pokerSprite[root.data.rightMingPaoPokerlist[i]];
			u2d.depth = i;
			rightMingPaiPokerRoot.repositionNow = true;
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Rebuilds an opponent's face-up cards at once from ids that are one higher than the sprite
	/// index, hence the -1.
	/// </summary>
	public void AddOthermingPai(bool isRight, List<int> pokerId)
	{
		UIGrid grid = isRight ? rightMingPaiPokerRoot : leftMingPaiPokerRoot;
		Dictionary<int,GameObject> dc = isRight ? rightMingPaiID : leftMingPaiID;
		dc.Clear();
		DestroyAllChild(grid.transform);
		for (int i = 0; i < pokerId.Count; i++)
		{
			GameObject pk = Instantiate(root.ass.myPokerPrefed);
			dc.Add(pokerId[i]-1,pk);
			pk.transform.SetParent(grid.transform);
			pk.transform.localScale = Vector3.one;
			UI2DSprite u2d = pk.GetComponent<UI2DSprite>();
			u2d.sprite2D = root.ass.pokerSprite[pokerId[i]-1];
			u2d.depth = i;
		}
		grid.repositionNow = true;
	}

	//复位
	public void Reset()
	{
		// Coroutines are stopped before clearing so none goes on adding cards to the emptied
		// containers.
		canselect = false;
		StopDealCoroutine(dealLeftMingPaiPoker);
		StopDealCoroutine(dealMyPoker);
		StopDealCoroutine(dealleftOppPoker);
		StopDealCoroutine(dealrightOppPoker);
		StopDealCoroutine(dealRightMingPaiPoker);
		DestroyAllChild(myPokerRoot);
		DestroyAllChild(myPlayPokerGrid.transform);
		DestroyAllChild(leftTablePokerRoot);
		DestroyAllChild(rightTablePokerRoot);
		DestroyAllChild(leftMingPaiPokerRoot.transform);
		DestroyAllChild(rightMingPaiPokerRoot.transform);
		DestroyAllChild(leftPlayPokerRoot.transform);
		DestroyAllChild(rightPlayPokerRoot.transform);
		DestroyAllChild(diZhuHintPokerRoot.transform);
		leftMingPaiID.Clear();
		rightMingPaiID.Clear();
	}

	public void DestroyAllChild(Transform parent)
	{
		// Destroy is deferred, so childCount stays fixed during the loop and every child is
		// visited.
		for (int i = 0; i < parent.childCount; i++)
		{
			Destroy(parent.GetChild(i).gameObject);
		}
	}

	public void StopDealCoroutine(Coroutine cor)
	{
		if(cor != null)
		{
			StopCoroutine(cor);
		}
	}

	public void DealDiZhuPoker()
	{
		StartCoroutine(DealDiZhuPokerIE());
	}
	
	
	IEnumerator DealDiZhuPokerIE()
	{
		// Rebuilds the hand at once after the bottom cards join it. The hand cards matching
		// dizhuPokersID are raised to y 50, then after 1 s they tween down over 1.5 s.
		GameObject[] upgo = new GameObject[3];
		myPokerPios.Clear();
		myPokerID.Clear();
		DestroyAllChild(myPokerRoot);
		yield return null;
		for (int i = 0; i < root.data.myPokerIDlist.Count; i++)
		{
			GameObject pk = InstantiateCard(myPokerRoot);
					UI2DSprite u2d = pk.GetComponent<UI2DSprite>();
					u2d.sprite2D = root.ass.pokerSprite[root.data.myPokerIDlist[i]];
					myPokerID.Add(root.data.myPokerIDlist[i],pk);
					u2d.depth = i;
					pk.collider.enabled = true;
			// Records which new card matches each bottom-card id, keeping the bottom-card order.
			for (int j = 0; j < root.data.dizhuPokersID.Length; j++)
			{
				if(root.data.dizhuPokersID[j] == root.data.myPokerIDlist[i])
				{
					upgo[j] = pk;
				}
			}
			myPokerPios.Add(pk,i);
		}

		// Runs before the raise, since it would reset every y to 0.
		UpdateMyPoker();

		for (int i = 0; i < upgo.Length; i++)
		{
			upgo[i].transform.localPosition = new Vector3(upgo[i].transform.localPosition.x,50,0);
		}
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < upgo.Length; i++)
		{
			upgo[i].transform.DOLocalMoveY(0,1.5f);
		}
	}


	public void ShowDizhuPokerHint()
	{

		// Hint copies use the card prefab and are only laid out by the grid.
		for (int i = 0; i < root.data.dizhuPokersID.Length; i++)
		{
			GameObject pk = InstantiateCard(diZhuHintPokerRoot.transform);
			pk.GetComponent<UI2DSprite>().sprite2D = root.ass.pokerSprite[root.data.dizhuPokersID[i]];
		}
		diZhuHintPokerRoot.repositionNow = true;
	}


	//其他人出牌
	//posi=2 right posi = 3 left
	public void OtherChuPai(int posi, List<int>list)
	{
		// Seat 2 is right; any other value is treated as left. Incoming ids are one above the
		// sprite and dictionary index.
		UIGrid playGrid = posi == 2 ? rightPlayPokerRoot : leftPlayPokerRoot;
			bool isMing = posi == 2 ? root.data.rightMingPai : root.data.leftMingPai;
			for (int j = 0; j < list.Count; j++)
			{
				GameObject pk = InstantiateCard(playGrid.transform);
				pk.GetComponent<UI2DSprite>().sprite2D = root.ass.pokerSprite[list[j]-1];
			}
			playGrid.repositionNow = true;
			if(isMing)
			{
				UIGrid tempGrid = posi == 2 ? rightMingPaiPokerRoot : leftMingPaiPokerRoot;
				Dictionary<int,GameObject> tempDic = posi == 2 ? rightMingPaiID : leftMingPaiID;
				for (int j = 0; j < list.Count; j++)
				{
					// Face-up seats lose the exact played cards, looked up by id.
					GameObject oldCard = tempDic[list[j]-1];
					Destroy(oldCard);
				}
				StartCoroutine(PlayOnlyOneOrTwoCard(tempGrid.transform));
				tempGrid.repositionNow = true;
			}
			else
			{
				Transform tempParent = posi == 2 ? rightTablePokerRoot : leftTablePokerRoot;
				for (int j = 0; j < list.Count; j++)
				{
					// Face-down seats lose the top list.Count backs. With 10 backs and 2 played,
					// children 8 and 9 go.
					GameObject oldCard = tempParent.GetChild(tempParent.childCount - list.Count + j).gameObject;
					Destroy(oldCard);
				}
				StartCoroutine(PlayOnlyOneOrTwoCard(tempParent));
			}
		


	}

	//剩一张或两张牌时报牌
	IEnumerator PlayOnlyOneOrTwoCard(Transform parent)
	{
		// Waits one frame so deferred Destroy calls are done before counting the remaining cards.
		yield return null;
		if(parent.transform.childCount == 2)
		{
			root.sound.PlayOnlyTwoCard();
		}
		else if(parent.transform.childCount == 1)
		{
			root.sound.PlayOnlyOneCard();
		}
	}

	//提示牌上升
	public void ShowHintPoker(List<int> hintcard)
	{
		// Lowers every card first, so only hinted cards end up raised. Ids are shifted by one like
		// other server ids.
		UpdateMyPoker();
		for (int i = 0; i < hintcard.Count; i++)
		{
			MoveSelectUp(myPokerID[hintcard[i]-1]);
		}
	}

}
