/*
 * Drives a round display in which a ring of 24 lights circles and stops on a position that matches
 * a result code, while the slots under scrollItemParent spin and land on result icons. OnEnable
 * runs Start if needed, seeds the slots with random icons the first time, and calls Play after
 * three seconds; Play sends a request through SHZ_GameData. PlayI restarts the slots, reads the
 * round result from SHZ_GameData and hands it to FlashOBJs. FlashOBJs chains the light run, the
 * door and icon win displays, and the score updates on the shared data object. It then calls Play
 * again unless SHZ_JiangLiText reports that no rounds remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class SHZ_JiangLiSceneController : MonoBehaviour
{
    //属性
    private int NowShowFlash
    {
        get { return nowshowFlash; }
        set
        {
            if (value >= 24)
            {
                nowshowFlash = 0; ///当前闪动值（0——23）
            }
            else
            {
                nowshowFlash = value;
            }
        }
    }
    public Button startBtn;                ///按钮
    public Transform scrollItemParent;    ///旋转的图片父级
    public Transform flashItemParent;      ///四周闪耀的父级
    public GameObject scrollPrefab;       ///滚动预制体
    public GameObject[] scrollItemPrefabs;///第三层旋转的图标预制体序列
    public Transform lastFlashOBJ;        ///之前闪烁物体
    public Transform borderItems;         ///Border

    private SHZ_JiangLiManager jiangManager;

    public float TurnSpeed = 0.03f;   ///闪烁速度

    private SHZ_JiangLiText textManage;
    private Transform itemRate;         ///从属的子物体展示倍率
    private Transform doorRate;       ///从属的子物体展示倍率
    /// <summary>
    /// Icon index per slot; PlayI starts the spin with the previous round's values and then
    /// overwrites them with the new result.
    /// </summary>
    private int[] doorItem;             ///用于图标显示的
    private int itemWinMany;             ///图标中奖倍数

    public int test;
    private int nowshowFlash;                  ///当前点亮的物体
    public SHZ_GameData data;     //接收数据
    private int resultIndex;      ///可能中奖结果

    void Start()
    {
        flashItemParent = transform.Find("JiangliPanel/FlashItems");
        scrollItemParent = transform.Find("JiangliPanel/ScrollItems");
        borderItems = transform.Find("JiangliPanel/BorderItems");
        itemRate = transform.Find("JiangliPanel/ItemRate");
        doorRate = transform.Find("JiangliPanel/DoorRate");
        textManage = transform.Find("TextJiangli").GetComponent<SHZ_JiangLiText>();
        jiangManager = GetComponent<SHZ_JiangLiManager>();
        // These are the icons for the first spin, one per slot, so scrollItemParent can hold at
        // most four children.
        doorItem = new int[] { 0, 1, 2, 3 };
        SHZ_GameData.instance.JLController = this;
    }

    public void OnEnable()
    {
        // Unity calls OnEnable before Start on the first activation, so Start is run here to
        // resolve the references first.
        if (flashItemParent == null)
        {
            Start();
        }
        // Only an empty first slot triggers seeding, so re-enabling keeps the icons left from the
        // last round.
        if (scrollItemParent.GetChild(0).childCount == 0)//初始化创建旋转物体
        {
            for (int i = 0; i < scrollItemParent.childCount; i++)
            {
                GameObject itemGOBJ = SHZ_SceneManager.CreateItem(scrollItemPrefabs[Random.Range(0, scrollItemPrefabs.Length)], scrollItemParent.GetChild(i));
                // Sets the same State value that ShowDoorItem restores after a highlight.
                itemGOBJ.GetComponent<Animator>().SetFloat("State",0f);
            }

        }
        SHZAudio.instance.Invoke("PlaylightBG",2.5f);
        Invoke("Play",3f);

        data = SHZ_GameData.instance;
    }


    /// <summary>
    ///开始表演
    /// </summary>
    public void Play()
    {
        SHZ_GameData.instance.sendGetSlotJIangjiGameMessage();//请求
    }

    /// <summary>
    ///开始表演
    /// </summary>
    public void PlayI()
    {
        SHZAudio.instance.PlaylightStart();
        resultIndex = -1;
        //1.创建新的物体，旋转停止物体
        for (int i = 0; i < scrollItemParent.childCount; i++)
        {
            // The first child is the icon left by the previous round, either seeded by OnEnable or
            // placed first by showResult. Destroy takes effect at the end of the frame.
            Destroy(scrollItemParent.GetChild(i).GetChild(0).gameObject); ///销毁原有物体
            GameObject scrollItemGOBJ = SHZ_SceneManager.CreateItem(scrollPrefab, scrollItemParent.GetChild(i));
            // Uses doorItem before the result call below replaces it, so each spin starts from the
            // icons of the last round.
            scrollItemGOBJ.GetComponentInChildren<SHZ_ItemZhun>().StartLocat(doorItem[i]); ///开始旋转
        }

        List<int> showWinDoor;
        bool IsItemWin;
        DoorWinRate doorWinRate;
        // Besides the returned stop code, this fills doorItem with the icons to land on and sets
        // the slots to highlight, whether the stop code pays, the door rate and itemWinMany.
        int ScrollStopNum = SHZ_GameData.instance.GetjiangLiMangeIntArray(out doorItem, out showWinDoor, out IsItemWin, out doorWinRate, out itemWinMany);//获取本次结果
        StartCoroutine(FlashOBJs(ScrollStopNum, doorItem, showWinDoor, IsItemWin, doorWinRate));
    }

    /// <summary>
    /// 图标闪烁表演
    /// </summary>
    /// <param name="StopScroll">该传入的图标，如果不用中奖效果需要传入-1</param>
    /// <param name="dooritemNum">传入图标显示值，用于显示该次旋转结果</param>
    /// <param name="ShowwinDoor">需要展示的图标到显示值序列，包括中奖效果,并且需要展示到序列的第一个</param>
    /// <param name="oIsItemWin">是否为图标赢取</param>
    /// <param name="odoorWinRate">Door的赢取倍率</param>
    /// <returns></returns>
    public IEnumerator FlashOBJs(int StopScroll, int[] dooritemNum,List<int> ShowwinDoor,bool oIsItemWin,DoorWinRate odoorWinRate)
    {
        //1.闪烁表演
        Coroutine flashStop = StartCoroutine(FlashStartAndStop(StopScroll));
        // The light keeps running during this wait, so the slots stop and the rates appear 2.5 s
        // into the run, before the light settles.
        yield return new WaitForSeconds(2.5f);//闪烁2.5秒
        if (odoorWinRate != DoorWinRate.none) //展示倍率
        {
            StartCoroutine(ShowDoorRate(odoorWinRate));
            data.DoorWin(odoorWinRate);   ///未从服务器数据总赢分添加Door
        }
        //2.结果表演
        showResult(dooritemNum);
        // Yielding the Coroutine handle resumes only after FlashStartAndStop ends, so the win
        // displays start once the light rests on its stop position.
        yield return flashStop; //等待停止
        
        //3.门图标中奖表演
        Coroutine DoorStop = null;
        if (ShowwinDoor.Count > 0)
        {
            // Blinks the light at its stop position while the winning slots are highlighted.
            StartCoroutine(ShowNewWinFlash());
            DoorStop = StartCoroutine(ShowDoorItem(ShowwinDoor));
            SHZAudio.instance.PlaylightWinSlot();
            if (oIsItemWin)
            {
                data.ItemWin(StopScroll,itemWinMany);   ///未从服务器数据总赢分添加item
                StartCoroutine(ShowItemRate(StopScroll));   ///展示倍率
            }
        }
        // DoorStop stays null when no slot wins, and yielding null waits only one frame.
        yield return DoorStop;
        bool isEnd=false;
        // Only a stop code of -1 uses up a round; any other stop requests another round without
        // changing the count. For example, a 3 followed by a -1 costs one round.
        if(StopScroll==-1)
        {
            isEnd = textManage.MinusTimes();
        }

        if(!isEnd)
        {
            // Play requests the next round, so the loop keeps going until MinusTimes reports that
            // the count ran out.
            Play();
        }
    }


    /// <summary>
    /// 闪动3此表示新获得的图标
    /// </summary>
    public IEnumerator ShowNewWinFlash()
    {

        // Three off/on blinks of 0.1 s each take 0.6 s and leave the light lit.
        for (int i = 0; i < 3; i++)
        {
            flashItemParent.GetChild(NowShowFlash).gameObject.SetActive(false);
            yield return new WaitForSeconds(0.1f);
            flashItemParent.GetChild(NowShowFlash).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
        flashItemParent.GetChild(NowShowFlash).gameObject.SetActive(true);
    }


    /// <summary>
    /// 展示角色倍数
    /// </summary>
    /// <param name="itemNum">角色号</param>
    /// <returns></returns>
    public IEnumerator ShowItemRate(int itemNum)
    {
        // Only stop codes 0..7 have a rate child under itemRate; -1 and any other value are only
        // logged.
        if (itemNum >= 0 && itemNum <= 7)
        {

            // Three blinks of 0.2 s on and 0.1 s off leave the rate hidden after 0.9 s.
            for (int i = 0; i < 3; i++)
            {
                itemRate.GetChild(itemNum).gameObject.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                itemRate.GetChild(itemNum).gameObject.SetActive(false);
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            Debug.Log("显示角色倍数提示越界了" + itemNum);
        }

    }

    /// <summary>
    /// 展示最后图标倍数
    /// </summary>
    /// <param name="doorWinRate"></param>
    /// <returns></returns>
    public IEnumerator ShowDoorRate(DoorWinRate doorWinRate)
    {
        yield return new WaitForSeconds(0.5f);
        if (doorWinRate != DoorWinRate.none)
        {
            SHZAudio.instance.PlaylightCent();
            int doorwinI = 0;
            // The children of doorRate are ordered left, mid, right, so mid maps to 1 and right to
            // 2.
            switch (doorWinRate)
            {
                case DoorWinRate.left: doorwinI = 0; break;
                case DoorWinRate.right: doorwinI = 2; break;
                case DoorWinRate.mid: doorwinI = 1; break;
            }

            // Five blinks take 1.5 s after the initial 0.5 s delay.
            for (int i = 0; i < 5; i++)
            {
                doorRate.GetChild(doorwinI).gameObject.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                doorRate.GetChild(doorwinI).gameObject.SetActive(false);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }


    /// <summary>
    /// 展示门里的图标
    /// </summary>
    /// <param name="doorNum"></param>
    /// <returns></returns>
    IEnumerator ShowDoorItem(List<int> doorNum)
    {
        //1.强制状态
        for (int i = 0; i < doorNum.Count; i++)
        {
            // Each value in doorNum must be a child index that is valid in both scrollItemParent
            // and borderItems.
            scrollItemParent.GetChild(doorNum[i]).GetComponentInChildren<Animator>().SetFloat("State", 1f);
        }
        //2.闪烁开始
        for (int i = 0; i < doorNum.Count; i++)
        {
            borderItems.GetChild(doorNum[i]).gameObject.SetActive(true);   //展开Border
            scrollItemParent.GetChild(doorNum[i]).GetComponentInChildren<Animator>().SetBool("dong", true);

        }
        //3.闪烁中

        yield return new WaitForSeconds(2.5f);

        //3.闪烁结束
        for (int i = 0; i < doorNum.Count; i++)
        {
            // Reverses the setup: stops the blinking, hides the border and puts State back to 0.
            scrollItemParent.GetChild(doorNum[i]).GetComponentInChildren<Animator>().SetBool("dong", false);
            borderItems.GetChild(doorNum[i]).gameObject.SetActive(false);   //收起Border
            scrollItemParent.GetChild(doorNum[i]).GetComponentInChildren<Animator>().SetFloat("State", 0f);
        }

    }




    /// <summary>
    /// 开始闪动，可以调节TurnSpeed调速度
    /// </summary>
    /// <param name="StopScroll">停止的图标编号</param>
    public IEnumerator FlashStartAndStop(int StopScroll)
    {
        // The light ends at stopFlash; preStop is five positions earlier, where the constant-speed
        // laps hand over to the slowdown. For example, stopFlash 3 gives 3-5 = -2, which wraps to
        // 22.
        int stopFlash = GetRandomFlashIndex(StopScroll);
        int preStop = stopFlash - 5;
        if (preStop < 0)  //获取转圈之前的结束值
        {
            preStop = 24 + preStop;
        }
        // lastFlashOBJ survives between rounds, so only the first run picks a random start;
        // Random.Range with ints excludes 23.
        if (lastFlashOBJ == null)
        {
            NowShowFlash = Random.Range(0, 23);                 //当前数字
            lastFlashOBJ = flashItemParent.GetChild(NowShowFlash); //当前闪光物体
            lastFlashOBJ.gameObject.SetActive(true);
        }

        int startIndex = NowShowFlash;

        // Three speed-up steps last TurnSpeed plus 0.5, 0.3 and 0.1 s; with a TurnSpeed of 0.03
        // that is 0.53, 0.33 and 0.13 s.
        for (int j = 0; j < 3; j++)                //开始加速闪烁
        {
            float time = TurnSpeed + 0.50f - 0.20f * j;  //持续时间
            NowShowFlash++;
            // The previous light goes dark once the index is two positions further, which leaves a
            // trail of three lit lights while running.
            StartCoroutine(DelayActive(lastFlashOBJ.gameObject));              //延迟CloseBorder
            lastFlashOBJ = flashItemParent.GetChild(NowShowFlash); //更新物体
            lastFlashOBJ.gameObject.SetActive(true);
            yield return new WaitForSeconds(time);
        }
        int numForTurns = 0; //转圈圈的
        while (true)
        {
            NowShowFlash++;
            StartCoroutine(DelayActive(lastFlashOBJ.gameObject));              //延迟CloseBorder
            lastFlashOBJ = flashItemParent.GetChild(NowShowFlash); //更新物体
            lastFlashOBJ.gameObject.SetActive(true);
            // A lap counts each time the index returns to where this run started; the three
            // speed-up steps never reach that point.
            if (NowShowFlash == startIndex)
            {
                numForTurns++;

            }
            yield return new WaitForSeconds(TurnSpeed);


            // After at least three laps, the run stops at the first pass over preStop.
            if (numForTurns >= 3 && NowShowFlash == preStop)
            {
                break;
            }
        }

        SHZAudio.instance.PlaylightRunEnd();
        // Turns off the two trailing lights at once, since the slowdown shows only the current
        // light; at index 1 they are 0 and 23.
        for (int k = 0; k < 2; k++)
        {
            int oldNum = NowShowFlash - (k + 1);
            if (oldNum < 0)
                oldNum = 24 + oldNum;
            flashItemParent.GetChild(oldNum).gameObject.SetActive(false);
        }

        int j2 = 0;
        while (true)            //减速同时减速进门
        {
            j2++;
            lastFlashOBJ.gameObject.SetActive(false);    ///关闭
            NowShowFlash++; ;
            lastFlashOBJ = flashItemParent.GetChild(NowShowFlash); //更新物体
            lastFlashOBJ.gameObject.SetActive(true);    ///开启
            if (NowShowFlash == startIndex)
            {
                numForTurns++;

            }

            // The delay grows by 0.12 s per step. preStop to stopFlash is five steps, so with a
            // TurnSpeed of 0.03 the waits are 0.15, 0.27, 0.39, 0.51 and 0.63 s, plus a final 0.18
            // s at the stop.
            yield return new WaitForSeconds(TurnSpeed + j2 * 0.12f);
               

            if (NowShowFlash == stopFlash)
            {
                yield return new WaitForSeconds(TurnSpeed + j2 * 0.03f);
                break;
            }

        }
    }


    /// <summary>
    /// Checks once per frame until NowShowFlash reaches two positions past its value at start, then
    /// hides the object. Callers start it after incrementing, so light n-1 goes dark at index n+2.
    /// </summary>
    IEnumerator DelayActive(GameObject gobj)
    {
        int act = NowShowFlash + 2;
        if (act >= 24)
        {
            act -= 24;
        }

        while (true)
        {

            if (act == NowShowFlash)
            {
                gobj.SetActive(false);
                break;
            }
            yield return null;
        }
    }







    /// <summary>
    /// 本次见到结果
    /// </summary>
    /// <param name="itemNum">默认（-1）不中奖，中奖传入图片路径</param>
    public void showResult(int[] itemNum)
    {
        ///显示物体
        for (int i = 0; i < scrollItemParent.childCount; i++)
        {
            // Each slot stops on its result icon, and a fresh icon of that kind is created and
            // moved to be the first child, which is the one PlayI destroys next round.
            scrollItemParent.GetChild(i).GetComponentInChildren<SHZ_ItemZhun>().StopRun(itemNum[i]);
            GameObject borderGBJ = SHZ_SceneManager.CreateItem(scrollItemPrefabs[itemNum[i]], scrollItemParent.GetChild(i)); ///创建
            borderGBJ.transform.SetSiblingIndex(0);//改变显示层

        }

    }


    /// <summary>
    /// 根据图标显示状态获取最终停止位置
    /// </summary>
    /// <param name="scrollNum">从左到右是 ，停止图标 -1 0 1 2 3 ，从左到右 4 5 6 7</param>
    /// <returns>返回显示停止Index</returns>
    public int GetRandomFlashIndex(int scrollNum)
    {
        int[] judgeIndexPool = null;
        switch (scrollNum)
        {
            // Ring positions per stop code; a code with several positions picks one at random.
            // Position 13 is in no pool, and a code outside -1..7 leaves the pool null, so the
            // lookup throws.
            case -1: judgeIndexPool = new int[] { 0, 6, 12, 18 }; break;

            case 0: judgeIndexPool = new int[] { 4, 10, 15, 21 }; break;
            case 1: judgeIndexPool = new int[] { 2, 9, 20 }; break;
            case 2: judgeIndexPool = new int[] { 5, 14, 22 }; break;
            case 3: judgeIndexPool = new int[] { 1, 8, 16 }; break;


            case 4: judgeIndexPool = new int[] { 19 }; break;
            case 5: judgeIndexPool = new int[] { 7, 17 }; break;
            case 6: judgeIndexPool = new int[] { 11, 23 }; break;
            case 7: judgeIndexPool = new int[] { 3 }; break;
        }
        return judgeIndexPool[Random.Range(0, judgeIndexPool.Length)]; ///返回随机到的图标
    }


    /// <summary>
    /// 显示图标id转换到-1-7
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public int FlashNumToMy(int num)
    {
        // Inverts the pools in GetRandomFlashIndex, so 17 gives 5; 13 and any value outside 0..23
        // fall through to 0.
        int result = 0;
        if (num == 0 || num == 6 || num == 12 || num==18)
        {
            result = -1;
        }
        else if (num == 4 || num == 10 || num == 15 || num == 21)
        {
            result = 0;
        }
        else if (num == 2 || num == 9 || num == 20)
        {
            result = 1;
        }
        else if (num == 5 || num == 14 || num == 22)
        {
            result = 2;
        }
        else if (num == 1 || num == 8 || num == 16)
        {
            result = 3;
        }
        else if (num == 19)
        {
            result = 4;
        }
        else if (num == 7 || num == 17)
        {
            result = 5;
        }
        else if (num == 11 || num == 23)
        {
            result = 6;
        }
        else if (num == 3)
        {
            result = 7;
        }

        return result;
    }

}
