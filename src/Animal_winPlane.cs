/*
 * Shows the end-of-round result for the animal game from a shared playShareData object. showResult
 * is the entry point. It picks the data source, refills the sprite-name tables, hides all four
 * result panels and then, keyed on animal3d_result_type, turns on one panel and fills its sprites
 * and labels. initNormalResult fills the head sprite and win-type sprite that the normal, single
 * and all panels share. It reads both the tables and shareDate, so it depends on showResult having
 * set them first. The mc_ fields are lookups that are rewritten on each call.
 */
using UnityEngine;
using UnityNetwork;

public class Animal_winPlane : MonoBehaviour
{
	
	/// <summary>
	/// Looked up again on each showResult call outside debug mode, and used only to reach its chat
	/// manager's shareData.
	/// </summary>
	private ChatClient cclient;
	/// <summary>
	/// Round data that both methods read. It is assigned at the start of showResult, so
	/// initNormalResult relies on showResult having run first.
	/// </summary>
	private playShareData shareDate;
	/// <summary>
	/// Always shows animal3d_win, even for a result type outside 0 to 10, where no panel is shown.
	/// </summary>
	public UILabel mc_winScore;
	
	//幸运获奖的精灵字符串数组
	private string[] sp_luckId;
	//最后结果的精灵字符串数组
	private string[] sp_winType;
	//最后结果赔率的精灵字符串数组
	private string[]sp_winAnimal;
	
	//中奖后的连线精灵字符串数组
	private string[] sp_winJP;
	
	/// <summary>
	/// Panel for result type 0, filled by initNormalResult alone; it has no grid.
	/// </summary>
	public GameObject normal_result;
	/// <summary>
	/// Panel for types 1 to 3 when animal3d_win_count is above zero. It needs children win_Sprite,
	/// win_type, win_luck/Sprite, win_JP, win_caijin/Label and win_multi/win_Sprite0 to
	/// win_Sprite11, each grid slot with a Label child.
	/// </summary>
	public GameObject single_result;
	/// <summary>
	/// Panel for types 1 and 2 when animal3d_win_count is zero or less. It has no grid, and its
	/// amount box is named win_bonus rather than win_caijin.
	/// </summary>
	public GameObject all_result;
	/// <summary>
	/// Grid-only panel for type 3 with no win count and for types 4 to 10. Its win_multi child
	/// holds win_Sprite0 to win_Sprite12.
	/// </summary>
	public GameObject manay_result;
    
    /// <summary>
    /// Head sprite and its label, rewritten by initNormalResult on each call.
    /// </summary>
    private UISprite mc_winAnimal;
    private UILabel mc_winAnimalMulti;
    /// <summary>
    /// Points either to a panel's win_type child or to the grid slot that the manay_result cases
    /// reuse for the win type.
    /// </summary>
    private UISprite mc_winType_Sp;
    private UILabel mc_winTypeMulti;
    /// <summary>
    /// win_multi container of manay_result for types 4 to 10; the type 3 branch keeps it in a local
    /// instead.
    /// </summary>
    private GameObject mc_multis;
	
	//走势图格子背景图片
    [HideInInspector]
	public string[] history_tongSe = new string[3];
    
    //走势图格子背景图片
    [HideInInspector]
	public string[] history_tongLei = new string[4];
    
    //走势图格子背景图片
    [HideInInspector]
	public string[] history_huanGuan = new string[12];
    
