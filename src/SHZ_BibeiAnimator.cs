/*
 * Drives the three Animators found under MainRole, LeftRole and RightRole together for the
 * dice-double scene. Each trigger or float call is applied to all three, and AnimUpdate forces a
 * zero-time update so new parameters take effect even when no clip is playing. OnEnable looks the
 * animators up the first time, resets the win counter and restores speed to 1, so it must run
 * before any other method here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 比倍开启
/// </summary>
public class SHZ_BibeiAnimator : MonoBehaviour {

    Animator main, left, right;
    int winTime;
    /// <summary>
    /// 是否赢了
    /// </summary>
    bool iswin;

    float waitValue;    // Use this for initialization
    public float waitTime =5f;
    int waitT = 1 ;

    public void ChangeWiat()
    {
        // waitT starts at 1 and flips sign on every call, so successive calls alternate the shared
        // "wait" float between 1 and 0.5, beginning with 1.
        waitT *= -1;
        if (waitT > 0)
        {
            SetFloatAnimtor("wait", 0.5f);
            AnimUpdate();
        }
        else
        {
            SetFloatAnimtor("wait", 1f);
            AnimUpdate();
        }
        
    }

    public void DefaultWiat()
    {
        SetFloatAnimtor("wait", 0f);
        AnimUpdate();
    }
    public void AnimUpdate()
    {
        //为了让动画没有播放的时候能够提前设置参数
        main.Update(0);
        left.Update(0);
        right.Update(0);
    }

    public  void OnEnable()
    {
        winTime = 0;
        if (main == null)
        {
            main = transform.Find("MainRole").GetComponent<Animator>();
            left = transform.Find("LeftRole").GetComponent<Animator>();
            right = transform.Find("RightRole").GetComponent<Animator>();
                }
        main.speed =1;
        left.speed = 1;
        right.speed = 1;
    }
    public void Open()
    {
        CommonAnimator("open");
    }
    public void ShouWin()
    {
        // winTime counts wins since the last OnEnable: the first win sets winfloat to 0, the
        // second to 0.5, and the third and later to 1, on the main animator only.
        winTime++;
        switch (winTime)
        {
            case 1:
                main.SetFloat("winfloat", 0);
                break;
            case 2:
                main.SetFloat("winfloat", 0.5f);
                break;
            default:
                main.SetFloat("winfloat", 1);
                break;
        }
        CommonAnimator("win");
    }
    public void yaoshai()
    {
        CommonAnimator("yaoshai");
    }
    public void ShouLost()
    {

        CommonAnimator("lost");
    }

    public void SetFloatAnimtor(string animName, float value)
    {
        main.SetFloat(animName, value);
        left.SetFloat(animName, value);
        right.SetFloat(animName, value);
    }


    void CommonAnimator(string condition)
    {
        main.SetTrigger(condition);
        left.SetTrigger(condition);
        right.SetTrigger(condition);
    }

}
