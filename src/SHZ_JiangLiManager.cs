/*
 * Decides the door results for the bonus lights. Start registers the component in
 * SHZ_GameData.instance so the scene can reach it. CheckDoorWin first collects the doors whose
 * icon equals the icon the light stopped on. It then adds the doors of any four-alike or
 * three-alike pattern, skipping doors already listed. The returned list is the set of doors to
 * flash.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 奖励场景的中奖判定，与 SHZ_JiangLiSceneController 在同一个物体上。
/// 灯停的图标在四个门里出现几次，就按图标倍数赢几次；四个门一样为中门奖，左边三个一样为左门奖，右边三个一样为右门奖。
/// </summary>
public class SHZ_JiangLiManager : MonoBehaviour
{
    void Start()
    {
        SHZ_GameData.instance.jiangliMange = this;
    }

    /// <summary>
    /// 门的中奖判定
    /// </summary>
    /// <param name="stopItem">灯停的图标（-1 为退出，不算图标奖）</param>
    /// <param name="doorHero">四个门的图标</param>
    /// <param name="doorWinRate">门奖：左、中、右，或没有</param>
    /// <param name="isItemWin">是否图标中奖</param>
    /// <param name="itemWinMany">图标中奖的倍数（门里有几个）</param>
    /// <returns>要闪烁的门（0-3）</returns>
    public List<int> CheckDoorWin(int stopItem, int[] doorHero, out DoorWinRate doorWinRate, out bool isItemWin, out int itemWinMany)
    {
        List<int> winDoor = new List<int>();
        itemWinMany = 0;
        // A stopItem of -1 matches no door. For example, doors {5,2,2,2} with stopItem 2 give
        // doors 1, 2 and 3 and an itemWinMany of 3.
        for (int i = 0; i < doorHero.Length; i++)
        {
            if (stopItem >= 0 && doorHero[i] == stopItem)
            {
                winDoor.Add(i);
                itemWinMany++;
            }
        }
        isItemWin = itemWinMany > 0;

        int first = 0, count = 0;
        doorWinRate = DoorWinRate.notWin;
        // Checks run in order mid, left, right, so four alike always counts as mid. doorHero needs
        // at least four entries.
        if (doorHero[0] == doorHero[1] && doorHero[1] == doorHero[2] && doorHero[2] == doorHero[3])
        {
            doorWinRate = DoorWinRate.mid;
            count = 4;
        }
        else if (doorHero[0] == doorHero[1] && doorHero[1] == doorHero[2])
        {
            doorWinRate = DoorWinRate.left;
            count = 3;
        }
        else if (doorHero[1] == doorHero[2] && doorHero[2] == doorHero[3])
        {
            doorWinRate = DoorWinRate.right;
            first = 1;
            count = 3;
        }
        // With notWin, count stays 0 and nothing is added. In the {5,2,2,2} example the right
        // pattern covers doors 1 to 3, which are already listed, so the list stays 1, 2, 3.
        for (int i = first; i < first + count; i++)
        {
            if (!winDoor.Contains(i))
            {
                winDoor.Add(i);
            }
        }
        return winDoor;
    }
}
