/*
 * Produces the 15 symbols of a 3-row, 5-reel slot screen and the winning lines on it, either
 * locally through GetIntArray or from server results through GetIntArrayNet. Locally, CreateRanNum
 * fills nums reel by reel, CheckLink walks paylines 1 to data.line through CheckeArray, and each
 * hit appends to three parallel lists: winLineNum, winLinkType and winType. Those lists are fields
 * that are cleared and refilled on every call and handed out as the same objects, so callers see
 * them change on the next spin. GetShowWinIndex maps a line and link type back to the cell
 * indices. Start must run first, since it sets data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SHZ_LeveMange : MonoBehaviour
{
    /// <summary>
    /// Outcome class returned with a spin: Overall when the whole screen counts as one win, Prize
    /// for a big single win, NotPrize otherwise; each getter below decides it by different rules.
    /// </summary>
    public enum PrizeHint
    {
        NotPrize,
        Overall,
        Prize
    }

    #region 变量

    //15个数据
    private int[] nums;

    /// <summary>
    /// Test mode only: cell indices in nums (0–14) that CreateRanNum overwrites when test is set;
    /// needs at least five entries.
    /// </summary>
    public int[] linearray;
    /// <summary>
    /// Symbols written into those cells, paired by position with linearray; also needs at least
    /// five entries.
    /// </summary>
    public int[] proArray;

    public bool test;

    private int ma;
    private SHZ_LevelText text;
    private SHZ_netMessage net;
    private SHZ_GameData data;

    //中奖产品拿到的号
    private List<int> winLineNum = new List<int>();

    //中奖产品的线条类型
    private List<LinkType> winLinkType = new List<LinkType>();

    //中奖线条的产品值
    private List<int[]> winType = new List<int[]>();

    #endregion

    //生成随机数
    private int[,] ranNum = new int[3, 5];

    /// <summary>
    /// Wild symbol value: CheckeArray names a win by the first non-wild symbol in a span and
    /// GetIntArray counts wilds against it, while IsThreeEqual matches on a literal 8, so both must
    /// change together.
    /// </summary>
    private int longNum = 8;

    //开始运行函数
    private void Start()
    {
        bool isLR;
        // Evaluates a fixed line of wilds around a 2; it counts as five and reads levelText.Bet,
        // which resolves levelText through the lazy getter, and it leaves one entry in winType
        // until the next Clear.
        CheckeArray(new[] { 8, 8, 2, 8, 8 }, out isLR);
        net = SHZ_SceneManager.instance.transform.GetComponent<SHZ_netMessage>();
        data = SHZ_GameData.instance;
        // Registers this instance on the shared SHZ_GameData.
        data.leveMange = this;
    }

    //样式二：接收服务器消息
    public int[] GetIntArrayNet(out List<int> owinLineNum, out List<LinkType> owinLinkType,
        out List<int[]> oWinType, out int omaxWinRole, out PrizeHint oisPrize)
    {
        data.credit = SHZ_GameData.instance.credit;
        // These lists are the same objects returned by earlier calls of either getter, so clearing
        // here also empties what those callers hold.
        winLineNum.Clear();
        winType.Clear();
        winLinkType.Clear();

        List<int[]> LineWin = SHZ_GameData.instance.lineWin;
        int winMaxRole = 0;
        // allWin above -1 takes precedence over bigScore; e.g. allWin 0 with bigScore 500 still
        // gives Overall.
        if (data.allWin > -1)
            oisPrize = PrizeHint.Overall;
        else if (data.bigScore > 0)
            oisPrize = PrizeHint.Prize;
        else
            oisPrize = PrizeHint.NotPrize;

        if (oisPrize == PrizeHint.Overall)
        {
            winLineNum.Add(10);
            winLinkType.Add(LinkType.Null);
            winType.Add(new[] { 0, 5, data.special });
        }

        // Each lineWin entry is read as {count, symbol, start, amount}; only counts of 3 or more
        // are kept.
        for (int i = 0; i < LineWin.Count; i++)
            if (LineWin[i][0] >= 3)
            {
                int lineNum;
                if (i % 2 == 1)
                    lineNum = (i + 1) / 2;
                else
                    lineNum = (i + 2) / 2;
                winLineNum.Add(lineNum);
                winLinkType.Add(ToMyLinkType(i, LineWin[i][0], LineWin[i][2]));
                winType.Add(new[] { LineWin[i][1], LineWin[i][0], LineWin[i][3] });
                // Tracks the highest symbol among kept lines, starting from 0, so an Overall-only
                // result reports 0.
                if (LineWin[i][1] > winMaxRole)
                    winMaxRole = LineWin[i][1];
            }

        omaxWinRole = winMaxRole;
        owinLineNum = winLineNum;
        owinLinkType = winLinkType;
        oWinType = winType;
        // The returned cells come from the game data, not from nums.
        return SHZ_GameData.instance.surfaceList;
    }

    //检查链接
    private void CheckLink()
    {
        bool isLR = false;
        ma = 0;
        winType.Clear();
        winLineNum.Clear();
        winLinkType.Clear();
        //第1
        LinkType link = CheckeArray(new[] { nums[1], nums[4], nums[7], nums[10], nums[13] }, out isLR);
        // CheckeArray has already appended the winType payout for this hit, so the line entry
        // added here lines up with it by index.
        if (link != LinkType.Null)
        {
            WinLinkAdd(1, link);
            // isLR means the left three and the right three matched separately, so the same line
            // is recorded a second time as right3.
            if (isLR)
                WinLinkAdd(1, LinkType.right3);
        }

        if (data.line == 1) return;
        //第2
        link = CheckeArray(new[] { nums[0], nums[3], nums[6], nums[9], nums[12] }, out isLR);
        if (link != LinkType.Null)
        {
            WinLinkAdd(2, link);
            if (isLR)
                WinLinkAdd(2, LinkType.right3);
        }

        if (data.line == 2) return;
        //第3
        link = CheckeArray(new[] { nums[2], nums[5], nums[8], nums[11], nums[14] }, out isLR);
        if (link != LinkType.Null)
        {
            WinLinkAdd(3, link);
            if (isLR)
                WinLinkAdd(3, LinkType.right3);
        }

        if (data.line == 3) return;
        //第4
        link = CheckeArray(new[] { nums[0], nums[4], nums[8], nums[10], nums[12] }, out isLR);
        if (link != LinkType.Null)
        {
            WinLinkAdd(4, link);
            if (isLR)
                WinLinkAdd(4, LinkType.right3);
        }

        if (data.line == 4) return;
        //第5
        link = CheckeArray(new[] { nums[2], nums[4], nums[6], nums[10], nums[14] }, out isLR);
        if (link != LinkType.Null)
        {
            WinLinkAdd(5, link);
            if (isLR)
                WinLinkAdd(5, LinkType.right3);
        }

        if (data.line == 5) return;
        //第6
        link = CheckeArray(new[] { nums[0], nums[3], nums[7], nums[9], nums[12] }, out isLR);
        if (link != LinkType.Null)
        {
            WinLinkAdd(6, link);
            if (isLR)
                WinLinkAdd(6, LinkType.right3);
        }

        if (data.line == 6) return;
        //第7
        link = CheckeArray(new[] { nums[2], nums[5], nums[7], nums[11], nums[14] }, out isLR);
        if (link != LinkType.Null)
        {
            WinLinkAdd(7, link);
            if (isLR)
                WinLinkAdd(7, LinkType.right3);
        }

        if (data.line == 7) return;
        //第8
        link = CheckeArray(new[] { nums[1], nums[5], nums[8], nums[11], nums[13] }, out isLR);
        if (link != LinkType.Null)
        {
            WinLinkAdd(8, link);
            if (isLR)
                WinLinkAdd(8, LinkType.right3);
        }

        if (data.line == 8) return;
        //第9
        link = CheckeArray(new[] { nums[1], nums[3], nums[6], nums[9], nums[13] }, out isLR);
        if (link != LinkType.Null)
        {
            WinLinkAdd(9, link);
            if (isLR)
                WinLinkAdd(9, LinkType.right3);
        }
    }

    //中奖数据添加
    private void WinLinkAdd(int lineNum, LinkType linkType)
    {
        winLineNum.Add(lineNum);
        winLinkType.Add(linkType);
    }

    /// <summary>
    ///     检查链接
    /// </summary>
    /// <param name="array">图标5个图标</param>
    /// <param name="isLR">是中间一起中奖了</param>
    /// <returns>返回路线类型，或者空链接</returns>
    private LinkType CheckeArray(int[] array, out bool isLR)
    {
        // Patterns are tried from longest to shortest: all five, left four, left three (with an
        // optional separate right three), right four, right three. Overlapping wild-aware triples
        // decide each one, so {8,8,2,8,8} passes every triple and counts as five 2s.
        if (IsThreeEqual(array[0], array[1], array[2]) && IsThreeEqual(array[1], array[2], array[3]) &&
            IsThreeEqual(array[0], array[3], array[4]) && IsThreeEqual(array[1], array[2], array[4]))
        {
            // Names the win by the first non-wild symbol in the span, or by the wild if all are
            // wild. Payout is Bet * count * (symbol + 1); Bet 10, symbol 3, count 5 gives 200.
            for (int i = 0; i < 5; i++)
            {
                if (array[i] != longNum)
                {
                    winType.Add(new[] { array[i], 5, levelText.Bet * 5 * ((array[i] + 1) / 1) });
                    break;
                }

                if (i == 4)
                    winType.Add(new[] { longNum, 5, levelText.Bet * 5 * ((longNum + 1) / 1) });
            }

            isLR = false;
            return LinkType.five;
        }

        if (IsThreeEqual(array[0], array[1], array[2]) && IsThreeEqual(array[1], array[2], array[3]) &&
            IsThreeEqual(array[0], array[2], array[3]))
        {
            for (int j = 0; j < 4; j++)
            {
                if (array[j] != longNum)
                {
                    winType.Add(new[] { array[j], 4, levelText.Bet * 4 * ((array[j] + 1) / 1) });
                    break;
                }

                if (j == 3)
                    winType.Add(new[] { longNum, 4, levelText.Bet * 4 * ((longNum + 1) / 1) });
            }

            isLR = false;
            return LinkType.left4;
        }

        if (IsThreeEqual(array[0], array[1], array[2]))
        {
            for (int k = 0; k < 3; k++)
            {
                if (array[k] != longNum)
                {
                    winType.Add(new[] { array[k], 3, levelText.Bet * 3 * ((array[k] + 1) / 1) });
                    break;
                }

                if (k == 2)
                    winType.Add(new[] { longNum, 3, levelText.Bet * 4 * ((longNum + 1) / 1) });
            }

            // Cells 2–4 are checked on their own and share cell 2 with the left match; {3,3,8,5,5}
            // gives a left three of 3s and a right three of 5s through the shared wild.
            if (IsThreeEqual(array[2], array[3], array[4]))
            {
                for (int l = 2; l < 5; l++)
                    if (array[l] != longNum)
                    {
                        winType.Add(new[] { array[l], 3, levelText.Bet * 3 * ((array[l] + 1) / 1) });
                        break;
                    }

                isLR = true;
                return LinkType.left3;
            }

            isLR = false;
            return LinkType.left3;
        }

        // Reached only when the first three cells do not match; right four needs cells 1–4 to
        // agree.
        if (IsThreeEqual(array[1], array[2], array[3]) && IsThreeEqual(array[2], array[3], array[4]) &&
            IsThreeEqual(array[1], array[3], array[4]))
        {
            for (int m = 1; m < 5; m++)
            {
                if (array[m] != longNum)
                {
                    winType.Add(new[] { array[m], 4, levelText.Bet * 4 * ((array[m] + 1) / 1) });
                    break;
                }

                if (m == 4)
                    winType.Add(new[] { longNum, 4, levelText.Bet * 4 * ((longNum + 1) / 1) });
            }

            isLR = false;
            return LinkType.right4;
        }

        if (IsThreeEqual(array[2], array[3], array[4]) && IsThreeEqual(array[2], array[3], array[4]))
        {
            for (int n = 2; n < 5; n++)
            {
                if (array[n] != longNum)
                {
                    winType.Add(new[] { array[n], 3, levelText.Bet * 3 * ((array[n] + 1) / 1) });
                    break;
                }

                if (n == 4)
                    winType.Add(new[] { longNum, 3, levelText.Bet * 3 * ((longNum + 1) / 1) });
            }

            isLR = false;
            return LinkType.right3;
        }

        // No match adds nothing to winType.
        isLR = false;
        return LinkType.Null;
    }

    /// <summary>
    ///     生成随机图标值
    /// </summary>
    public void CreateRanNum()
    {
        // A new array each call, so a nums returned earlier keeps its old values.
        nums = new int[15];
        // Random.Range with int arguments excludes the upper bound, so each cell is 0–8, the wild
        // included.
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 5; j++)
                ranNum[i, j] = Random.Range(0, 9);

        int k = 0;
        // Flattens reel by reel: reel i, row j lands at nums[i * 3 + j], e.g. reel 2 row 1 is
        // index 7.
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 3; j++)
            {
                nums[k] = ranNum[j, i];
                k++;
            }

        // Forces five chosen cells; an index outside 0–14 throws.
        if (test)
        {
            nums[linearray[0]] = proArray[0];
            nums[linearray[1]] = proArray[1];
            nums[linearray[2]] = proArray[2];
            nums[linearray[3]] = proArray[3];
            nums[linearray[4]] = proArray[4];
        }
    }

    //判断三个是否相等
    public static bool IsThreeEqual(int a, int b, int c)
    {
        // Wild-aware equality: true when all three are equal, when any two are 8, or when one is 8
        // and the other two are equal; (8,8,5) and (4,8,4) match, (4,8,5) does not.
        if (a == b && a == c)
            return true;
        if (a == 8 && b == 8 || a == 8 && c == 8 || b == 8 && c == 8 ||
            a == c && b == 8 || a == 8 && b == c || c == 8 && b == a)
            return true;
        return false;
    }

    //返回链接下标
    public static int[] GetShowWinIndex(int lineNum, LinkType linkType)
    {
        // Returns the nums indices to highlight for a hit; each set must match the cells CheckLink
        // reads for that line. Right types take the last three or four cells; a known line with a
        // link type not listed falls through to null.
        switch (lineNum)
        {
            case 1:
                switch (linkType)
                {
                    case LinkType.five:
                        return new[] { 1, 4, 7, 10, 13 };
                    case LinkType.left3:
                        return new[] { 1, 4, 7 };
                    case LinkType.left4:
                        return new[] { 1, 4, 7, 10 };
                    case LinkType.right3:
                        return new[] { 7, 10, 13 };
                    case LinkType.right4:
                        return new[] { 4, 7, 10, 13 };
                }

                break;
            case 2:
                switch (linkType)
                {
                    case LinkType.five:
                        return new[] { 0, 3, 6, 9, 12 };
                    case LinkType.left3:
                        return new[] { 0, 3, 6 };
                    case LinkType.left4:
                        return new[] { 0, 3, 6, 9 };
                    case LinkType.right3:
                        return new[] { 6, 9, 12 };
                    case LinkType.right4:
                        return new[] { 3, 6, 9, 12 };
                }

                break;
            case 3:
                switch (linkType)
                {
                    case LinkType.five:
                        return new[] { 2, 5, 8, 11, 14 };
                    case LinkType.left3:
                        return new[] { 2, 5, 8 };
                    case LinkType.left4:
                        return new[] { 2, 5, 8, 11 };
                    case LinkType.right3:
                        return new[] { 8, 11, 14 };
                    case LinkType.right4:
                        return new[] { 5, 8, 11, 14 };
                }

                break;
            case 4:
                switch (linkType)
                {
                    case LinkType.five:
                        return new[] { 0, 4, 8, 10, 12 };
                    case LinkType.left3:
                        return new[] { 0, 4, 8 };
                    case LinkType.left4:
                        return new[] { 0, 4, 8, 10 };
                    case LinkType.right3:
                        return new[] { 8, 10, 12 };
                    case LinkType.right4:
                        return new[] { 4, 8, 10, 12 };
                }

                break;
            case 5:
                switch (linkType)
                {
                    case LinkType.five:
                        return new[] { 2, 4, 6, 10, 14 };
                    case LinkType.left3:
                        return new[] { 2, 4, 6 };
                    case LinkType.left4:
                        return new[] { 2, 4, 6, 10 };
                    case LinkType.right3:
                        return new[] { 6, 10, 14 };
                    case LinkType.right4:
                        return new[] { 4, 6, 10, 14 };
                }

                break;
            case 6:
                switch (linkType)
                {
                    case LinkType.five:
                        return new[] { 0, 3, 7, 9, 12 };
                    case LinkType.left3:
                        return new[] { 0, 3, 7 };
                    case LinkType.left4:
                        return new[] { 0, 3, 7, 9 };
                    case LinkType.right3:
                        return new[] { 7, 9, 12 };
                    case LinkType.right4:
                        return new[] { 3, 7, 9, 12 };
                }

                break;
            case 7:
                switch (linkType)
                {
                    case LinkType.five:
                        return new[] { 2, 5, 7, 11, 14 };
                    case LinkType.left3:
                        return new[] { 2, 5, 7 };
                    case LinkType.left4:
                        return new[] { 2, 5, 7, 11 };
                    case LinkType.right3:
                        return new[] { 7, 11, 14 };
                    case LinkType.right4:
                        return new[] { 5, 7, 11, 14 };
                }

                break;
            case 8:
                switch (linkType)
                {
                    case LinkType.five:
                        return new[] { 1, 5, 8, 11, 13 };
                    case LinkType.left3:
                        return new[] { 1, 5, 8 };
                    case LinkType.left4:
                        return new[] { 1, 5, 8, 11 };
                    case LinkType.right3:
                        return new[] { 8, 11, 13 };
                    case LinkType.right4:
                        return new[] { 5, 8, 11, 13 };
                }

                break;
            case 9:
                switch (linkType)
                {
                    case LinkType.five:
                        return new[] { 1, 3, 6, 9, 13 };
                    case LinkType.left3:
                        return new[] { 1, 3, 6 };
                    case LinkType.left4:
                        return new[] { 1, 3, 6, 9 };
                    case LinkType.right3:
                        return new[] { 6, 9, 13 };
                    case LinkType.right4:
                        return new[] { 3, 6, 9, 13 };
                }

                break;
            default:
                return new[] { 0, 3, 6, 9, 12, 1, 4, 7, 10, 13, 2, 5, 8, 11, 14 };
        }

        return null;
    }

    /// <summary>
    ///     样式一：15个图标的存储
    /// </summary>
    /// <param name="owinLineNum">用于传出中奖的线的编号</param>
    /// <param name="owinLinkType">用于传出中奖线路的状态（上、下、上下一起中）</param>
    /// <param name="oWinType">用于传出赢奖数据的 线的图标状态  中奖个数  总奖励</param>
    /// <param name="omaxWinRole">本次中奖的最大特效</param>
    /// <param name="oisPrize">是否中奖</param>
    /// <returns>返回15个图标的数组</returns>
    public int[] GetIntArray(out List<int> owinLineNum, out List<LinkType> owinLinkType,
        out List<int[]> oWinType, out int omaxWinRole, out PrizeHint oisPrize)
    {
        // zhongJiang accumulates, over winning spans, the wilds beyond two in each.
        int zhongJiang = 0;
        // Order matters: CheckLink reads the nums just made by CreateRanNum and refills the shared
        // lists.
        CreateRanNum();
        CheckLink();
        for (int i = 0; i < winLineNum.Count; i++)
        {
            // Relies on winType[i] lining up with winLineNum[i] and winLinkType[i].
            int[] index = GetShowWinIndex(winLineNum[i], winLinkType[i]);
            int bsNum = 0;
            // Counts wilds inside the span; if the winning symbol is itself the wild, every cell
            // counts. bsNum 3 adds 1, 4 adds 2, 5 adds 3.
            if (winType[i][0] != longNum)
                for (int j = 0; j < index.Length; j++)
                {
                    if (nums[index[j]] == longNum)
                        bsNum++;
                }
            else
            {
                bsNum += index.Length;
            }

            if (bsNum >= 3)
                zhongJiang = zhongJiang + (bsNum - 2);
        }

        int maxWinRole = -1;

        PrizeHint isPrize = PrizeHint.NotPrize;
        // Starts as Overall and drops to NotPrize on any cell that is neither wild nor 0–2, so
        // Overall means the whole screen holds only symbols 0, 1, 2 and wilds.
        isPrize = PrizeHint.Overall;

        for (int i = 0; i < nums.Length; i++)
            if (nums[i] != longNum && nums[i] > 2)
            {
                isPrize = PrizeHint.NotPrize;
                break;
            }

        if (isPrize == PrizeHint.NotPrize)
            for (int i = 0; i < nums.Length; i++)
                if (nums[i] != longNum && nums[i] > 5 && nums[i] < 3)
                {
                    isPrize = PrizeHint.NotPrize;
                    break;
                }

        // maxWinRole starts at -1, so a spin without wins reports -1. Four or more 7s on a line
        // upgrade NotPrize to Prize; Overall is left as it is.
        for (int i = 0; i < winType.Count; i++)
        {
            if (maxWinRole < winType[i][0])
                maxWinRole = winType[i][0];
            if (isPrize == PrizeHint.NotPrize && winType[i][0] == 7 && winType[i][1] >= 4)
                isPrize = PrizeHint.Prize;
        }

        for (int i = 0; i < winType.Count; i++)
        {
            // data.totalwin is not reset here, so repeated calls add up.
            data.totalwin += winType[i][2];
        }

        data.jlmaliTimes = zhongJiang;
        oisPrize = isPrize;
        omaxWinRole = maxWinRole;
        owinLineNum = winLineNum;
        owinLinkType = winLinkType;
        oWinType = winType;
        return nums;
    }

    //后台进入的数据类型转换
    public LinkType ToMyLinkType(int i, int iWinCount, int iStart)
    {
        // Odd lineWin indices are right-hand matches and even ones left-hand; a count of 5 is five
        // on either side and any other count gives Null.
        if (i % 2 == 1)
            switch (iWinCount)
            {
                case 3:
                    return LinkType.right3;
                case 4:
                    return LinkType.right4;
                case 5:
                    return LinkType.five;
                default:
                    return LinkType.Null;
            }

        switch (iWinCount)
        {
            case 3:
                return LinkType.left3;
            case 4:
                return LinkType.left4;
            case 5:
                return LinkType.five;
        }

        return LinkType.Null;
    }

    /// <summary>
    /// Finds the SHZ_LevelText on child LevelPanel/LevelText the first time it is read; throws if
    /// that child is missing.
    /// </summary>
    public SHZ_LevelText levelText
    {
        get
        {
            if (text == null)
                text = transform.Find("LevelPanel/LevelText").GetComponent<SHZ_LevelText>();
            return text;
        }

        set { text = value; }
    }
}
