/*
 * Controls one reel symbol's stop animation through the Animator on a child object. StartLocat
 * advances the animator by a per-symbol time offset. StopRun plays the state named "Z" followed by
 * the symbol number, then destroys the parent object 0.19 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单个图像停止动画
/// </summary>
public class SHZ_ItemZhun : MonoBehaviour {


    Animator anim;
    // Use this for initialization

    void Awake()
    {

        anim = GetComponentInChildren<Animator>();
    }


    /// <summary>
    /// 停在某一位置
    /// </summary>
    /// <param name="num"></param>
    public void StopRun(int num)
    {
        anim.Play("Z" + num);
        Destroy(transform.parent.gameObject, 0.19f);
    }
    /// <summary>
    /// 向下移动到指定的位置
    /// </summary>
    /// <param name="num"></param>
    public void StartLocat(int num)
    {
        // Advancing by NumY(num) seconds moves playback forward; for example, symbol 2 moves it
        // 0.16 s. Numbers outside 0 to 8 advance by 0.
        anim.Update(NumY(num));
    }
    /// <summary>
    /// 动画到某个位置
    /// </summary>
    /// <param name="num"></param>
    private float NumY(int num)
    {
        switch (num)
        {
            case 0:
                return 0;

            case 1:
                return 0.08f;

            case 2:
                return 0.16f;

            case 3:
                return 0.12f;

            case 4:
                return 0.04f;

            case 5:
                return 0.22f;

            case 6:
                return 0.19f;

            case 7:
                return 0.26f;

            case 8:
                return 0.29f;
        }
        return 0;
    }

}
