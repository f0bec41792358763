/*
 * Drives the local player's side of the table: it swaps button sets for the prepare, qiangdizhu
 * and drop phases, and turns the player's card selection into a play. Every selection change runs
 * CheckChoosenCard, which groups the selection by copy count, decides whether it beats gmManager's
 * last kind and compare value, and stores the result in dropKindString and tempLastCompareValue.
 * dropCard consumes those two fields: it shows the cards through PokerTable, commits the value and
 * kind to gmManager and plays sounds and effects, so a classifier must run before it. advise fills
 * the selection through autoDrop, and dropTimeOut leads a card or passes when time runs out.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using MusicManager = PRIRAVIO.PRIRAVIO_MusicManager;
public class SelfPlayer : Player
{

	public GameObject dropBtn;
	public GameObject passBtn;
	public GameObject adviseBtn;
	public GameObject prepareBtn;
    public GameObject qiangdizhuBtn;
    public GameObject buqiangBtn;
	public GameObject leaveBtn;
    public Button CenterDropBtn;
    public Text stateText;
	/// <summary>
	/// Kind key written by CheckChoosenCard or autoDrop, such as "zhadan" or "yige" plus a card
	/// symbol. dropCard plays it as the sound effect name, maps it to a DropCardKind, then sets it
	/// back to null.
	/// </summary>
	public string dropKindString;
	/// <summary>
	/// True only while the current selection passed CheckChoosenCard; it gates the drop buttons and
	/// the right-click drop in Update, and every hide or show of a button set sets it back to
	/// false.
	/// </summary>
	bool canDropCard=false;
    ChatClient cclient;
    UnityNetwork.playShareData shareDate;
    /// <summary>
    /// Compare value of the play being prepared, -1 when there is none. dropCard copies it into
    /// gmManager.lastDropCompareValue and resets it; advise also reads it to start its next search
    /// above the previous suggestion.
    /// </summary>
    public int tempLastCompareValue = -1;

    /// <summary>
    /// Outside debug mode the shared data comes from the ChatClient on the object tagged
    /// NetMessage; in debug mode it comes from the playShareData singleton and cclient stays unset,
    /// which is why exitGame only sends its message outside debug mode.
    /// </summary>
    private void Awake()
    {
        if (!UnityNetwork.playShareData.DEBUG_GAME)
        {
            GameObject netMsgObj = GameObject.FindGameObjectWithTag("NetMessage");
            if (netMsgObj == null)
            {
                Debug.LogError("获得网络消息对象错误");
            }
            cclient = netMsgObj.GetComponent<ChatClient>();
            shareDate = cclient._chatMgr.shareData;
        }
        else 
        {
            shareDate = UnityNetwork.playShareData.getInstance();
        }
    }
	// Use this for initialization
	public override void Start () {

        base.Start();
        RectTransform rect = (RectTransform)cardsParentObj.transform;

        GridLayoutGroup layout = rect.GetComponent<GridLayoutGroup>();
        // Keeps the grid's cell width and makes each cell as tall as the hand area, so cards fill
        // it vertically whatever the screen size.
        layout.cellSize = new Vector2(layout.cellSize.x, rect.rect.height);
	}

	public override void prepareNewRound(){
		
		showPrepareView();
	}

	public override void startNewRound()
	{
        base.startNewRound();
		hidePrepareView();
	}



	public override void refreshCardsView ()
	{
		// Sorts the hand first so sibling order, and with it drawing order, follows card order.
		cardsList.Sort();
		for(int i=0;i<cardsList.Count;i++){

			Transform t = cardsList[i].transform;
            // Sibling indexes run in reverse: with three cards, i=0 gets 2, i=1 gets 1, i=2 gets
            // 0. Each card is also unchosen and lowered back to y 0, which undoes any raised
            // selection.
            t.SetSiblingIndex(cardsList.Count - i -1);  
			t.localScale=Vector3.one;
			t.GetComponent<PokerCard>().isChosen=false;
			t.localPosition=new Vector3(t.localPosition.x,0,t.localPosition.z);
		}

        
	}

	public override void startPlay () {
		
	}

	public override void myTurn () {
        
		base.myTurn();
        showDropView();
	}

	/// <summary>
	/// Acts only on this player's turn with a non-empty selection, and relies on CheckChoosenCard
	/// or autoDrop having already set dropKindString and tempLastCompareValue for that same
	/// selection.
	/// </summary>
	public override void dropCard () {

        if(isSelfTurn&&choosenCardList!=null&&choosenCardList.Count!=0)    
        {     
            PokerTable.instance.ShowDropedCard(choosenCardList.ToArray());         
            // Commits the prepared value as the one the next play must beat, and clears the
            // pending value so it cannot leak into a later turn.
            gmManager.lastDropCompareValue = tempLastCompareValue;
            tempLastCompareValue = -1;     
            // The branches below turn the kind string into a DropCardKind in
            // gmManager.lastDriopKind; some also start a visual effect. A selection with no kind
            // string still gets dropped, but no kind is recorded.
            if (dropKindString!=null&&dropKindString!=string.Empty)
            {
                MusicManager.instance.playEffectMusic(dropKindString, false); 
                if (dropKindString.Equals("wangzha"))
                {
                    ptManager.showEffect("王炸");
                    gmManager.lastDriopKind = DropCardKind._shuangwangzha;
                    efManager.PlayEffect("bomb");
                }
                else if (dropKindString.Equals("zhadan"))
                {
                    ptManager.showEffect("炸弹");
                    gmManager.lastDriopKind = DropCardKind._4zhangzhadan;
                    efManager.PlayEffect("bomb");
                }
                else if (dropKindString.Equals("4dai2dui"))
                {
                    ptManager.showEffect("4带2");
                    gmManager.lastDriopKind = DropCardKind._4dai2dui;
                }
                else if (dropKindString.Equals("4dai2"))
                {
                    ptManager.showEffect("4带2");
                    gmManager.lastDriopKind = DropCardKind._4dai2zhang;
                }
                else if (dropKindString.Equals("feijidaidui"))
                {
                    ptManager.showEffect("飞机");
                    gmManager.lastDriopKind = DropCardKind._feijidaiduizi;
                    efManager.PlayEffect("feiji");
                }
                else if (dropKindString.Equals("feijidaidanzhang"))
                {
                    ptManager.showEffect("飞机");
                    gmManager.lastDriopKind = DropCardKind._feijidaidanzhang;
                    efManager.PlayEffect("feiji");
                }
                else if (dropKindString.Contains("3ge"))
                {
                    ptManager.showEffect("3个" + dropKindString.Substring(3, dropKindString.Length - 3));
                    gmManager.lastDriopKind = DropCardKind._3budai;
                }
                else if (dropKindString.Equals("3dai1dui"))
                {
                    ptManager.showEffect("3带1");
                    gmManager.lastDriopKind = DropCardKind._3dai1dui;
                }
                else if (dropKindString.Equals("3dai1"))
                {
                    ptManager.showEffect("3带1");
                    gmManager.lastDriopKind = DropCardKind._3daidanzhang;
                }
                else if (dropKindString.Equals("liandui"))
                {
                    ptManager.showEffect("连对");
                    gmManager.lastDriopKind = DropCardKind._liandui;
                    efManager.PlayEffect("liandui");
                }
                else if (dropKindString.Contains("dui"))
                {
                    ptManager.showEffect("对" + dropKindString.Substring(3, dropKindString.Length - 3));
                    gmManager.lastDriopKind = DropCardKind._duizi;
                }
                else if (dropKindString.Contains("yige"))
                {
                    ptManager.showEffect("一个" + dropKindString.Substring(4, dropKindString.Length - 4));
                    gmManager.lastDriopKind = DropCardKind._danzhang;
                }
                else if (dropKindString.Equals("shunzi"))
                {
                    ptManager.showEffect("顺子");
                    gmManager.lastDriopKind = DropCardKind._shunzi;
                    efManager.PlayEffect("shunzi");
                }
                // Plays a warning sound when cardsList holds exactly two or one cards at this
                // point.
                if (cardsList.Count == 2)
                {
                    msManager.playEffectMusic("left2", false);
                }
                else if (cardsList.Count == 1)
                {
                    msManager.playEffectMusic("left1", false);
                }


            }
            // Clears the pending selection and kind, puts the cards back at rest, and records this
            // player as the last dropper; autoDrop later compares that player's isDizhu with its
            // own.
            dropKindString = null;
            choosenCardList = null;
            refreshCardsView();
            hideDropView();
            isPass = false;
            gmManager.lastDropPlayer = this;
            isSelfTurn = false;
        }
	}

    public override void addChoosenCard(PokerCard card)
    {
        base.addChoosenCard(card);
        // The whole selection is reclassified on each change, so adding a card can turn an invalid
        // selection valid and the other way round.
        canDropCard = CheckChoosenCard();
        dropBtn.GetComponent<Button>().interactable = canDropCard;
        CenterDropBtn.enabled = canDropCard;
        
    }

    public override void removeChoosenCard(PokerCard card)
    {
        base.removeChoosenCard(card);
        canDropCard = CheckChoosenCard();

        dropBtn.GetComponent<Button>().interactable = canDropCard;

        CenterDropBtn.enabled = canDropCard;
       
    }

	public override void pass(){

		base.pass();
        // Drops the pending value so the next advise starts from the table's value instead of an
        // old suggestion.
        tempLastCompareValue = -1;
        refreshCardsView();
		hideDropView();

	}

    public override void myTurnToQiangdizhu()
    {
        base.myTurnToQiangdizhu();
        // Gives showTimeLeft 5 and QiangdizhuTimeOut as the callback, so running out of time ends
        // up as isQiangdizhu(false).
        gmManager.showTimeLeft(5, QiangdizhuTimeOut,timeCountPos);
        showQiangdizhuView();
    }
    public override void QiangdizhuTimeOut()
    {
        base.QiangdizhuTimeOut();
        isQiangdizhu(false);
    }
    public override void isQiangdizhu(bool _isDizhu)
    {
        base.isQiangdizhu(_isDizhu);
        hideQiangdizhuVIew();
    }

    public override void dropTimeOut ()
    {
		// With nothing on the table to answer, the first card in sorted order is played alone;
		// otherwise the player passes.
		if(gmManager.lastDriopKind==DropCardKind._NoDrop){

            choosenCardList=null;
            addChoosenCard(cardsList[0]);
            // Sets the value and kind directly for a single card, so dropCard records _danzhang
            // and uses this card's symbol.
            tempLastCompareValue = cardsList[0].cardCompareValue;
           
            dropKindString="yige"+cardsList[0].cardSymbol;
             
			dropCard();

		}else{

            pass();
		}
		// Runs after either branch, so the base timeout handling and hiding the buttons happen
		// whether the player dropped or passed.
		base.dropTimeOut();
		hideDropView();
	}


    /// <summary>
    /// Decides whether the current selection may be played on gmManager's last kind and value.
    /// Groups are tested from most copies down: the 17+19 pair, four of a kind, two or one triple,
    /// pairs, then singles. Most kinds are accepted when leading (_NoDrop) or over the same kind
    /// with a higher compare value; on success dropKindString and tempLastCompareValue are set for
    /// dropCard.
    /// </summary>
    public bool CheckChoosenCard() 
	{	
        // The local name cardsList hides the hand field of the same name; from here on it means
        // the selection, which is sorted in place.
        List<PokerCard> cardsList=choosenCardList;	
        if(cardsList==null||cardsList.Count==0)
		{
            return false;
		}
		cardsList.Sort();
		//分牌，一张、二张、三张、四张
		List<PokerCard>[] differentCardList=new List<PokerCard>[4];
		differentCardList[0]=new List<PokerCard>();
		differentCardList[1]=new List<PokerCard>();
		differentCardList[2]=new List<PokerCard>();
		differentCardList[3]=new List<PokerCard>();
		// Same layering as autoDrop: layer k holds one card for each value with more than k
		// copies. For example 3,3,3,3,5,5 gives {3,5}, {3,5}, {3}, {3}.
		int index=0;
		for(int i=0;i<cardsList.Count;i++)
		{		
			differentCardList[index].Add(cardsList[i]);		
			if(i<cardsList.Count-1)
			{		
				if(cardsList[i+1].cardCompareValue==cardsList[i].cardCompareValue)
				{		
					index++;
				}
				else
				{
					index=0;
				}		
			}		
		}
        //王炸
        if (differentCardList[0].Count == 2 && differentCardList[1].Count == 0 && differentCardList[2].Count == 0 && differentCardList[3].Count == 0 && differentCardList[0][0].cardCompareValue == 17 && differentCardList[0][1].cardCompareValue == 19)
		{
            // Exactly two single cards with compare values 17 and 19; this is accepted whatever
            // lies on the table.
            dropKindString = "wangzha";
			return true;

		}
		//炸弹、四带二
        if (differentCardList[3].Count>1)
		{      
            // More than one value with four copies is never accepted.
            return false;
		}
        else if (differentCardList[3].Count==1)
		{
            // A four-copy value also sits in layer 2, so a count of 1 there means no separate
            // triple; the counts in layers 0 and 1 then tell what comes with the four.
            if (differentCardList[2].Count==1)
            {
                // Counts 1 and 1 mean the four cards alone. They beat anything except the 17+19
                // pair and another bomb, and beat a bomb only with a higher value: 9999 on 7777 is
                // accepted.
                if (differentCardList[1].Count == 1 && differentCardList[0].Count == 1)
				{
                    if ((gmManager.lastDriopKind != DropCardKind._4zhangzhadan && gmManager.lastDriopKind != DropCardKind._shuangwangzha ) || (gmManager.lastDriopKind == DropCardKind._4zhangzhadan && differentCardList[3][0].cardCompareValue > gmManager.lastDropCompareValue))
					{

						
                        dropKindString = "zhadan";
                        tempLastCompareValue = differentCardList[3][0].cardCompareValue;
					
						return true;

					}
                }
                // Counts 3 and 3 mean two extra pair values, as in 8888 33 55, which gives layers
                // {3,5,8}, {3,5,8}, {8}, {8}.
                if (differentCardList[1].Count == 3 && differentCardList[0].Count == 3)
                {

                    if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._4dai2dui && differentCardList[3][0].cardCompareValue > gmManager.lastDropCompareValue))
					{
                        dropKindString = "4dai2dui";
                        tempLastCompareValue = differentCardList[3][0].cardCompareValue;

					
						return true;

					}
				
				

				
				}
                // Counts 3 and 1 mean two extra single values, as in 8888 3 5.
                if (differentCardList[1].Count == 1 && differentCardList[0].Count == 3)
                {

                    if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._4dai2zhang && differentCardList[3][0].cardCompareValue > gmManager.lastDropCompareValue))
                    {
                        dropKindString = "4dai2";
                        tempLastCompareValue = differentCardList[3][0].cardCompareValue;


                        return true;

					}
				
				
				}
                		
			}
            Debug.Log("不是4张的炸也不是4带2");
			return false;
		}
		//飞机（三张）或者飞机带翅膀
        if (differentCardList[2].Count>2)
		{
			// More than two triple values is never accepted.
			return false;
		}
        else if(differentCardList[2].Count==2) {

			// The two triples must be consecutive values, e.g. 555 666.
			if(differentCardList[2][0].cardCompareValue+1!=differentCardList[2][1].cardCompareValue)
			{
				Debug.Log("不是飞机");
				return false;
			}
			// Counts 4 and 4 mean two extra pairs, as in 555666 33 44; the lower triple's value is
			// the one compared and stored.
			if(differentCardList[1].Count==4&&differentCardList[0].Count==4)
			{

                if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._feijidaiduizi && differentCardList[2][0].cardCompareValue > gmManager.lastDropCompareValue))
				{
                    dropKindString = "feijidaidui";
                    tempLastCompareValue = differentCardList[2][0].cardCompareValue;

				
					return true;

				}
		
				

			
			}
			// Counts 4 and 2 mean two extra single values, as in 555666 3 4.
			if(differentCardList[1].Count==2&&differentCardList[0].Count==4)
			{

                if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._feijidaidanzhang && differentCardList[2][0].cardCompareValue > gmManager.lastDropCompareValue))
                {
                    dropKindString = "feijidaidanzhang";
                    tempLastCompareValue = differentCardList[2][0].cardCompareValue;


                    return true;

				}
		
			    	
			}
                Debug.Log("不是飞机");
                return false;

        }else if(differentCardList[2].Count==1)
		{

			// A triple alone; its symbol is appended so dropCard can show it after stripping
			// "3ge".
			if(differentCardList[1].Count==1&&differentCardList[0].Count==1)
			{

                if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._3budai && differentCardList[2][0].cardCompareValue > gmManager.lastDropCompareValue)){
                    dropKindString = "3ge" + differentCardList[2][0].cardSymbol;
                    tempLastCompareValue = differentCardList[2][0].cardCompareValue;
					return true;

				}

			
				
			}
            // Counts 2 and 2 mean the triple plus one pair, as in 777 44.
            if (differentCardList[1].Count == 2 && differentCardList[0].Count == 2)
			{

                if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._3dai1dui && differentCardList[2][0].cardCompareValue > gmManager.lastDropCompareValue))
				{
                    dropKindString = "3dai1dui";
                    tempLastCompareValue = differentCardList[2][0].cardCompareValue;
					return true;

				}
				
			}
            // Counts 2 and 1 mean the triple plus one single card.
            if (differentCardList[1].Count == 1 && differentCardList[0].Count == 2)
			{

                if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._3daidanzhang && differentCardList[2][0].cardCompareValue > gmManager.lastDropCompareValue))
                {
                    dropKindString = "3dai1";
                    tempLastCompareValue = differentCardList[2][0].cardCompareValue;

					return true;

				}
            }
            Debug.Log("不是3带一");
			return false;

		}
		//连队或者单对
        if (differentCardList[1].Count>0)
		{

            // A single pair; the key carries its symbol, which dropCard reads back after "dui".
            if (differentCardList[1].Count == 1 && differentCardList[0].Count == 1)
			{

                if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._duizi && differentCardList[1][0].cardCompareValue > gmManager.lastDropCompareValue))
				{
                    dropKindString = "dui" + differentCardList[1][0].cardSymbol;
                    tempLastCompareValue = differentCardList[1][0].cardCompareValue;
					return true;

				}
				
			}
            // Three or more pair values with no odd cards, each one above the previous, as in 33
            // 44 55; only the lowest pair's value is compared with the table.
            if (differentCardList[1].Count > 2 && differentCardList[1].Count == differentCardList[0].Count)
			{

			
                for (int i = 0; i < differentCardList[1].Count - 1; i++)
				{
                    if (differentCardList[1][i].cardCompareValue + 1 != differentCardList[1][i + 1].cardCompareValue)
                    {
                        Debug.Log("不是连对");
						return false;

					}
					
				}

                if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._liandui && differentCardList[1][0].cardCompareValue > gmManager.lastDropCompareValue))
				{
                    dropKindString = "liandui";
                    tempLastCompareValue = differentCardList[1][0].cardCompareValue;
					return true;

				}
				
			}
            Debug.Log("不是对子也不是连队");
			return false;
			
		}
		//单张
        if (differentCardList[0].Count>0)
		{

            // A lone card beats only a lower lone card unless leading.
            if (differentCardList[0].Count == 1)
			{

                if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._danzhang && differentCardList[0][0].cardCompareValue > gmManager.lastDropCompareValue))
				{
                    dropKindString = "yige" + differentCardList[0][0].cardSymbol;
                    tempLastCompareValue = differentCardList[0][0].cardCompareValue;
					return true;

				}
				
			}
            // Five or more distinct values, each one above the previous, form a run; only its
            // lowest value is compared with the table.
            if (differentCardList[0].Count > 4)
			{

	

                for (int i = 0; i < differentCardList[0].Count - 1; i++)
				{
                    if (differentCardList[0][i].cardCompareValue + 1 != differentCardList[0][i + 1].cardCompareValue)
                    {
                        Debug.Log("不是顺子");
						return false;

					}
					
				}
                if (gmManager.lastDriopKind == DropCardKind._NoDrop || (gmManager.lastDriopKind == DropCardKind._shunzi && differentCardList[0][0].cardCompareValue > gmManager.lastDropCompareValue))
				{
                    dropKindString = "shunzi";
                    tempLastCompareValue = differentCardList[0][0].cardCompareValue;
					return true;

				}

				
			}
            Debug.Log("不是单张也不是顺子");
			return false;
			
		}
        Debug.Log("什么都不是");
		return false;
	}


    /// <summary>
    /// Sets isChosen and calls SetIsChosen on every card in the hand, then autoDrop calls
    /// SetIsChosen again on the cards it picks; the loop below adds only cards whose isChosen is
    /// true after that.
    /// </summary>
    public void advise(){
        foreach (PokerCard card in cardsList)
        {
            card.isChosen = true;
            card.SetIsChosen();
        }
        int dropValue;
        // A previous suggestion below the hand's top card moves the search start above it, so each
        // press offers the next higher play. With a single 5 on the table, the first press
        // suggests 6, and the next press searches above 6.
        if(tempLastCompareValue!=-1&& tempLastCompareValue<cardsList[cardsList.Count-1].cardCompareValue)
            dropValue = tempLastCompareValue;
        else
            dropValue = gmManager.lastDropCompareValue;
        Debug.Log(dropValue);
        // The hand itself is passed, so autoDrop sorts it in place and can find the other copies
        // of a card next to it.
        if (autoDrop(cardsList,dropValue))
        {
            if (choosenCardList == null)
                choosenCardList = new List<PokerCard>();
                    //选牌 
            foreach (PokerCard card in cardsList)
            {
                if (card.isChosen)
                {
                    addChoosenCard(card);
                }
            }
        }
        else
        {
            // With no earlier suggestion, nothing can beat the table, so a message is shown and
            // the player passes. Otherwise the start is reset to the table's value, so the next
            // press cycles back to the lowest option.
            if (tempLastCompareValue == -1)
            {
                showStateText("没有牌能大过对方!!!", 3);
                pass();
            }
            else
                tempLastCompareValue = gmManager.lastDropCompareValue;
        }
    }
    /// <summary>
    /// Searches the cards for the lowest play of the table's kind that beats lastDropCompareValue,
    /// marks it with SetIsChosen, sets dropKindString and tempLastCompareValue, and returns true. A
    /// failed search against a player whose isDizhu differs lowers the bar to 1 and moves on to
    /// bombs, then to the 17+19 pair.
    /// </summary>
    public bool autoDrop(List<PokerCard> choosenCards,int lastDropCompareValue){
        // Ascending order puts copies of a value side by side; the index_-1, -2 and -3 steps below
        // count on that and on the cards being the same list as cardsList.
        choosenCards.Sort();

        // Starts the selection over as an empty list before any cards are picked.
        choosenCardList = new List<PokerCard>();   

        Player lastDropPlayer = gmManager.lastDropPlayer;
        if (choosenCards == null || choosenCards.Count == 0)
        {
            return false;
        }
        List<PokerCard>[] differentCardList = new List<PokerCard>[4];
        differentCardList[0] = new List<PokerCard>();
        differentCardList[1] = new List<PokerCard>();
        differentCardList[2] = new List<PokerCard>();
        differentCardList[3] = new List<PokerCard>();
        int index = 0;
        for (int i = 0; i < choosenCards.Count; i++)
        {
            differentCardList[index].Add(choosenCards[i]);
            if (i < choosenCards.Count - 1)
            {
                if (choosenCards[i + 1].cardCompareValue == choosenCards[i].cardCompareValue)
                {
                    index++;
                }
                else
                {
                    index = 0;
                }
            }
        }
        // A working copy that later blocks may overwrite, so one call can fall through several
        // kinds in order, ending with bombs.
        DropCardKind lastDrop = gmManager.lastDriopKind;
        // Needs a four-copy value above the table and more than two pair values, because the
        // four's own second copy is one of them and gets removed first. Hand 33 55 9999 against a
        // 7 gives 9999 with 33 and 55.
        if (lastDrop == DropCardKind._4dai2dui && differentCardList[3].Count > 0)
        {

            foreach (PokerCard card in differentCardList[3])
            {
                if (card.cardCompareValue > lastDropCompareValue && differentCardList[1].Count > 2)
                {
                    int index_ = cardsList.IndexOf(card);
                    cardsList[index_].SetIsChosen();
                    cardsList[index_ - 1].SetIsChosen();
                    cardsList[index_ - 2].SetIsChosen();
                    cardsList[index_ - 3].SetIsChosen();
                    differentCardList[1].Remove(cardsList[index_ - 2]);
                    index_ = cardsList.IndexOf(differentCardList[1][0]);
                    cardsList[index_].SetIsChosen();
                    cardsList[index_ - 1].SetIsChosen();
                    index_ = cardsList.IndexOf(differentCardList[1][1]);
                    cardsList[index_].SetIsChosen();
                    cardsList[index_ - 1].SetIsChosen();

                    dropKindString = "4dai2dui";

                    tempLastCompareValue = card.cardCompareValue;

                    return true;
                }
            }
            // No match: against a differing isDizhu, the search moves to bombs with the bar
            // lowered to 1.
            if (gmManager.lastDropPlayer.isDizhu != isDizhu)
            {
                lastDrop = DropCardKind._4zhangzhadan;
                lastDropCompareValue = 1;
            }
        }
        // Same as above with singles: the four's first copy is taken out of layer 0, then the two
        // lowest remaining single values go with it.
        if (lastDrop == DropCardKind._4dai2zhang)
        {
            foreach (PokerCard card in differentCardList[3])
            {
                if (card.cardCompareValue > lastDropCompareValue&&differentCardList[0].Count>2)
                {
                    int index_ = cardsList.IndexOf(card);
                    cardsList[index_].SetIsChosen();
                    cardsList[index_ - 1].SetIsChosen();
                    cardsList[index_ - 2].SetIsChosen();
                    cardsList[index_ - 3].SetIsChosen();
                    differentCardList[0].Remove(cardsList[index_ - 3]);
                    index_ = cardsList.IndexOf(differentCardList[0][0]);
                    cardsList[index_].SetIsChosen();
                    index_ = cardsList.IndexOf(differentCardList[0][1]);
                    cardsList[index_].SetIsChosen();

                    dropKindString = "4dai2";
                    tempLastCompareValue = card.cardCompareValue;
                    return true;
                }
            }
            if (gmManager.lastDropPlayer.isDizhu != isDizhu)
            {
                lastDrop = DropCardKind._4zhangzhadan;
                lastDropCompareValue = 1;
            }
        }
        // Plays of these two kinds are not searched for; against a differing isDizhu the search
        // goes straight to bombs.
        if (lastDrop == DropCardKind._feijidaiduizi && gmManager.lastDropPlayer.isDizhu != isDizhu)
        {
            lastDrop = DropCardKind._4zhangzhadan;
            lastDropCompareValue = 1;
        }
        if (lastDrop == DropCardKind._feijidaidanzhang && gmManager.lastDropPlayer.isDizhu != isDizhu)
        {
            lastDrop = DropCardKind._4zhangzhadan;
            lastDropCompareValue = 1;
        }
        // Takes the lowest triple above the table, removes its first copy from layer 0, and adds
        // the lowest remaining single value; more than one single value is needed since the triple
        // is one of them.
        if (lastDrop == DropCardKind._3daidanzhang && differentCardList[2].Count > 0)
        {
            foreach (PokerCard card in differentCardList[2])
            {
                if (card.cardCompareValue > lastDropCompareValue && differentCardList[0].Count > 1)
                {
                    int index_ = cardsList.IndexOf(card);
                    cardsList[index_].SetIsChosen();
                    cardsList[index_ - 1].SetIsChosen();
                    cardsList[index_ - 2].SetIsChosen();
                    differentCardList[0].Remove(cardsList[index_ - 2]);
                    index_ = cardsList.IndexOf(differentCardList[0][0]);
                    cardsList[index_].SetIsChosen();



                    dropKindString = "3dai1";
                    tempLastCompareValue=card.cardCompareValue;
                    return true;
                }
            }
            //如果没有3带1不符合的话转换成3带2 再找
            if (gmManager.lastDriopKind == DropCardKind._NoDrop)
            {
                lastDrop = DropCardKind._3dai1dui;
            }
            if (gmManager.lastDropPlayer.isDizhu != isDizhu)
            {
                lastDrop = DropCardKind._4zhangzhadan;
                lastDropCompareValue = 1;
            }
        }
        // Takes the lowest triple above the table, removes its second copy from layer 1, and adds
        // the lowest remaining pair as that pair's second copy and the copy before it.
        if (lastDrop == DropCardKind._3dai1dui && differentCardList[2].Count > 0)
        {
            foreach (PokerCard card in differentCardList[2])
            {
                if (card.cardCompareValue > lastDropCompareValue && differentCardList[1].Count > 1)
                {
                    int index_ = cardsList.IndexOf(card);
                    cardsList[index_].SetIsChosen();
                    cardsList[index_ - 1].SetIsChosen();
                    cardsList[index_ - 2].SetIsChosen();
                    differentCardList[1].Remove(cardsList[index_ - 1]);
                    index_ = cardsList.IndexOf(differentCardList[1][0]);
                    cardsList[index_].SetIsChosen();
                    cardsList[index_ - 1].SetIsChosen();


                    dropKindString = "3dai1dui";
                    tempLastCompareValue = card.cardCompareValue;
                    return true;
                }
            }
            //如果没有3带1不符合的话转换成3不带 再找
            if (gmManager.lastDriopKind == DropCardKind._NoDrop)
            {
                lastDrop = DropCardKind._3budai;
            }
            if (gmManager.lastDropPlayer.isDizhu != isDizhu)
            {
                lastDrop = DropCardKind._4zhangzhadan;

                lastDropCompareValue = 1;
                
            }

        }
       
        // Picks the lowest triple above the table; the key is plain "3ge" with no symbol, so
        // dropCard's effect text gets no symbol for it.
        if (lastDrop == DropCardKind._3budai && differentCardList[2].Count > 0)
        {
            foreach (PokerCard card in differentCardList[2])
            {
                if (card.cardCompareValue > lastDropCompareValue)
                {
                    int index_ = cardsList.IndexOf(card);
                    cardsList[index_].SetIsChosen();
                    cardsList[index_ - 1].SetIsChosen();
                    cardsList[index_ - 2].SetIsChosen();
                    dropKindString = "3ge";
                    tempLastCompareValue = card.cardCompareValue;

                    return true;

                }

            }
            if (gmManager.lastDropPlayer.isDizhu != isDizhu)
            {
                lastDrop = DropCardKind._4zhangzhadan;

                lastDropCompareValue = 1;
            }

        }
        if (lastDrop == DropCardKind._liandui)
        {
         

            int liandui = 1;
            int i = 0;
            // Number of pairs in the table's run, from half of its card count: a six-card run
            // gives 3.
            int doubleCount = gmManager.lastDropCards.Length / 2;
            // Counts consecutive pairs and stops once the last doubleCount of them beat the table,
            // leaving i on the run's last pair. Example: pairs 5,6,7,8 against a 3-pair run from 4
            // stop at i=2, with the run starting at 5; against one from 5 they go on to i=3.
            for (; i < differentCardList[1].Count - 1; i++)
            {
                if (liandui >= doubleCount && differentCardList[1][i - doubleCount + 1].cardCompareValue > lastDropCompareValue)
                    break;
                if (differentCardList[1][i].cardCompareValue + 1 == differentCardList[1][i + 1].cardCompareValue)
                {
                    liandui++;
                }
                else
                {
                    liandui = 1;
                }

            }
            // The window of doubleCount pairs ending at i must both be unbroken and have its
            // lowest pair above the table.
            if (liandui >= doubleCount)
            {
                if (differentCardList[1][i - doubleCount + 1].cardCompareValue > lastDropCompareValue)
                {
                    tempLastCompareValue = differentCardList[1][i - doubleCount + 1].cardCompareValue;
                    // Takes each pair's second copy and the copy before it, from the top pair
                    // down, which is 7,7,6,6,5,5 in the example.
                    for (int j = 0; j < doubleCount; j++)
                    {
                        int index_ = cardsList.IndexOf(differentCardList[1][i - j]);
                        cardsList[index_].SetIsChosen();
                        cardsList[index_ - 1].SetIsChosen();
                    }
                    dropKindString = "liandui";
                    return true;


                }
            }
            if (gmManager.lastDropPlayer.isDizhu != isDizhu)
            {
                lastDrop = DropCardKind._4zhangzhadan;

                lastDropCompareValue = 1;
            }

        }
        if (lastDrop == DropCardKind._shunzi)
        {
            int shunzi = 1;
            int i = 0;


            // There must be at least as many distinct values as the table's straight has cards;
            // otherwise a partner's straight returns here, and the other side's goes on to bombs.
            int cardCount = gmManager.lastDropCards.Length;
            if (differentCardList[0].Count < cardCount && gmManager.lastDropPlayer.isDizhu == isDizhu)
                return false;
            // Stops once the last cardCount values of the run beat the table.
            for (; i < differentCardList[0].Count - 1; i++)
            {
                if (shunzi >= cardCount && differentCardList[0][i - cardCount + 1].cardCompareValue > lastDropCompareValue)
                    break;
                if (differentCardList[0][i].cardCompareValue + 1 == differentCardList[0][i + 1].cardCompareValue)
                {
                    shunzi++;
                }
                else
                {
                    shunzi = 1;
                }
            }
            if (shunzi >= cardCount)
            {
                // Hand values 4 to 10 against a five-card straight from 5 run to i=6 with the
                // window starting at 6, so 6 to 10 get chosen and 6 becomes the value to beat.
                if (differentCardList[0][i - cardCount + 1].cardCompareValue > lastDropCompareValue)
                {

                    for (int j = 0; j < cardCount; j++)
                    {
                        differentCardList[0][i - j].SetIsChosen();
                    }
                    dropKindString = "shunzi";
                    tempLastCompareValue = differentCardList[0][i - cardCount + 1].cardCompareValue;
                    return true;
                }
            }
            if (gmManager.lastDropPlayer.isDizhu != isDizhu)
            {
                lastDrop = DropCardKind._4zhangzhadan;

                lastDropCompareValue = 1;
            }
        }

        // The lowest four-copy value above the bar is chosen, using the card found and the three
        // copies before it.
        if (lastDrop == DropCardKind._4zhangzhadan && differentCardList[3].Count > 0)
        {
            foreach (PokerCard card in differentCardList[3])
            {
                if (card.cardCompareValue > lastDropCompareValue)
                {
                    int index_ = cardsList.IndexOf(card);
                    cardsList[index_].SetIsChosen();
                    cardsList[index_ - 1].SetIsChosen();
                    cardsList[index_ - 2].SetIsChosen();
                    cardsList[index_ - 3].SetIsChosen();
                    tempLastCompareValue = card.cardCompareValue;
                    dropKindString = "zhadan";

                    return true;

                }

            }
            // No bomb found: against a differing isDizhu, the last resort is the 17+19 pair.
            if (gmManager.lastDropPlayer.isDizhu != isDizhu)
            {
                lastDrop = DropCardKind._shuangwangzha;

                lastDropCompareValue = 1;
            }

        }
        // Both cards are looked up among single values; the pair is chosen only when both 17 and
        // 19 are found.
        if (lastDrop == DropCardKind._shuangwangzha)
        {
            PokerCard small = isListContainsCompareValue(differentCardList[0], 17);
            PokerCard big = isListContainsCompareValue(differentCardList[0], 19);
            if (small != null && big != null)
            {
                big.SetIsChosen();
                small.SetIsChosen();
                dropKindString = "wangzha";
                return true;
            }
        }
        // The lowest pair value above the table is chosen. This branch returns either way, so no
        // bomb search follows a failed pair search.
        if (lastDrop == DropCardKind._duizi)
        {
            if (differentCardList[1].Count > 0)
            {
                foreach (PokerCard card in differentCardList[1])
                {
                    if (card.cardCompareValue > lastDropCompareValue)
                    {
                        int index_ = cardsList.IndexOf(card);
                        cardsList[index_].SetIsChosen();
                        cardsList[index_ - 1].SetIsChosen();
                        dropKindString = "dui" + cardsList[index_].cardSymbol;
                        tempLastCompareValue = cardsList[index_].cardCompareValue;
                        return true;
                    }

                }
            }
            return false;
        }
        // The lowest single value above the table is chosen, and as with pairs no bomb search
        // follows.
        if (lastDrop == DropCardKind._danzhang)
        {
            if (differentCardList[0].Count > 0)
            {
                foreach (PokerCard card in differentCardList[0])
                {
                    if (card.cardCompareValue > lastDropCompareValue)
                    {
                        int index_ = cardsList.IndexOf(card);
                        cardsList[index_].SetIsChosen();
                        dropKindString = "yige" + cardsList[index_].cardSymbol;
                        tempLastCompareValue = cardsList[index_].cardCompareValue;
                        return true;
                    }

                }
            }
            return false;
        }
        // Kinds with no branch above, _NoDrop included, find nothing.
        return false;
    }


	public void showDropView(){

        dropBtn.SetActive(true);


		// Advise and pass are shown only when there is a play to answer; a leading player gets
		// just the drop button, disabled until a valid selection. Pass uses the same check, read
		// through GameManager_joker.instance.
		if(gmManager.lastDriopKind!=DropCardKind._NoDrop)
		{
            adviseBtn.SetActive(true);
        }

		canDropCard=false;
        CenterDropBtn.enabled = false;
		dropBtn.GetComponent<Button>().interactable=false;

		if(GameManager_joker.instance.lastDriopKind!=DropCardKind._NoDrop){
			passBtn.SetActive(true);
			passBtn.GetComponent<Button>().interactable=true;
		}
		prepareBtn.SetActive(false);
        leaveBtn.SetActive(false);
        qiangdizhuBtn.SetActive(false);
        buqiangBtn.SetActive(false);


	}

	/// <summary>
	/// Hides every drop-phase button and disables both drop controls, so a stale valid selection
	/// cannot be dropped after the turn.
	/// </summary>
	public void hideDropView(){

		canDropCard=false;
		dropBtn.SetActive(false);
        adviseBtn.SetActive(false);

        CenterDropBtn.enabled = false;
		dropBtn.GetComponent<Button>().interactable=false;

		passBtn.SetActive(false);
        dropBtn.GetComponent<Button>().interactable = false;

	}

	/// <summary>
	/// Shown before a round and after endPlay; only the prepare and leave buttons stay visible.
	/// </summary>
	public void showPrepareView(){

		canDropCard=false;
        dropBtn.SetActive(false);
        adviseBtn.SetActive(false);

        CenterDropBtn.enabled = false;

		passBtn.SetActive(false);
		prepareBtn.SetActive(true);
        leaveBtn.SetActive(true);
        qiangdizhuBtn.SetActive(false);
        buqiangBtn.SetActive(false);
	}

	public void hidePrepareView(){

		prepareBtn.SetActive(false);
		leaveBtn.SetActive(false);
	}

    /// <summary>
    /// Only the qiangdizhu and buqiang buttons stay visible; every drop control is hidden or
    /// disabled.
    /// </summary>
    public void showQiangdizhuView()
    {

        canDropCard = false;
        dropBtn.SetActive(false);
        adviseBtn.SetActive(false);

        CenterDropBtn.enabled = false;

        passBtn.SetActive(false);
        prepareBtn.SetActive(false);
        leaveBtn.SetActive(false);
        qiangdizhuBtn.SetActive(true);
        buqiangBtn.SetActive(true);
    }

    public void hideQiangdizhuVIew() {

        qiangdizhuBtn.SetActive(false);
        buqiangBtn.SetActive(false);
    }

    public override void QuitRoom()
    {
        base.QuitRoom();
        // QuitGame and the empty backToGame are passed as the dialog's two callbacks, so only
        // QuitGame leaves the table.
        gmManager.showWarningWindow("确定退出游戏?????", QuitGame, backToGame);
    }

    public void QuitGame() {

        exitGame();
    }

    public void backToGame() { }

	public override void endPlay () {

		base.endPlay();

        showPrepareView();

	}


	void Update () {


		// Checked every frame while the right button is held. dropCard itself requires this
		// player's turn, and its hideDropView clears canDropCard, so holding the button drops a
		// selection only once.
		if (Input.GetMouseButton(1))
		{
            Debug.Log("没有牌能大过对方");
		 
            if (canDropCard)
                dropCard();
		}
	}

    public void showStateText(string sText,float time) {
        // Shows the text in opaque red, then DOTween fades it to transparent over time seconds.
        stateText.text = sText;
        stateText.color = new Color32(255, 84, 84, 255);
        stateText.DOFade(0f, time);
    }

    /// <summary>
    /// Outside debug mode, tells the server the player leaves, sending the command id, then the
    /// current game and table; it then loads the exit scene unless it is already loaded.
    /// </summary>
    public void exitGame()
    {
        if (!UnityNetwork.playShareData.DEBUG_GAME)
        {
            UnityNetwork.NetBitStream msg = new UnityNetwork.NetBitStream();
            msg.WriteInt((int)UnityNetwork.NetCommand.CS_SM_LEAVEFROMTABLE);
            msg.WriteInt(shareDate.play_currentGame);
            msg.WriteInt(shareDate.play_currentTable);
            msg.EncodeHeader();
            cclient._chatMgr.Send(msg);
        }
        // Compares scene names so the exit scene is not loaded again while already active.
        if (Application.loadedLevelName != UnityNetwork.playShareData.FISH_EXIT_GAME)
        {
            Application.LoadLevel(UnityNetwork.playShareData.FISH_EXIT_GAME);
        }
    }
}
