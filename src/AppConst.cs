/*
 * Static fields holding shared table, betting and prize state for the whole program, with no
 * methods, so any code can read or change them.
 */
using UnityEngine;

public class AppConst
{
    public static int tableID;
    public static int roomID = 0;
    public static int currentPlayerScore;
    public static int betTime;
    public static int minBet;
    public static int maxBet;
    public static int caijinCount;
    public static int prizeType;
    public static int startRotatePos;
    public static int prizeCount;
    public static int prizeScore;
    public static PrizeInfo[] prizes;
    /// <summary>
    /// Starts false before any code sets it.
    /// </summary>
    public static bool isInited = false;

    public static int[] animalsTime;
}
