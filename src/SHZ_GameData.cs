/*
 * Holds the slot game's shared state as a singleton set in Awake: balance, bets, the 15-cell reel
 * surface, 18 winning-line slots, the dice-double and bonus results, and links to the scene
 * controllers and text objects. Incoming values pass through SaveBaseScore, SaveItem and
 * SavelineWin. These remap server indices to local ones with heroToMy and listToMy, and they log
 * any value that is out of range without rejecting it. Scene controllers read the results back
 * through the Get methods. The send methods forward requests to the SHZ_netMessage component that
 * Start takes from the scene manager's GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class SHZ_GameData : MonoBehaviour {

    /// <summary>
    /// 0 小马,1 手铐,2 跑车,3 玫瑰,4 钻戒,5 皇冠,6 大横幅,7 红星,8 福字
    /// </summary>
    public static int[] heroToMy = { 8, 7, 6, 5, 4, 3, 2, 1, 0 };
    /// <summary>
    /// Maps server cell order to local order: server index i goes to local index listToMy[i]. The
    /// first five server cells land at 0, 3, 6, 9 and 12, and the next five at 1, 4, 7, 10 and 13.
    /// </summary>
    public static int[] listToMy = { 0, 3, 6, 9, 12, 1, 4, 7, 10, 13, 2, 5, 8, 11, 14 };
    /// <summary>
    /// This is a shared output buffer. ListToMy returns this same array on every call, so a result
    /// kept by a caller is overwritten by the next call.
    /// </summary>
    static int[] oDeal = new int[15];
    public static int[] ListToMy(int[] deal)
    {
        // deal must hold at least 15 entries, or indexing it throws IndexOutOfRangeException.
        for (int i = 0; i < 15; i++)
        {
            oDeal[listToMy[i]] = deal[i];
        }
        return oDeal;
    }

    /// <summary>
    /// 获得当前的单例
    /// </summary>
    public static SHZ_GameData instance;

    public string playerName;
    /// <summary>
    /// 余额
    /// </summary>
    public int credit;
    /// <summary>
    /// 总赢
    /// </summary>
    public int totalwin;
    /// <summary>
    /// 押线数
    /// </summary>
    public int line;
    /// <summary>
    /// 每线注码
    /// </summary>
    public int bet;
    /// <summary>
    /// 总注
    /// </summary>
    public int totalbet;

    /// <summary>
    /// 获得主界面表面的英雄成绩
    /// </summary>
    public int[] surfaceList;
    /// <summary>
    /// 获得赢了的线和英雄
    /// </summary>
    public List<int[]> lineWin;
    /// <summary>
    /// 是否翻倍
    /// </summary>
    public bool isPlusWin;
    /// <summary>
    /// 赢的总数
    /// </summary>
    public int allWin;
    /// <summary>
    /// 万能图数
    /// </summary>
    public int special;

    #region 比倍数据
    /// <summary>
    /// 赢的分数如果从比倍
    /// </summary>
    public int bigScore;

    /// <summary>
    /// 开奖结果 0:赔  1：大 2：和 3：小
    /// </summary>
    public int bibeiSize;

    /// <summary>
    /// 骰子1结果
    /// </summary>
    public int touzi1;

    /// <summary>
    /// 骰子2结果
    /// </summary>
    public int touzi2;
    /// <summary>
    /// 比倍选择结果
    /// </summary>
    public int bibeichose;
    /// <summary>
    /// 比倍倍率
    /// </summary>
    public int bibeiWinBet;
    /// <summary>
    /// 比倍赢
    /// </summary>
    public int bibeiwin;
    /// <summary>
    /// Backing field for bibeiRate. It holds the converted multiplier, not the value that was
    /// assigned.
    /// </summary>
    float _bibeiRate;
    public int jlmaliTimes; //剩余奖励次数
    public int[] jldoorHero;
    public int jlstopPoint;
    public int jlbet;
    public int jlwin;

    /// <summary>
    /// Cleared by sendGetSlotBIbeiGameMessage just before its request goes out.
    /// </summary>
    public bool netOk;
    #endregion




    #region 数据字段
    /// <summary>
    /// 最低押注
    /// </summary>
    public int minBet
    {
        get
        {
            // The value lives on leveText, so reading it before leveText is linked throws
            // NullReferenceException.
            return leveText.minlineBet;
        }

        set
        {
            leveText.minlineBet = value;
        }
    }
    /// <summary>
    /// 最大押注
    /// </summary>
    public int maxBet
    {
        // Write-only; the value is stored in leveText.maxlineBet.
        set
        {
            leveText.maxlineBet = value;
        }
    }
    /// <summary>
    /// 特色性最大押注
    /// </summary>
    public int maxKingBet
    {

        set
        {
            // Writes leveText.lineBet rather than a field of this class.
            leveText.lineBet = value;
        }
    }
    /// <summary>
    /// 比倍的倍率
    /// </summary>
    public float bibeiRate
    {
        get { return _bibeiRate; }
        set
        {
            // The mapping is inverse: 0.5 stores 3, 1 stores 2 and 2 stores 1. Any other value
            // leaves the previous rate in place, and the comparison is exact, so 0.49 matches
            // nothing.
            if (value.Equals(0.5f))
            {
                _bibeiRate = 3;
            }
            if (value.Equals(1f))
            {
                _bibeiRate = 2;
            }
            if (value.Equals(2f))
            {
                _bibeiRate = 1;
            }

            return;
        }
    }

    #region 数据连接
    /// <summary>
    /// 网络数据获取
    /// </summary>
    public SHZ_netMessage net;
    #endregion

    #region 场景连接
    /// <summary>
    /// 主场景老虎机管理类
    /// </summary>
    public SHZ_LeveMange leveMange;
    /// <summary>
    /// 比倍场景动画管理类
    /// </summary>
    public SHZ_BibeiManage bibeiMange;
    /// <summary>
    /// 获得游戏场景中文字控制
    /// </summary>
    public SHZ_LevelText leveText;

    public int wareScore;

    /// <summary>
    /// 获得奖励场景文字控制
    /// </summary>
    public SHZ_JiangLiText jiangliText;
    /// <summary>
    /// 获得比倍场景文字控制
    /// </summary>
    public SHZ_BibeiText bibeiText;
    /// <summary>
    /// 获得奖励场景游戏控制器
    /// </summary>
    public SHZ_JiangLiManager jiangliMange;

    public SHZ_RightTop rightTop;

    public SHZ_JiangLiSceneController JLController;

    public SHZ_LevelSceneController levelcontroller;

    SHZ_SceneManager sceneManger;
    /// <summary>
    /// 获得比倍场景控制器
    /// </summary>
    public SHZ_bibeiSceneController bibeiController;
    public SHZcunqufen cunqufen
    {
        get
        {
            // The scene manager on this same GameObject is looked up on first use, and cunqufen is
            // read from and written to it.
            if (sceneManger == null)
            {
                sceneManger = GetComponent<SHZ_SceneManager>();
            }
            return sceneManger.cunqufen;
        }
        set
        {
            if (sceneManger == null)
            {
                sceneManger = GetComponent<SHZ_SceneManager>();
            }
            sceneManger.cunqufen = value;
        }
    }
    #endregion

    #endregion
    #region 数据恢复
    /// <summary>
    /// Both restore properties discard whatever is assigned and read back totalwin or credit.
    /// </summary>
    public int NotnetTotalwin
    {
        get { return totalwin; }
        set { }
    }
    public int Notnetcredit
    {
        get { return credit; }
        set { }
    }

    public int tobibeicredit;//比倍的时候剩下的分，用于下一轮计算
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Start allocates the surface and fills lineWin with 18 entries that all point to one
        // empty array. SaveItem and SavelineWin need these collections, so they must not run
        // before Start.
        surfaceList = new int[15];//实例化表面数组
        int[] temp = { };//实例化临时中间状态
        lineWin = new List<int[]>();//实例化list
        for (int i = 0; i < 18; i++)
        {
            lineWin.Add(temp);//设置为没有赢得状态
        }
        credit = 0;//信用
        // net is taken from the scene manager's GameObject, not from this one.
        net = SHZ_SceneManager.instance.GetComponent<SHZ_netMessage>();
        //单个押注
        bet = 5;
        //押线数
        line = 9;

        // With the default bet of 5 and 9 lines, the total bet is 45.
        totalbet = bet * line;  //总押注

        playerName = "哇哇哇1";
    }
    /// <summary>
    /// Returns num unchanged in both cases. When isBool is false it only invokes log first, so a
    /// bad value is reported but still stored by the caller.
    /// </summary>
    public int checkNum(int num, bool isBool, LogHandler log)
    {
        if (isBool)
        {

            return num;
        }
        else
        {
            log();
            return num;
        }
    }

    /// <summary>
    /// 存储游戏场景的基本信息
    /// </summary>
    /// <param name="_credit">余额</param>
    /// <param name="_toTalWin">总赢</param>
    /// <param name="_line">押线</param>
    /// <param name="_bet">押注</param>
    /// <param name="_totalbet">总押</param>
    public void SaveBaseScore(int _credit, int _toTalWin, int _line, int _bet, int _totalbet)
    {

        credit = checkNum(_credit, _credit >= 0, delegate ()
        {
            Debug.LogError("-------------------总分不对" + _credit);
        }
        );
        totalwin = checkNum(_toTalWin, _toTalWin >= 0, delegate ()
        {
            Debug.LogError("-------------------总赢不对" + _toTalWin);
        }
        );
        // Lines must be between 0 and 9 and the bet must be strictly positive. Balance, total win
        // and total bet only need to be non-negative.
        line = checkNum(_line, (_line >= 0) && _line <= 9, delegate ()
        {
            Debug.LogError("-------------------押线数不对" + _line);
        }
        );
        bet = checkNum(_bet, _bet > 0, delegate ()
      {
          Debug.LogError("-------------------押注不对" + _bet);
      }
        );
        totalbet = checkNum(_totalbet, _totalbet >= 0, delegate ()
        {
            Debug.LogError("-------------------总押不对" + _totalbet );
        }
        );
    }
    /// <summary>
    /// 存储表面英雄
    /// </summary>
    /// <param name="i">第几格</param>
    /// <param name="item">对应英雄</param>
    public void SaveItem(int i, int item)
    {
        // The server symbol is reversed through heroToMy (server 0 becomes local 8, and 8 becomes
        // 0) and stored in the remapped cell.
        surfaceList[listToMy[i]] = heroToMy[checkNum(item, (item >= 0) && (item <= 8 ), delegate ()
        {
            Debug.LogError("-------------------头像代码不对" + item);
        }
        )];
    }
    /// <summary>
    ///  存储赢线条数英雄
    /// </summary>
    /// <param name="i">第几条线</param>
    /// <param name="line">线上数据</param>
    public void SavelineWin(int i, int[] line)
    {
        // Expected layout is four entries: a marker where greater than 0 means a win, the symbol,
        // a start position from 0 to 5, and the payout. Only the symbol is converted; the other
        // two are only checked.
        if (line.Length != 4)
        {
            Debug.LogError("-------------------------赢了的线的数量不对，收到的个数：" + line.Length);
        }
        if (line[0] > 0)
        {
            line[1] = heroToMy[checkNum(line[1], (line[1] >= 0) && (line[1] <= 8), delegate ()
            {
                Debug.LogError("-------------------赢线头像不对,头像:" + line[1]);
            }
            )];
            checkNum(line[2], (line[2] >= 0) && (line[2] <= 5), delegate ()
            {
                Debug.LogError("-------------------赢线起始位置不对,起始位置:" + line[2]);
            }
            );
            checkNum(line[3], line[3] >= 0, delegate ()
            {
                Debug.LogError("-------------------赔分不对,赔分:" + line[3]);
            }
            );
        }
        // The caller's array is stored by reference after line[1] has been rewritten in place, so
        // the caller also sees the converted symbol.
        lineWin[i] = line;
    }
    /// <summary>
    /// 获取本地余额
    /// </summary>
    /// <param name="gameScorel">游戏余额</param>
    /// <param name="wareScorel">保险箱余额</param>
    public void QuCunFeng(int gameScorel, int wareScorel)
    {
        credit = gameScorel;
        wareScore = wareScorel;
        // Updates the deposit panel and the level text's credit together so both show the same
        // balance.
        cunqufen.SetScore(credit, wareScore);
        leveText.m_credit = credit;
    }

    internal void SetNameScroe(int score, string name)
    {
        cunqufen.SetgameScore(score);
        credit = score;
        playerName = name;
        rightTop.SetPlayerName(playerName);

    }

    #region 整理数据


    /// <summary>
    ///  获得比倍场景判定
    /// </summary>
    /// <param name="oresultType">大小</param>
    /// <param name="oshaizi1">骰子1</param>
    /// <param name="oshaizi2">骰子2</param>
    /// <param name="obibeiwinBet">赢的倍率</param>
    /// <returns>骰子点数和</returns>
    public int GetBibeiOpenResult(out BetType oresultType, out int oshaizi1, out int oshaizi2, out int obibeiwinBet)
    {
        // bibeiSize values 1, 2 and 3 give big, tie and small; 0 and any other value fall back to
        // big.
        switch (bibeiSize)
        {
            case 1:
                oresultType = BetType.da;
                break;
            case 2:
                oresultType = BetType.he;
                break;
            case 3:
                oresultType = BetType.xiao;
                break;
            default:
                oresultType = BetType.da;
                break;
        }
        // A tie pays 6, matching dice such as 3 and 3 pay 4, and any other pair pays 2. For
        // example, bibeiSize 3 with dice 2 and 5 gives small, a multiplier of 2 and a return value
        // of 7.
        if (oresultType == BetType.he)
        {
            obibeiwinBet = 6;
        }
        else if (touzi1 == touzi2)
        {
            obibeiwinBet = 4;
        }
        else
        {
            obibeiwinBet = 2;
        }

        oshaizi1 = touzi1;
        oshaizi2 = touzi2;
        return touzi1 + touzi2;
    }

    public int GetjiangLiMangeIntArray(out int[] odoorItem
    , out List<int> odoorwintItem
    , out bool ooIsItemWin
    , out DoorWinRate odoorWinRate
    , out int oItemWinMany
   )
    {
        // Converts the bonus stop point to a local symbol, then lets the bonus manager work out
        // door wins against the stored door symbols. odoorItem is the jldoorHero array itself.
        int stopItem = JLController.FlashNumToMy(jlstopPoint);
        odoorItem = jldoorHero;
        odoorwintItem = jiangliMange.CheckDoorWin(stopItem, jldoorHero, out odoorWinRate, out ooIsItemWin, out oItemWinMany);
        Debug.Log("停的位置" + jlstopPoint + "图像" + stopItem);
        return stopItem;
    }



    /// <summary>
    /// 获得主场景图像
    /// </summary>
    /// <param name="owinLineNum">赢的线</param>
    /// <param name="owinLinkType">连线排列</param>
    /// <param name="oWinType">赢的图像</param>
    /// <param name="omaxWinRole">最大奖励倍数规则</param>
    /// <param name="oisPrize">奖励种类</param>
    /// <returns></returns>
    public int[] GetIntArray(out List<int> owinLineNum, out List<LinkType> owinLinkType, out List<int[]> oWinType, out int omaxWinRole, out SHZ_LeveMange.PrizeHint oisPrize)
    {
        // Passes straight through to the level manager, which fills every out value.
        return leveMange.GetIntArrayNet(out owinLineNum, out owinLinkType, out oWinType, out omaxWinRole, out oisPrize);
    }

    #endregion
    #region 调动场景
    /// <summary>
    /// 游戏开始
    /// </summary>
    public void StartJiangLi()
    {
        JLController.PlayI();
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartLevel()
    {

        // PlayRun is a coroutine started on this component, so it stops if this GameObject is
        // deactivated.
        StartCoroutine(levelcontroller.PlayRun());

    }

    public void MinusTimes()
    {
    }


    #endregion
    /// <summary>
    /// 门奖励结算
    /// </summary>
    /// <param name="odoorWinRate">赢了的类型</param>
    public void DoorWin(DoorWinRate odoorWinRate)
    {
        // DoorWin and ItemWin settle the same way: the pending bonus win jlwin is added to
        // totalwin and then cleared. Calling either one twice therefore adds the amount only once.
        totalwin += jlwin;
        jlwin = 0;
        jiangliText.totalwin.text = totalwin.ToString();
    }
    /// <summary>
    ///  英雄奖励
    /// </summary>
    /// <param name="StopScroll">互动场景上停的号码</param>
    /// <param name="itemWinMany">赢的倍数</param>
    internal void ItemWin(int StopScroll, int itemWinMany)
    {
        totalwin += jlwin;
        jlwin = 0;
        jiangliText.totalwin.text = totalwin.ToString();
    }

    /// <summary>
    /// 将分数加入到总信用
    /// </summary>
    /// <param name="scroe">分数</param>
    public void AddCredit(int scroe)
    {
    }
    public void SaveDate()
    {

    }

    /// <summary>
    /// 刷新押注
    /// </summary>
    public void UpdateBet()
    {
        // Resets the per-line bet to the minimum held by leveText and recomputes the total; for
        // example, a minimum of 10 with 9 lines shows 90.
        bet = minBet;
        totalbet = bet * line;
        leveText.bet.text = bet.ToString();
        leveText.totalBet.text = totalbet.ToString();
    }

    #region 网络消息   
    /// <summary>
    /// 发送开始游戏协议
    /// </summary>
    public void sendGetSlotGameMessage()
    {
        net.sendGetSlotGameMessage();
    }
    /// <summary>
    /// 发送开始奖励游戏协议
    /// </summary>
    public void sendGetSlotJIangjiGameMessage()
    {
        net.sendLightEnd();
    }
    /// <summary>
    /// 发送开始比倍游戏协议
    /// </summary>
    public void sendGetSlotBIbeiGameMessage()
    {
        // netOk is cleared first, then the same start-game request as sendGetSlotGameMessage is
        // sent.
        netOk = false;
        net.sendGetSlotGameMessage();
    }
    /// <summary>
    /// 发送取余额协议
    /// </summary>
    public void sendGetWareScore205()
    {
        net.sendGetWareScore205();
    }

    internal void sendGetWareScore207()
    {
        net.sendGetWareScore207();
    }
    /// <summary>
    /// 发送结束事件
    /// </summary>
    public void sendSlotEnd()
    {
        net.sendSlotEnd();
    }
    /// <summary>
    /// 发送开始转动请求
    /// </summary>
    public void sendSlotStart()
    {
        net.sendSlotStart();
    }
    /// <summary>
    /// 发送开始转动骰子
    /// </summary>
    public void sendDiceStart()
    {
        net.sendDiceStart();
    }
    /// <summary>
    /// 比倍
    /// </summary>
    public void StartBibei()
    {
        bibeiController.OpenResultI();
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void sendExitGameMessage()
    {
        net.sendExitGameMessage();
    }


    #endregion

    #region 文件定义参考例子
    /// <summary>
    /// Callback type that checkNum invokes to report an out-of-range value.
    /// </summary>
    public delegate void LogHandler();
    #endregion
}
