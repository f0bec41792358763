/*
 * Keeps one highlight frame per child of this object and lights them over winning positions. Start
 * builds the frames hidden; ShowWinLine lights the positions of one win with a sprite picked by
 * win type, and remembers the highest sprite index seen for each position. ShowAllWin later
 * redraws every remembered frame in that strongest color, Clear forgets them, and conceal hides
 * all frames. Start must run before any other method, since it creates both the array and the
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SHZ_BorederController : MonoBehaviour
{
    public Sprite[] kuang;//边框

    public GameObject border;
    public GameObject[] allBorder;//每个子物体一个边框

    /// <summary>
    /// Maps a position index to a sprite index in kuang; each key holds the largest value passed
    /// for it since the last Clear.
    /// </summary>
    Dictionary<int, int> record;//颜色恶记录，用于正常显示

    void Start()
    {

        record = new Dictionary<int, int>();
        allBorder = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            allBorder[i] = SHZ_SceneManager.CreateItem(border, transform.GetChild(i));
            allBorder[i].SetActive(false);
        }
    }

    /// <summary>
    /// 清空颜色记录
    /// </summary>
    public void Clear()
    {
        record.Clear();
    }

    /// <summary>
    /// 隐藏边框
    /// </summary>
    public void conceal()
    {
        for (int i = 0; i < allBorder.Length; i++)
        {
            allBorder[i].SetActive(false);
        }
    }


    /// <summary>
    /// 给特定索引线路设置边框
    /// </summary>
    /// <param name="indexs">线路索引</param>
    /// <param name="linkType">中奖类型，却颜色不同</param>
    public void ShowWinLine(int[] indexs, LinkType linkType)
    {
        int color = GetColor(linkType);

        for (int i = 0; i < indexs.Length; i++)
        {
            allBorder[indexs[i]].SetActive(true);
            allBorder[indexs[i]].GetComponent<Image>().sprite = kuang[color];

            RecordAdd(indexs[i], color);
        }
    }

    public void ShowSingle(int index)
    {
        allBorder[index].SetActive(true);
        // Moving the frame to the last sibling draws it above its siblings; its sprite is left
        // unchanged.
        allBorder[index].transform.SetSiblingIndex(allBorder[index].transform.parent.childCount - 1);
    }


    /// <summary>
    /// 显示全部中奖边框
    /// </summary>
    public void ShowAllWin()
    {
        foreach (KeyValuePair<int, int> i in record)
        {
            allBorder[i.Key].SetActive(true);
            allBorder[i.Key].GetComponent<Image>().sprite = kuang[i.Value];
        }
    }



    /// <summary>
    /// 记录
    /// </summary>
    /// <param name="indexs"></param>
    /// <param name="color"></param>
    void RecordAdd(int indexs, int color)
    {

        bool isAdded = false;
        foreach (KeyValuePair<int, int> i in record)
        {
            if (i.Key == indexs)
            {
                isAdded = true;
                break;
            }
        }

        if (isAdded)
        {
            // Keeps the higher index: position 3 shown with left3 (0) and then five (2) stays 2,
            // and a later left4 (1) leaves it at 2.
            record[indexs] = Mathf.Max(record[indexs], color);
        }
        else
        {
            record.Add(indexs, color);
        }
    }


    /// <summary>
    /// 根据线路类型，返回颜色
    /// </summary>
    /// <param name="linkType"></param>
    /// <returns></returns>
    int GetColor(LinkType linkType)
    {
        switch (linkType)
        {
            case LinkType.five: return 2;
            case LinkType.left3: return 0;
            case LinkType.right3: return 0;
            case LinkType.left4: return 1;
            case LinkType.right4: return 1;
            // Any other link type maps to index 4, so kuang needs at least five sprites when such
            // types reach ShowWinLine.
            default: return 4;
        }
    }
}
