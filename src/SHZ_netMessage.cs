/*
 * Carries the slot game's traffic. Start caches SHZ_GameData and the shared hall data. In debug
 * mode it stops before any network setup. Otherwise it takes the ChatClient from the object tagged
 * NetMessage, subscribes the receivers and asks for the player's info. Each request starts with
 * Begin, which writes the id, then gets its fields, and Send encodes and sends it. Each receiver
 * reads fields in wire order into SHZ_GameData, mirrors the balance into play_score, and then
 * calls the SHZ_GameData step that starts that part of the show.
 */
using UnityEngine;
using UnityNetwork;

/// <summary>
/// 水浒传的网络消息：把 SHZ_GameData 的请求发给服务器，收到结果后写入 SHZ_GameData（分数也写入 playShareData，回大厅时显示），再开始对应的表演。
/// 与 SHZ_SceneManager、SHZ_GameData 在同一个物体上。
/// </summary>
public class SHZ_netMessage : MonoBehaviour
{
    /// <summary>
    /// Stays null in debug mode, and then Send drops every message.
    /// </summary>
    ChatClient cclient;
    playShareData shareDate;
    SHZ_GameData data;

    void Start()
    {
        data = GetComponent<SHZ_GameData>();
        shareDate = playShareData.getInstance();
        // In debug mode there is no client, no listener and no request, so the scene runs without
        // a server.
        if (playShareData.DEBUG_GAME)
        {
            return;
        }
        GameObject netMessageObj = GameObject.FindGameObjectWithTag("NetMessage");
        if (netMessageObj == null)
        {
            Debug.LogError("获得网络消息对象错误");
        }
        cclient = netMessageObj.GetComponent<ChatClient>();
        //添加消息监听
        Messenger.AddListener<NetBitStream>("playGetPersonalMessage", getPersonalMessage);
        Messenger.AddListener<NetBitStream>("gameResultMessage", getSlotResult);
        Messenger.AddListener<NetBitStream>("getMarginDiceResult", getDiceResult);
        Messenger.AddListener<NetBitStream>("getMarginLightResult", getLightResult);
        Messenger.AddListener<NetBitStream>("playGetgetWarehouseMessage", getWareScore);
        Messenger.AddListener<NetBitStream>("playGetSaveWarehouseMessage", getWareScore);

        // 进入游戏：取玩家的分数、保险箱和名字
        NetBitStream stream = Begin(MessageIdentifiers.ID.ID_SEND_GET_PERSONAL_SCORE);
        // The order is game, table, seat, the same seat fields the hall picked.
        stream.WriteInt(shareDate.play_currentGame);
        stream.WriteInt(shareDate.play_currentTable);
        stream.WriteInt(shareDate.play_currentSeat);
        Send(stream);
    }

    void OnDestroy()
    {
        if (cclient != null)
        {
            Messenger.RemoveListener<NetBitStream>("playGetPersonalMessage", getPersonalMessage);
            Messenger.RemoveListener<NetBitStream>("gameResultMessage", getSlotResult);
            Messenger.RemoveListener<NetBitStream>("getMarginDiceResult", getDiceResult);
            Messenger.RemoveListener<NetBitStream>("getMarginLightResult", getLightResult);
            Messenger.RemoveListener<NetBitStream>("playGetgetWarehouseMessage", getWareScore);
            Messenger.RemoveListener<NetBitStream>("playGetSaveWarehouseMessage", getWareScore);
        }
    }

    /// <summary>
    /// The id always comes first, and callers append their fields after it.
    /// </summary>
    NetBitStream Begin(MessageIdentifiers.ID id)
    {
        NetBitStream stream = new NetBitStream();
        stream.WriteInt((int)id);
        return stream;
    }

    /// <summary>
    /// The header is encoded only once the body is complete.
    /// </summary>
    void Send(NetBitStream stream)
    {
        stream.EncodeHeader();
        if (cclient != null)
        {
            cclient._chatMgr.Send(stream);
        }
    }

    #region 发送
    /// <summary>
    /// 开始转动：每线押注和押线数（Minusbet 已从余额扣掉）
    /// </summary>
    public void sendGetSlotGameMessage()
    {
        NetBitStream stream = Begin(MessageIdentifiers.ID.ID_SEND_BET_INFO);
        stream.WriteInt(data.bet);
        stream.WriteInt(data.line);
        Send(stream);
    }

    /// <summary>
    /// 奖励游戏：请求下一次灯的结果
    /// </summary>
    public void sendLightEnd()
    {
        Send(Begin(MessageIdentifiers.ID.ID_SEND_LIGHT_END));
    }

    /// <summary>
    /// 比倍：押的大小（1 大 2 和 3 小）、倍率代码和押的分
    /// </summary>
    public void sendDiceStart()
    {
        NetBitStream stream = Begin(MessageIdentifiers.ID.ID_SEND_DICE_START);
        stream.WriteInt(data.bibeiSize);
        // The rate enum travels as its int code.
        stream.WriteInt((int)data.bibeiRate);
        stream.WriteInt(data.totalwin);
        Send(stream);
    }

    /// <summary>
    /// 一局表演结束
    /// </summary>
    public void sendSlotEnd()
    {
        Send(Begin(MessageIdentifiers.ID.ID_SEND_SLOT_END));
    }

