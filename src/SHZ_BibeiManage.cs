/*
 * Produces the dice result for the compare round, either rolled locally (GetOpenResult) or read
 * from SHZ_GameData (NetGetOpenResult), and registers itself on SHZ_GameData in Start. The local
 * path rolls two dice, classifies the sum with ResultTyoe into a BetType and a payout multiplier,
 * then copies the fields into the out parameters.
 */
using UnityEngine;

public class SHZ_BibeiManage : MonoBehaviour
{
    private int shaizi1;
    private int shaizi2;

    private int resulitNum;

    private BetType resultType;

    public bool test;
    public int s1;
    public int s2;

    private int bibeiBet;
    private SHZ_GameData data;

    void Start()
    {
        data = SHZ_GameData.instance;
        data.bibeiMange = this;
    }

    void RamdomShaizi()
    {
        // Random.Range with int arguments excludes the maximum, so each die is 1–6.
        shaizi1 = Random.Range(1, 7);
        shaizi2 = Random.Range(1, 7);
        // In test mode the inspector values s1 and s2 replace the roll and are used exactly as
        // given.
        if (test)
        {
            shaizi1 = s1;
            shaizi2 = s2;
        }
        resulitNum = shaizi1 + shaizi2;
    }

    /// <summary>
    /// Returns the sum (2–12 for real dice). obibeiBet is the payout multiplier set by ResultTyoe.
    /// </summary>
    public int GetOpenResult(out BetType oresultType, out int oshaizi1, out int oshaizi2, out int obibeiBet)
    {
        RamdomShaizi();
        ResultTyoe();
        oresultType = resultType;
        oshaizi1 = shaizi1;
        oshaizi2 = shaizi2;
        obibeiBet = bibeiBet;
        return resulitNum;
    }

    /// <summary>
    /// The result type comes from the bibeiSize code, not from the dice: 1 is da, 2 and 4 are he, 3
    /// is xiao, and anything else is wu. The sum is just touzi1 + touzi2; for example, 2 and 5
    /// returns 7.
    /// </summary>
    public int NetGetOpenResult(out BetType oresultType, out int oshaizi1, out int oshaizi2, out int obibeiBet)
    {
        switch (data.bibeiSize)
        {
            case 3:
                oresultType = BetType.xiao;
                break;
            case 2:
                oresultType = BetType.he;
                break;
            case 1:
                oresultType = BetType.da;
                break;
            case 4:
                oresultType = BetType.he;
                break;
            default:
                oresultType = BetType.wu;
                break;
        }
        obibeiBet = data.bibeiWinBet;
        oshaizi1 = data.touzi1;
        oshaizi2 = data.touzi2;
        return data.touzi1 + data.touzi2;
    }
    /// <summary>
    /// Reads resulitNum and both dice, so it must run after RamdomShaizi, as GetOpenResult does.
    /// </summary>
    public void ResultTyoe()
    {
        // The sum is 2–12: below 7 is xiao, above 7 is da, and 7 is he. he pays 6, and xiao or da
        // pays 4 for doubles and 2 otherwise, as SHZ_GameData.GetBibeiOpenResult does. Examples:
        // 3+3=6 gives xiao with 4, 2+4 gives xiao with 2, 4+4 gives da with 4, 3+4 gives he with 6.
        if (resulitNum < 7)
        {
            resultType = BetType.xiao;
            if (shaizi1 == shaizi2)
            {
                bibeiBet = 4;
            }
            else
            {
                bibeiBet = 2;
            }
        }
        else if (resulitNum == 7)
        {
            resultType = BetType.he;
            bibeiBet = 6;
        }
        else if (resulitNum > 7)
        {
            resultType = BetType.da;
            if (shaizi1 == shaizi2)
            {
                bibeiBet = 4;
            }
            else
            {
                bibeiBet = 2;
            }

        }
    }
   
}
