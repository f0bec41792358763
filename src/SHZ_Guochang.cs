/*
 * Lets the transition overlay switch the scene manager to the bonus scene and hide its own
 * GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SHZ_Guochang : MonoBehaviour
{
    /// <summary>
    /// 换奖励关卡
    /// </summary>
    public void HuanJiangli()
    {
        SHZ_SceneManager.instance.Activejiangli();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void UnActive()
    {
        gameObject.SetActive(false);
    }
}