    /// <summary>
    /// 比倍或奖励游戏结束，回到转动
    /// </summary>
    public void sendSlotStart()
    {
        Send(Begin(MessageIdentifiers.ID.ID_SEND_SLOT_START));
    }

    /// <summary>
    /// 取分：从保险箱取一次 fenRate 的分
    /// </summary>
    public void sendGetWareScore205()
    {
        NetBitStream stream = Begin(MessageIdentifiers.ID.ID_SEND_GET_WAREHOUSE_SCORE);
        // Each request moves one fenRate amount.
        stream.WriteInt(data.cunqufen.fenRate);
        Send(stream);
    }

    /// <summary>
    /// 存分：把一次 fenRate 的分存入保险箱
    /// </summary>
    public void sendGetWareScore207()
    {
        NetBitStream stream = Begin(MessageIdentifiers.ID.ID_SEND_SAVE_WAREHOUSE_SCORE);
        stream.WriteInt(data.cunqufen.fenRate);
        Send(stream);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void sendExitGameMessage()
    {
        NetBitStream stream = Begin(MessageIdentifiers.ID.ID_SEND_PLAY_EXIT_GAME);
        // The order is game, then table.
        stream.WriteInt(shareDate.play_currentGame);
        stream.WriteInt(shareDate.play_currentTable);
        Send(stream);
    }
    #endregion

    #region 接收
    /// <summary>
    /// 分数、保险箱、名字
    /// </summary>
    void getPersonalMessage(NetBitStream stream)
    {
        int score, wareScore;
        string name;
        stream.ReadInt(out score);
        stream.ReadInt(out wareScore);
        stream.ReadString(out name);
        // The name and score are set first, then the game and warehouse amounts are shown
        // together.
        data.SetNameScroe(score, name);
        shareDate.play_score = score;
        data.QuCunFeng(score, wareScore);
    }

    /// <summary>
    /// 转动结果：余额、总赢、押线、押注、总押，15 格图标（按行），18 条赢线（每线左、右各一条：个数、图标、起始、赔分），
    /// 全盘奖（没有为 -1）、全盘赔分、大奖、奖励次数
    /// </summary>
    void getSlotResult(NetBitStream stream)
    {
        int credit, totalWin, line, bet, totalbet;
        stream.ReadInt(out credit);
        stream.ReadInt(out totalWin);
        stream.ReadInt(out line);
        stream.ReadInt(out bet);
        stream.ReadInt(out totalbet);
        data.SaveBaseScore(credit, totalWin, line, bet, totalbet);
        shareDate.play_score = credit;
        // 新数组：转轮表演时还要从上一局的图标开始转
        data.surfaceList = new int[15];
        // Icons are stored by cell index 0 to 14.
        for (int i = 0; i < 15; i++)
        {
            int item;
            stream.ReadInt(out item);
            data.SaveItem(i, item);
        }
        // Next come 72 ints in 18 groups of four, and each group is stored whole for its index.
        for (int i = 0; i < 18; i++)
        {
            int[] win = new int[4];
            for (int j = 0; j < 4; j++)
            {
                stream.ReadInt(out win[j]);
            }
            data.SavelineWin(i, win);
        }
        // After the line groups come four trailing ints. StartLevel runs last, so every field is
        // set before the show begins.
        stream.ReadInt(out data.allWin);
        stream.ReadInt(out data.special);
        stream.ReadInt(out data.bigScore);
        stream.ReadInt(out data.jlmaliTimes);
        data.StartLevel();
    }

    /// <summary>
    /// 骰子结果：骰子1、骰子2、开的大小（1 大 2 和 3 小）、赢的分（输为 0）、余额
    /// </summary>
    void getDiceResult(NetBitStream stream)
    {
        stream.ReadInt(out data.touzi1);
        stream.ReadInt(out data.touzi2);
        stream.ReadInt(out data.bibeiSize);
        // bibeiSize and totalwin overwrite the values sent: the size that opened, and the win (0
        // on a loss).
        stream.ReadInt(out data.totalwin);
        stream.ReadInt(out data.credit);
        shareDate.play_score = data.credit;
        data.StartBibei();
    }

    /// <summary>
    /// 灯的结果：停的位置（0-23）、四个门的图标、本次赢分、剩余次数、余额
    /// </summary>
    void getLightResult(NetBitStream stream)
    {
        stream.ReadInt(out data.jlstopPoint);
        // A fresh four-door array is made for each light result.
        data.jldoorHero = new int[4];
        for (int i = 0; i < 4; i++)
        {
            stream.ReadInt(out data.jldoorHero[i]);
        }
        stream.ReadInt(out data.jlwin);
        stream.ReadInt(out data.jlmaliTimes);
        stream.ReadInt(out data.credit);
        shareDate.play_score = data.credit;
        // Starts only after the balance and remaining times are stored.
        data.StartJiangLi();
    }

    /// <summary>
    /// 存分、取分的结果：游戏分和保险箱分
    /// </summary>
    void getWareScore(NetBitStream stream)
    {
        int score, wareScore;
        stream.ReadInt(out score);
        stream.ReadInt(out wareScore);
        // Serves both the fetch reply and the save reply.
        data.QuCunFeng(score, wareScore);
        shareDate.play_score = score;
    }
    #endregion
}