    //走势图格子背景图片
    [HideInInspector]
	public string[] history_songDeng = new string[11];
    
    
    /// <summary>
    /// Grid slots 0 to 12 and their labels, fetched again from the active panel on each call. Slot
    /// 12 exists only under manay_result.
    /// </summary>
    private GameObject[] mc_winSprite = new GameObject[13];
    private UILabel[] mc_winMulti = new UILabel[13]; 
	//显示中奖结果
	public void showResult()
	{
        // Grid slot that receives the win-type sprite in the manay_result cases:
        // animal3d_result_length for types 3 to 6, and a fixed 3 for types 7 to 10.
        int position = 0;
		// Outside debug mode the round data comes from the chat manager of the ChatClient on the
		// object tagged NetMessage. Debug mode reads the playShareData singleton directly.
		if(!playShareData.DEBUG_GAME)
        {
            GameObject obj = GameObject.FindGameObjectWithTag("NetMessage");
            if(obj == null)
            {
                Debug.LogError("获得网络消息对象错误");
            }
            cclient = obj.GetComponent<ChatClient>();
            shareDate = cclient._chatMgr.shareData;
        }else{
            shareDate = playShareData.getInstance();
        }
        // Falls back to the singleton when the chat manager holds no data, so every later read has
        // a non-null source.
        if (shareDate == null)
        {
            shareDate = playShareData.getInstance();
        }
        
        //设置幸运获奖的精灵字符串数组
		sp_luckId=new string[8];
		// Indexed by animal3d_win_count - 1, so counts 1 to 8 map to entries 0 to 7; for example,
		// a count of 3 picks entry 2.
		sp_luckId[0]="玩家数字_001";
		sp_luckId[1]="玩家数字_002";
		sp_luckId[2]="玩家数字_003";
		sp_luckId[3]="玩家数字_004";
		sp_luckId[4]="玩家数字_005";
		sp_luckId[5]="玩家数字_006";
		sp_luckId[6]="玩家数字_007";
		sp_luckId[7]="玩家数字_008";
        
        //设置最后结果的精灵字符串数组
        sp_winType=new string[3];
		// Indexed by animal3d_type_zhx, which must be 0, 1 or 2. The label beside the sprite shows
		// 8 for index 1 and 2 for the other two.
		sp_winType[0]="闲";
		sp_winType[1]="和";
		sp_winType[2]="庄";
        
        //设置正常开奖的精灵字符串数组
        sp_winAnimal=new string[12];
		// Filled out of order, but all 12 entries end up set, so any animal3d_showPos value from 0
		// to 11 is a valid index. Types 7 to 10 read the table as four triples: entries 0 to 2, 3
		// to 5, 6 to 8 and 9 to 11.
		sp_winAnimal[2]="ptkj_tz_2";
		sp_winAnimal[0]="ptkj_tz_1";
		sp_winAnimal[1]="tskj_tz_2";
		sp_winAnimal[5]="ptkj_sz_1";
        sp_winAnimal[3]="tskj_hz_6";
        sp_winAnimal[4]="tskj_hz_4";
        sp_winAnimal[8]="ptkj_xm_1";
        sp_winAnimal[6]="ptkj_xm_2";
        sp_winAnimal[7]="ptkj_xm_3";
        sp_winAnimal[11]="ptkj_hz_1";
        sp_winAnimal[9]="ptkj_hz_3";
        sp_winAnimal[10]="ptkj_sz_3";
        
        //设置中奖后的连线数组
		sp_winJP=new string[4];
		// Indexed by animal3d_jp_multi - 2, so only JP multipliers 2 to 5 have a sprite; for
		// example, a multiplier of 4 picks entry 2.
		sp_winJP[0]="JP_2";
		sp_winJP[1]="JP_3";
		sp_winJP[2]="JP_4";
		sp_winJP[3]="JP_5";
        
        //同色
		history_tongSe[0]="tskj_tn_1";
		history_tongSe[1]="tskj_ts_3";
		history_tongSe[2]="tskj_tn_1";
        //同类
        history_tongLei[3]="tskj_tn_4";
		history_tongLei[2]="tskj_ts_1";
		history_tongLei[1]="tskj_tn_2";
		history_tongLei[0]="tskj_ts_2";
        //缓冲
        history_huanGuan[2]="tskj_tz_6";
		// Parallel to sp_winAnimal with the same 12 indexes. Type 2 and initNormalResult with
		// caijin set to true read this table instead of sp_winAnimal.
		history_huanGuan[0]="tskj_tz_5";
		history_huanGuan[1]="tskj_tz_4";
		history_huanGuan[5]="tskj_sz_2";
		history_huanGuan[3]="tskj_hz_3";
        history_huanGuan[4]="tskj_hz_5";
        history_huanGuan[8]="tskj_xm_6";
        history_huanGuan[6]="tskj_xm_5";
        history_huanGuan[7]="tskj_xm_3";
        history_huanGuan[11]="tskj_hz_2";
        history_huanGuan[9]="ptkj_hz_2";
        history_huanGuan[10]="tskj_hz_1";
        //送灯
        history_songDeng = new string[11];
        history_songDeng[0]="sdtbsz_4";
		history_songDeng[1]="sdtbsz_11";
		history_songDeng[2]="sdtbsz_6";
		history_songDeng[3]="sdtbsz_10";
		history_songDeng[4]="sdtbsz_5";
		history_songDeng[5]="sdtbsz_7";
		history_songDeng[6]="sdtbsz_9";
		history_songDeng[7]="sdtbsz_8";
        history_songDeng[8]="sdtbsz_1";
		history_songDeng[9]="sdtbsz_3";
		history_songDeng[10]="sdtbsz_2";
        
        // All four panels start hidden so that only the one chosen below is visible. A result type
        // outside 0 to 10 matches no case and leaves them all hidden, with only the score updated.
        normal_result.SetActive(false);
		single_result.SetActive(false);
		all_result.SetActive(false);
		manay_result.SetActive(false);
        
        mc_winScore.text = (shareDate.animal_result.animal3d_win).ToString();
        // Reused for the grid child names win_Sprite0 to win_Sprite11 (win_Sprite12 is looked up
        // by its literal name).
        string spName = string.Empty;
        // Types 0 to 3 use a panel with a head sprite; types 1 to 3 branch on animal3d_win_count.
        // Types 4 to 10 use the grid panel and play no sound here.
        switch(shareDate.animal_result.animal3d_result_type)
		{
			case 0:
				normal_result.SetActive(true);
				initNormalResult(normal_result,false);
				// Plays the normal sound chosen by the first shown position. animal3d_showPos[0]
				// must therefore be 0 to 11, since initNormalResult has already indexed the table
				// with it.
				Animal_music.GetSingleton().play_animalNormal(shareDate.animal_result.animal3d_showPos[0]);
				break;
            case 1://+++++++++单中猜猜乐
                // A positive win count picks single_result with the lucky-hit sprite and a grid;
                // otherwise all_result is used, which shows only the head, the type and the JP.
                if (shareDate.animal_result.animal3d_win_count > 0)
				{
                    // The six branches of cases 1 to 3 pass different track numbers: 3, 5 and 4
                    // with a win count, and 0, 2 and 1 without one.
                    Animal_music.GetSingleton().play_winBigMusic(3);
                    //幸运一击
                    single_result.SetActive(true);
                    initNormalResult(single_result,false);
                    GameObject mc_luck = single_result.transform.FindChild("win_luck").gameObject;
                    UISprite sp_luck = mc_luck.transform.FindChild("Sprite").GetComponent<UISprite>();
                    // Requires animal3d_win_count from 1 to 8, the range of sp_luckId.
                    sp_luck.spriteName = sp_luckId[shareDate.animal_result.animal3d_win_count-1];
                    //显示赔率和精灵
                    GameObject mc_jpsp = single_result.transform.FindChild("win_JP").gameObject;
                    mc_jpsp.SetActive(true);
                    //显示JP
                    UISprite mc_jp = mc_jpsp.GetComponent<UISprite>();
                    // The JP multiplier must be 2 to 5 here, the four entries of sp_winJP.
                    mc_jp.spriteName = sp_winJP[shareDate.animal_result.animal3d_jp_multi - 2];
                    //不显示猜金
                    GameObject mc_tool = single_result.transform.FindChild("win_caijin").gameObject;
				    mc_tool.SetActive(false);
                    //添加连线精灵
                    GameObject mc_win_multi = single_result.transform.FindChild("win_multi").gameObject;
                    // Fills slots 0 to 11 from animal3d_showPos and animal3d_multi. A negative
                    // position hides the slot; any other position names its sprite and sets its
                    // label. For example, showPos[4] = 7 with multi[4] = 25 shows sp_winAnimal[7]
                    // in slot 4, labelled 25.
                    for(int i =0;i<12;i++)
					{
                        spName = "win_Sprite" + i;
						// Slots are fetched again on each call, so the cached array points at the
						// panel being shown rather than a grid from an earlier round.
						mc_winSprite[i] = mc_win_multi.transform.FindChild(spName).gameObject;
						if(shareDate.animal_result.animal3d_showPos[i]>=0)
						{
							mc_winSprite[i].SetActive(true);
							mc_winSprite[i].GetComponent<UISprite>().spriteName = sp_winAnimal[shareDate.animal_result.animal3d_showPos[i]];
							mc_winMulti[i] = mc_winSprite[i].transform.FindChild("Label").GetComponent<UILabel>();
							mc_winMulti[i].text = (shareDate.animal_result.animal3d_multi[i]).ToString();
						}
						else
						{
							mc_winSprite[i].SetActive(false);
						}
					}
				}
				else
				{
                    Animal_music.GetSingleton().play_winBigMusic(0);
                    //显示两种奖励
                    all_result.SetActive(true);
                    initNormalResult(all_result,false);
                    // all_result shows the JP sprite but hides its bonus box; the head and type
                    // come from initNormalResult above.
                    GameObject mc_jpsp = all_result.transform.FindChild("win_JP").gameObject;
                    mc_jpsp.SetActive(true);
                    //显示JP
                    UISprite mc_jp = mc_jpsp.GetComponent<UISprite>();
                    mc_jp.spriteName = sp_winJP[shareDate.animal_result.animal3d_jp_multi - 2];
                    //不显示猜金
                    GameObject mc_tool = all_result.transform.FindChild("win_bonus").gameObject;
				    mc_tool.SetActive(false);
				}
				break;
            case 2://+++++++++缓冲灯迅速闪啊闪
                // Type 2 follows the same split as type 1, but shows the caijin amount instead of
                // the JP sprite, and its head sprite comes from history_huanGuan.
                if (shareDate.animal_result.animal3d_win_count > 0)
				{
                    Animal_music.GetSingleton().play_winBigMusic(5);
                    //幸运一击
                    single_result.SetActive(true);
                    // Passing true makes the head sprite come from history_huanGuan instead of
                    // sp_winAnimal.
                    initNormalResult(single_result,true);
                    GameObject mc_luck = single_result.transform.FindChild("win_luck").gameObject;
                    UISprite sp_luck = mc_luck.transform.FindChild("Sprite").GetComponent<UISprite>();
					sp_luck.spriteName = sp_luckId[shareDate.animal_result.animal3d_win_count - 1];
                    //不显示JP
                    GameObject mc_jpsp = single_result.transform.FindChild("win_JP").gameObject;
                    // The JP sprite is hidden here, and the win_caijin box shows animal3d_caiJing
                    // instead.
                    mc_jpsp.SetActive(false);
                    //显示猜金
                    GameObject mc_tool = single_result.transform.FindChild("win_caijin").gameObject;
				    mc_tool.SetActive(true);
                    UILabel mc_num = mc_tool.transform.FindChild("Label").GetComponent<UILabel>();
                    mc_num.text = (shareDate.animal_result.animal3d_caiJing).ToString();
                    //添加连线精灵
                    GameObject mc_win_multi = single_result.transform.FindChild("win_multi").gameObject;
                    for(int i =0;i<12;i++)
					{
                        spName = "win_Sprite" + i;
						mc_winSprite[i] = mc_win_multi.transform.FindChild(spName).gameObject;
						if(shareDate.animal_result.animal3d_showPos[i]>=0)
						{
							mc_winSprite[i].SetActive(true);
							// Unlike the other grids, this one takes its names from
							// history_huanGuan, using the same 0 to 11 positions.
							mc_winSprite[i].GetComponent<UISprite>().spriteName = history_huanGuan[shareDate.animal_result.animal3d_showPos[i]];
							mc_winMulti[i] = mc_winSprite[i].transform.FindChild("Label").GetComponent<UILabel>();
							mc_winMulti[i].text = (shareDate.animal_result.animal3d_multi[i]).ToString();
						}
						else
						{
							mc_winSprite[i].SetActive(false);
						}
					}
				}
				else
				{
                    Animal_music.GetSingleton().play_winBigMusic(2);
                    //显示两种奖励
                    all_result.SetActive(true);
                    // Passing true again takes the head from history_huanGuan, matching the
                    // single_result branch of this type.
                    initNormalResult(all_result,true);
                    GameObject mc_jpsp = all_result.transform.FindChild("win_JP").gameObject;
                    mc_jpsp.SetActive(false);
                    //显示猜金
                    GameObject mc_tool = all_result.transform.FindChild("win_bonus").gameObject;
				    mc_tool.SetActive(true);
                    UILabel mc_num = mc_tool.transform.FindChild("Label").GetComponent<UILabel>();
                    mc_num.text = (shareDate.animal_result.animal3d_caiJing).ToString();
				}
				break;
            case 3://+++++++++单中送灯送灯送灯
                // Type 3 with a win count shows neither the JP nor the caijin box, only the lucky
                // hit, the head, the type and the grid.
                if (shareDate.animal_result.animal3d_win_count > 0)
				{
                    Animal_music.GetSingleton().play_winBigMusic(4);
                    //幸运一击
                    single_result.SetActive(true);
                    initNormalResult(single_result,false);
                    GameObject mc_luck = single_result.transform.FindChild("win_luck").gameObject;
                    UISprite sp_luck = mc_luck.transform.FindChild("Sprite").GetComponent<UISprite>();
					sp_luck.spriteName = sp_luckId[shareDate.animal_result.animal3d_win_count - 1];
                    //不显示JP
                    GameObject mc_jpsp = single_result.transform.FindChild("win_JP").gameObject;
                    mc_jpsp.SetActive(false);
                    //不显示猜金
                    GameObject mc_tool = single_result.transform.FindChild("win_caijin").gameObject;
				    mc_tool.SetActive(false);
                    //添加连线精灵
                    GameObject mc_win_multi = single_result.transform.FindChild("win_multi").gameObject;
                    for(int i =0;i<12;i++)
					{
                        spName = "win_Sprite" + i;
						mc_winSprite[i] = mc_win_multi.transform.FindChild(spName).gameObject;
						if(shareDate.animal_result.animal3d_showPos[i]>=0)
						{
							mc_winSprite[i].SetActive(true);
							mc_winSprite[i].GetComponent<UISprite>().spriteName = sp_winAnimal[shareDate.animal_result.animal3d_showPos[i]];
							mc_winMulti[i] = mc_winSprite[i].transform.FindChild("Label").GetComponent<UILabel>();
							mc_winMulti[i].text = (shareDate.animal_result.animal3d_multi[i]).ToString();
						}
						else
						{
							mc_winSprite[i].SetActive(false);
						}
					}
				}
				else
				{
                    Animal_music.GetSingleton().play_winBigMusic(1);
                    //如果麻油选中的
                    manay_result.SetActive(true);
                    GameObject mc_win_multi = manay_result.transform.FindChild("win_multi").gameObject;
                    for(int i =0;i<12;i++)
					{
                        spName = "win_Sprite" + i;
						mc_winSprite[i] = mc_win_multi.transform.FindChild(spName).gameObject;
						if(shareDate.animal_result.animal3d_showPos[i]>=0)
						{
							mc_winSprite[i].SetActive(true);
							mc_winSprite[i].GetComponent<UISprite>().spriteName = sp_winAnimal[shareDate.animal_result.animal3d_showPos[i]];
							mc_winMulti[i] = mc_winSprite[i].transform.FindChild("Label").GetComponent<UILabel>();
							mc_winMulti[i].text = (shareDate.animal_result.animal3d_multi[i]).ToString();
						}
						else
						{
							mc_winSprite[i].SetActive(false);
						}
					}
                    
                    // Slot 12 is hidden first, so it becomes visible again only when
                    // animal3d_result_length is 12.
                    mc_winSprite[12] = mc_win_multi.transform.FindChild("win_Sprite12").gameObject;
                    mc_winSprite[12].SetActive(false);
                    // animal3d_result_length picks the slot, which must be 0 to 12. For example, 5
                    // puts the type sprite into slot 5, turning it on and replacing any animal the
                    // loop placed there, and its label then shows the type payout.
                    position = shareDate.animal_result.animal3d_result_length;
                    mc_winSprite[position].SetActive(true);
                    mc_winType_Sp = mc_winSprite[position].GetComponent<UISprite>();
                    mc_winType_Sp.spriteName = sp_winType[shareDate.animal_result.animal3d_type_zhx];
                    mc_winTypeMulti= mc_winType_Sp.transform.FindChild("Label").GetComponent<UILabel>();
                    // Same payout rule as in initNormalResult: 8 for index 1, and 2 otherwise.
                    if(shareDate.animal_result.animal3d_type_zhx == 0)
					{
						mc_winTypeMulti.text = "2";
					}
					else if(shareDate.animal_result.animal3d_type_zhx == 1)
					{
						mc_winTypeMulti.text = "8";
					}
					else
					{
						mc_winTypeMulti.text = "2";
					}
				}
				break;
            case 4://+++++++++卡五星七公牙
                //如果麻油选中的
                manay_result.SetActive(true);
                // Types 4, 5 and 6 each repeat the steps of the no-win branch of type 3, keeping
                // the container in mc_multis.
                mc_multis = manay_result.transform.FindChild("win_multi").gameObject;
                for(int i =0;i<12;i++)
				{
                    spName = "win_Sprite" + i;
					mc_winSprite[i] = mc_multis.transform.FindChild(spName).gameObject;
					if(shareDate.animal_result.animal3d_showPos[i]>=0)
					{
						mc_winSprite[i].SetActive(true);
						mc_winSprite[i].GetComponent<UISprite>().spriteName = sp_winAnimal[shareDate.animal_result.animal3d_showPos[i]];
						mc_winMulti[i] = mc_winSprite[i].transform.FindChild("Label").GetComponent<UILabel>();
						mc_winMulti[i].text = (shareDate.animal_result.animal3d_multi[i]).ToString();
					}
					else
					{
						mc_winSprite[i].SetActive(false);
					}
				}
                
                mc_winSprite[12] = mc_multis.transform.FindChild("win_Sprite12").gameObject;
                mc_winSprite[12].SetActive(false);
                // As in type 3, animal3d_result_length chooses the slot that shows the win type.
                position = shareDate.animal_result.animal3d_result_length;
                mc_winSprite[position].SetActive(true);
                mc_winType_Sp = mc_winSprite[position].GetComponent<UISprite>();
                mc_winType_Sp.spriteName = sp_winType[shareDate.animal_result.animal3d_type_zhx];
                mc_winTypeMulti= mc_winType_Sp.transform.FindChild("Label").GetComponent<UILabel>();
                if(shareDate.animal_result.animal3d_type_zhx == 0)
				{
					mc_winTypeMulti.text = "2";
				}
				else if(shareDate.animal_result.animal3d_type_zhx == 1)
				{
					mc_winTypeMulti.text = "8";
				}
				else
				{
					mc_winTypeMulti.text = "2";
				}
				break;
            case 5://+++++++++全场缓冲灯中奖
                //如果麻油选中的
                manay_result.SetActive(true);
                // Type 5 repeats type 4 step for step; only the result type that selects it
                // differs.
                mc_multis = manay_result.transform.FindChild("win_multi").gameObject;
                for(int i =0;i<12;i++)
				{
                    spName = "win_Sprite" + i;
					mc_winSprite[i] = mc_multis.transform.FindChild(spName).gameObject;
					if(shareDate.animal_result.animal3d_showPos[i]>=0)
					{
						mc_winSprite[i].SetActive(true);
						mc_winSprite[i].GetComponent<UISprite>().spriteName = sp_winAnimal[shareDate.animal_result.animal3d_showPos[i]];
						mc_winMulti[i] = mc_winSprite[i].transform.FindChild("Label").GetComponent<UILabel>();
						mc_winMulti[i].text = (shareDate.animal_result.animal3d_multi[i]).ToString();
					}
					else
					{
						mc_winSprite[i].SetActive(false);
					}
				}
                
                mc_winSprite[12] = mc_multis.transform.FindChild("win_Sprite12").gameObject;
                mc_winSprite[12].SetActive(false);
                // Same placement rule: the type goes into slot animal3d_result_length, and slot 12
                // stays hidden unless that length is 12.
                position = shareDate.animal_result.animal3d_result_length;
                mc_winSprite[position].SetActive(true);
                mc_winType_Sp = mc_winSprite[position].GetComponent<UISprite>();
                mc_winType_Sp.spriteName = sp_winType[shareDate.animal_result.animal3d_type_zhx];
                mc_winTypeMulti= mc_winType_Sp.transform.FindChild("Label").GetComponent<UILabel>();
                if(shareDate.animal_result.animal3d_type_zhx == 0)
				{
					mc_winTypeMulti.text = "2";
				}
				else if(shareDate.animal_result.animal3d_type_zhx == 1)
				{
					mc_winTypeMulti.text = "8";
				}
				else
				{
					mc_winTypeMulti.text = "2";
				}
				break;
            case 6://+++++++++全场未中奖
                //如果麻油选中的
                manay_result.SetActive(true);
                // Type 6 again repeats type 4, so an animal grid and a type slot are still drawn
                // when animal3d_win is zero.
                mc_multis = manay_result.transform.FindChild("win_multi").gameObject;
                for(int i =0;i<12;i++)
				{
                    spName = "win_Sprite" + i;
					mc_winSprite[i] = mc_multis.transform.FindChild(spName).gameObject;
					if(shareDate.animal_result.animal3d_showPos[i]>=0)
					{
						mc_winSprite[i].SetActive(true);
						mc_winSprite[i].GetComponent<UISprite>().spriteName = sp_winAnimal[shareDate.animal_result.animal3d_showPos[i]];
						mc_winMulti[i] = mc_winSprite[i].transform.FindChild("Label").GetComponent<UILabel>();
						mc_winMulti[i].text = (shareDate.animal_result.animal3d_multi[i]).ToString();
					}
					else
					{
						mc_winSprite[i].SetActive(false);
					}
				}
                
                mc_winSprite[12] = mc_multis.transform.FindChild("win_Sprite12").gameObject;
                mc_winSprite[12].SetActive(false);
                // Same placement rule as types 3 to 5 for the win-type slot.
                position = shareDate.animal_result.animal3d_result_length;
                mc_winSprite[position].SetActive(true);
                mc_winType_Sp = mc_winSprite[position].GetComponent<UISprite>();
                mc_winType_Sp.spriteName = sp_winType[shareDate.animal_result.animal3d_type_zhx];
                mc_winTypeMulti= mc_winType_Sp.transform.FindChild("Label").GetComponent<UILabel>();
                if(shareDate.animal_result.animal3d_type_zhx == 0)
				{
					mc_winTypeMulti.text = "2";
				}
				else if(shareDate.animal_result.animal3d_type_zhx == 1)
				{
					mc_winTypeMulti.text = "8";
				}
				else
				{
					mc_winTypeMulti.text = "2";
				}
				break;
            case 7://豹子走势
                //如果麻油选中的
                manay_result.SetActive(true);
                // Types 7 to 10 ignore animal3d_showPos and animal3d_multi; they read fixed table
                // entries and play_3d_animal instead.
                mc_multis = manay_result.transform.FindChild("win_multi").gameObject;

                // Every grid slot is hidden first, so only slots 0 to 3 are visible afterwards.
                for(int i =0;i<12;i++)
				{
                    spName = "win_Sprite" + i;
					mc_winSprite[i] = mc_multis.transform.FindChild(spName).gameObject;
					mc_winSprite[i].SetActive(false);
				}
				
				// Type 7 shows sp_winAnimal entries 0 to 2 in slots 0 to 2, labelled with
				// play_3d_animal at the same indexes; for example, play_3d_animal[1] = 6 labels
				// slot 1 with 6.
				mc_winSprite[0].SetActive(true);
				mc_winSprite[0].GetComponent<UISprite>().spriteName = sp_winAnimal[0];
				mc_winMulti[0] = mc_winSprite[0].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[0].text = (shareDate.animal_result.play_3d_animal[0]).ToString();
					
				mc_winSprite[1].SetActive(true);
				mc_winSprite[1].GetComponent<UISprite>().spriteName = sp_winAnimal[1];
				mc_winMulti[1] = mc_winSprite[1].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[1].text = (shareDate.animal_result.play_3d_animal[1]).ToString();
					
				mc_winSprite[2].SetActive(true);
				mc_winSprite[2].GetComponent<UISprite>().spriteName = sp_winAnimal[2];
				mc_winMulti[2] = mc_winSprite[2].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[2].text = (shareDate.animal_result.play_3d_animal[2]).ToString();
                
                mc_winSprite[12] = mc_multis.transform.FindChild("win_Sprite12").gameObject;
                mc_winSprite[12].SetActive(false);
                // Slot 3 holds the type because slots 0 to 2 are taken. The loop above hid it, so
                // it has to be turned back on.
                position = 3;
                mc_winSprite[position].SetActive(true);
                mc_winType_Sp = mc_winSprite[position].GetComponent<UISprite>();
                mc_winType_Sp.spriteName = sp_winType[shareDate.animal_result.animal3d_type_zhx];
                mc_winTypeMulti= mc_winType_Sp.transform.FindChild("Label").GetComponent<UILabel>();
                if(shareDate.animal_result.animal3d_type_zhx == 0)
				{
					mc_winTypeMulti.text = "2";
				}
				else if(shareDate.animal_result.animal3d_type_zhx == 1)
				{
					mc_winTypeMulti.text = "8";
				}
				else
				{
					mc_winTypeMulti.text = "2";
				}
				break;
            case 8://顺子走势
                //如果麻油选中的
                manay_result.SetActive(true);
                mc_multis = manay_result.transform.FindChild("win_multi").gameObject;

                for(int i =0;i<12;i++)
				{
                    spName = "win_Sprite" + i;
					mc_winSprite[i] = mc_multis.transform.FindChild(spName).gameObject;
					mc_winSprite[i].SetActive(false);
				}
				
				mc_winSprite[0].SetActive(true);
				// Type 8 uses entries 3 to 5, still drawn into slots 0 to 2, so the table index
				// and the slot index differ by 3.
				mc_winSprite[0].GetComponent<UISprite>().spriteName = sp_winAnimal[3];
				mc_winMulti[0] = mc_winSprite[0].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[0].text = (shareDate.animal_result.play_3d_animal[3]).ToString();

				mc_winSprite[1].SetActive(true);
				mc_winSprite[1].GetComponent<UISprite>().spriteName = sp_winAnimal[4];
				mc_winMulti[1] = mc_winSprite[1].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[1].text = (shareDate.animal_result.play_3d_animal[4]).ToString();
					
				mc_winSprite[2].SetActive(true);
				mc_winSprite[2].GetComponent<UISprite>().spriteName = sp_winAnimal[5];
				mc_winMulti[2] = mc_winSprite[2].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[2].text = (shareDate.animal_result.play_3d_animal[5]).ToString();
                
                mc_winSprite[12] = mc_multis.transform.FindChild("win_Sprite12").gameObject;
                mc_winSprite[12].SetActive(false);
                // Same fixed slot 3 for the type as in type 7.
                position = 3;
                mc_winSprite[position].SetActive(true);
                mc_winType_Sp = mc_winSprite[position].GetComponent<UISprite>();
                mc_winType_Sp.spriteName = sp_winType[shareDate.animal_result.animal3d_type_zhx];
                mc_winTypeMulti= mc_winType_Sp.transform.FindChild("Label").GetComponent<UILabel>();
                if(shareDate.animal_result.animal3d_type_zhx == 0)
				{
					mc_winTypeMulti.text = "2";
				}
				else if(shareDate.animal_result.animal3d_type_zhx == 1)
				{
					mc_winTypeMulti.text = "8";
				}
				else
				{
					mc_winTypeMulti.text = "2";
				}
				break;
            case 9://对子走势
                // Type 9 follows the type 7 steps with the third triple of the table.
                manay_result.SetActive(true);
                mc_multis = manay_result.transform.FindChild("win_multi").gameObject;

                for(int i =0;i<12;i++)
				{
                    spName = "win_Sprite" + i;
					mc_winSprite[i] = mc_multis.transform.FindChild(spName).gameObject;
					mc_winSprite[i].SetActive(false);
				}
				
				mc_winSprite[0].SetActive(true);
				// Entries 6 to 8 go into slots 0 to 2, with labels from play_3d_animal[6] to [8].
				mc_winSprite[0].GetComponent<UISprite>().spriteName = sp_winAnimal[6];
				mc_winMulti[0] = mc_winSprite[0].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[0].text = (shareDate.animal_result.play_3d_animal[6]).ToString();

				mc_winSprite[1].SetActive(true);
				mc_winSprite[1].GetComponent<UISprite>().spriteName = sp_winAnimal[7];
				mc_winMulti[1] = mc_winSprite[1].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[1].text = (shareDate.animal_result.play_3d_animal[7]).ToString();
					
				mc_winSprite[2].SetActive(true);
				mc_winSprite[2].GetComponent<UISprite>().spriteName = sp_winAnimal[8];
				mc_winMulti[2] = mc_winSprite[2].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[2].text = (shareDate.animal_result.play_3d_animal[8]).ToString();
                
                mc_winSprite[12] = mc_multis.transform.FindChild("win_Sprite12").gameObject;
                mc_winSprite[12].SetActive(false);
                position = 3;
                mc_winSprite[position].SetActive(true);
                mc_winType_Sp = mc_winSprite[position].GetComponent<UISprite>();
                mc_winType_Sp.spriteName = sp_winType[shareDate.animal_result.animal3d_type_zhx];
                mc_winTypeMulti= mc_winType_Sp.transform.FindChild("Label").GetComponent<UILabel>();
                if(shareDate.animal_result.animal3d_type_zhx == 0)
				{
					mc_winTypeMulti.text = "2";
				}
				else if(shareDate.animal_result.animal3d_type_zhx == 1)
				{
					mc_winTypeMulti.text = "8";
				}
				else
				{
					mc_winTypeMulti.text = "2";
				}
				break;
            case 10://散牌走势
                // Type 10 follows the type 7 steps with the last triple of the table.
                manay_result.SetActive(true);
                mc_multis = manay_result.transform.FindChild("win_multi").gameObject;

                for(int i =0;i<12;i++)
				{
                    spName = "win_Sprite" + i;
					mc_winSprite[i] = mc_multis.transform.FindChild(spName).gameObject;
					mc_winSprite[i].SetActive(false);
				}
				
				mc_winSprite[0].SetActive(true);
				// Entries 9 to 11 go into slots 0 to 2, with labels from play_3d_animal[9] to
				// [11].
				mc_winSprite[0].GetComponent<UISprite>().spriteName = sp_winAnimal[9];
				mc_winMulti[0] = mc_winSprite[0].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[0].text = (shareDate.animal_result.play_3d_animal[9]).ToString();
					
				mc_winSprite[1].SetActive(true);
				mc_winSprite[1].GetComponent<UISprite>().spriteName = sp_winAnimal[10];
				mc_winMulti[1] = mc_winSprite[1].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[1].text = (shareDate.animal_result.play_3d_animal[10]).ToString();
				
				mc_winSprite[2].SetActive(true);
				mc_winSprite[2].GetComponent<UISprite>().spriteName = sp_winAnimal[11];
				mc_winMulti[2] = mc_winSprite[2].transform.FindChild("Label").GetComponent<UILabel>();
				mc_winMulti[2].text = (shareDate.animal_result.play_3d_animal[11]).ToString();
                
                mc_winSprite[12] = mc_multis.transform.FindChild("win_Sprite12").gameObject;
                mc_winSprite[12].SetActive(false);
                // Same fixed slot 3 for the type; together, types 7 to 10 cover all 12 entries of
                // play_3d_animal.
                position = 3;
                mc_winSprite[position].SetActive(true);
                mc_winType_Sp = mc_winSprite[position].GetComponent<UISprite>();
                mc_winType_Sp.spriteName = sp_winType[shareDate.animal_result.animal3d_type_zhx];
                mc_winTypeMulti= mc_winType_Sp.transform.FindChild("Label").GetComponent<UILabel>();
                if(shareDate.animal_result.animal3d_type_zhx == 0)
				{
					mc_winTypeMulti.text = "2";
				}
				else if(shareDate.animal_result.animal3d_type_zhx == 1)
				{
					mc_winTypeMulti.text = "8";
				}
				else
				{
					mc_winTypeMulti.text = "2";
				}
				break;
		}
	}
    /// <summary>
    /// Fills the head and win-type sprites on a panel that has win_Sprite and win_type children,
    /// each with a Label. caijin picks history_huanGuan over sp_winAnimal for the head. Both
    /// lookups use animal3d_showPos[0] and animal3d_type_zhx, so the first position must be 0 to 11
    /// and the type 0 to 2.
    /// </summary>
    private void initNormalResult(GameObject father,bool caijin)
    {
        mc_winAnimal = father.transform.FindChild("win_Sprite").GetComponent<UISprite>();
        //显示中奖图片
        if(caijin)
        {
            mc_winAnimal.spriteName = history_huanGuan[shareDate.animal_result.animal3d_showPos[0]];
        }else{
            mc_winAnimal.spriteName = sp_winAnimal[shareDate.animal_result.animal3d_showPos[0]];
        }
        mc_winAnimalMulti = mc_winAnimal.transform.FindChild("Label").GetComponent<UILabel>();
        // The head label shows animal3d_multi[0], the same value that grid slot 0 shows on
        // single_result when its position is not negative.
        mc_winAnimalMulti.text = (shareDate.animal_result.animal3d_multi[0]).ToString();
        //显示中奖类型
        mc_winType_Sp = father.transform.FindChild("win_type").GetComponent<UISprite>();
        mc_winType_Sp.spriteName = sp_winType[shareDate.animal_result.animal3d_type_zhx];
        //显示胜负和的赔率
        mc_winTypeMulti = mc_winType_Sp.transform.FindChild("Label").GetComponent<UILabel>();
        // The payout label depends only on the type. Index 1 shows 8, and indexes 0 and 2 both
        // show 2. Any other value also shows 2 here, but the sp_winType lookup above would already
        // have thrown.
        if(shareDate.animal_result.animal3d_type_zhx == 0)
		{
			mc_winTypeMulti.text = "2";
		}
		else if(shareDate.animal_result.animal3d_type_zhx == 1)
		{
			mc_winTypeMulti.text = "8";
		}
		else
		{
			mc_winTypeMulti.text = "2";
		}
    }
}
