/*
 * Holds view-side state for the card table: player names and scores, the landlord seat and cards,
 * open-hand lists, the bid time and the cards the player selected. It registers itself as the
 * static instance in Awake, sizes its arrays for three players in Start, and fills the three hand
 * lists with random ids for testing. ChuPaiPoker turns the selected hand positions into ids and
 * hands the play to the drive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DDZ;
public class DDZ_Data : MonoBehaviour
{
    public static DDZ_Data instance = null;
    public const string SwitchOff = "OFF";
    public const string SwitchOn = "ON";

    private DDZ_Root root { get { return DDZ_Root.instance; } }
    public static bool isPlaySoundEffect;
    public static bool isPlaySoundGB;
    /// <summary>三张地主牌</summary>
    public int[] dizhuPokersID;
    /// <summary>是否只有出牌的功能</summary>
    public bool isOnlyChuPai = false;
    /// <summary>地主座位</summary>
    public int diZhuPosi;
    /// <summary>三个玩家的名字</summary>
    public string[] playerName;
    /// <summary>三个玩家的分数</summary>
    public int[] playerScore;
    public List<int> myPokerIDlist = new List<int>();
    public List<int> leftMingPaoPokerlist = new List<int>();
    public List<int> rightMingPaoPokerlist = new List<int>();
    /// <summary>选择出牌的牌</summary>
    public List<int> selectPokers = new List<int>();
    /// <summary>目前所在的倍数</summary>
    public int nowRate;
    public bool rightMingPai = false;
    public bool leftMingPai = false;
    public int qiangDiZhuTime = 0;
    /// <summary>最后出牌类型，用来决定是否有牌可以出，如果没有的话直接越过剩下的时间</summary>
    public PokerGroup lastPokerGroup;
    ///<summary>最后出牌的玩家的座位信息</summary>
    public int lastPlayerPosi;
    void Awake()
    {
        // Set in Awake, which Unity runs before any Start, so other scripts can read instance from
        // their Start.
        instance = this;
    }
    void Start()
    {
        playerName = new string[3];
        playerScore = new int[3];
        dizhuPokersID = new int[3];
        Test();
    }
    private void Test()
    {
        // Twenty draws per list from 0 to 53, because Random.Range with ints excludes its upper
        // bound; repeated ids are possible.
        for (int i = 0; i < 20; i++)
        {
            myPokerIDlist.Add(UnityEngine.Random.Range(0, 54));
            leftMingPaoPokerlist.Add(UnityEngine.Random.Range(0, 54));
            rightMingPaoPokerlist.Add(UnityEngine.Random.Range(0, 54));
        }
    }
    public void ChuPaiPoker()
    {
        // After this call selectPokers is read as positions in myPokerIDlist, and nothing is sent
        // when it is empty.
        root.pokerControl.MySelectPokerIndex();
        if (selectPokers.Count == 0)
        {
            return;
        }
        for (int i = 0; i < selectPokers.Count; i++)
        {
            // Each position is replaced in place by the id at that position plus one, so the list
            // holds ids rather than positions when the drive reads it. Example: position 2 with
            // myPokerIDlist[2] = 17 becomes 18.
            selectPokers[i] = myPokerIDlist[selectPokers[i]] + 1;
        }
        root.drive.ChuPai();
    }
    /// <summary>
    /// Clears the round's hands, selection, open-hand flags and bid time; names, scores, rate and
    /// landlord data are left as they are.
    /// </summary>
    public void Reset()
    {
        myPokerIDlist.Clear();
        leftMingPaoPokerlist.Clear();
        rightMingPaoPokerlist.Clear();
        selectPokers.Clear();
        rightMingPai = false;
        leftMingPai = false;
        qiangDiZhuTime = 0;
    }
}
