using System;
using GARSARA;

namespace GARSARA.Poker
{
    /// <summary>
    /// Each status is its own bit (Idle 1 up to Doubled 512), so states can be OR-ed, e.g.
    /// OnceOpened|ScoreWining = 72. Without [Flags] such a mix prints as a number, and 0 names no
    /// member.
    /// </summary>
    public enum GameStatus
    {
        /* Base Game Status */
        Idle = 0x01 << 0,           /* 空闲状态 */
        OnceReady = 0x01 << 1,      /* 一次阶段发牌已开始 */
        OnceOpening = 0x01 << 2,    /* 一次阶段开牌动画中 */
        OnceOpened = 0x01 << 3,     /* 一次阶段开牌动画结束 */
        TwiceOpening = 0x01 << 4,   /* 二次阶段开牌动画中 */
        TwiceOpened = 0x01 << 5,    /* 二次阶段开牌动画结束 */
        ScoreWining = 0x01 << 6,    /* 达成得分动画中 */

        /* Double Game Status */
        Doubling = 0x01 << 7,       /* 开启比倍阶段 */
        DoubleOpening = 0x01 << 8,  /* 比倍牌开牌动画中 */
        Doubled = 0x01 << 9,        /* 比倍牌开牌动画结束 */    
    }

    public enum PlayerStatus
    {
        /// <summary>
        /// Idle is 0, so test it with ==. A bitwise check against it is always false. Bit 0x01 is
        /// unused.
        /// </summary>
        Idle = 0x00,     /* 空闲 */
        OnceReady = 0x02,   /* 一次阶段备牌完成 */
        OnceOpen = 0x04,    /* 一次阶段开牌已选择留牌*/

        Exploded = 0x08,	// 充分渡
        AutoFire = 0x10		// 自动发牌
    }

    public enum PaiType
    {
        isSP,//散牌，无牌型
        isDui,//对子
        isTwoPair,//两对
        isSanTiao,//三条
        isSZ,//顺子
        isTH,//同花
        isHL,//葫芦
        isXiaoSiMei,//小四枚
        isDaSiMei,//大四枚
        isTHXS,//同花顺
        isWXT,//五小条
        isTHDS,//同花大顺
        isWuGui,//五鬼牌
        isManHua,//满画
        isZZManHua,//中坐满画
        /// <summary>
        /// An explicit 15 matches the next implicit value after isZZManHua (14), so the list runs 0
        /// to 15 with no gaps.
        /// </summary>
        isDemoMahua = 15,

    }
    public enum PaiColor
    {
        Not,
        BlackTao,
        RedTao,
        CH,
        FP,
    }

    public enum HOLD_WAY
    {
        HOLD_GODD,
        HOLD_JP
    }
    public enum CardType{
             
        Disorder         = 0,       //乱牌
        SevBetter        = 1,       //杂牌
        TwoPairs         = 2,       //两对
        ThrOfAKind       = 3,       //三条
        Straight         = 4,       //顺子
        Flush            = 5,       //同花
        FullHouse        = 6,       //葫芦
        FourOfAKind      = 7, //炸弹
        FourOfAKindB     = 8,  //炸弹+单牌
        StrFlush         = 9,       //同花顺
        FiveOfAKind      = 10,       //五条
        RoyalFlush       = 11,       //皇家
        FiveBars         = 12,       //五譜
        /// <summary>
        /// One past the last hand type, FiveBars (12).
        /// </summary>
        CardsTypeMax     = 13,       //最大牌

        Null             = Disorder,
        None             = Disorder,
        HighCard         = Disorder,
        ThreeOfAKind     = ThrOfAKind,
    }

    /// <summary>
    /// Card rank in the positive order, A first; RKing is the wild king.
    /// </summary>
    public enum Rank
    {
        RA, R2, R3, R4, R5, R6, R7, R8, R9, R10, RJ, RQ, RK, RKing
    }

    [Flags]
    public enum AppKeyCode
    {
        Hold0           = 0x01 << 0,		// 保留1 + ctrl/0
        Hold1           = 0x01 << 1,		// 保留2 + ctrl/1
        Hold2           = 0x01 << 2,		// 保留3 + ctrl/2
        Hold3           = 0x01 << 3,		// 保留4 + ctrl/3
        Hold4           = 0x01 << 4,		// 保留5 + ctrl/4
        /// <summary>
        /// Same bit as Hold4 (0x10), so the two cannot be told apart. All five holds together are
        /// 0x1F.
        /// </summary>
        HoldB4          = 0x01 << 4,		// 保留5 + ctrl/4

        Large           = 0x01 << 5,		// 大      +。/right

        Small           = 0x01 << 6,		// 小      +/left
	
        Double          = 0x01 << 7,		// 比倍    +shift

        Bet             = 0x01 << 8,         // 下注    +方向上下键

        Get             = 0x01 << 9,        // 收分    +Delete

        Start           = 0x01 << 10,       // 开始    +空格
    }

    
    [Flags] public enum Suit
    {
        /// <summary>
        /// These are indices 0 to 4, not bits. Hearts|Clubs gives 3, the value of Diamonds, and
        /// Spades is 0.
        /// </summary>
        Spades        = 0,                              // #0 黑桃S
        Hearts        = 1,                              // #1 红心H
        Clubs         = 2,                              // #2 梅花C
        Diamonds      = 3,                              // #3 方块D     
        King          = 4,                              // #4 王牌                                        
    }

}
