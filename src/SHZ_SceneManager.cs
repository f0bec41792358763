/*
 * Scene-level singleton that switches between the level, bonus and dice-double scene objects by
 * activating one and deactivating the others. It also keeps the dice-double history and provides
 * UI helpers: a static factory that stretches a UI prefab over its parent, and coroutines that
 * animate score texts counting up or down. It also has toggles for the audio, deposit and
 * auto-test panels. The frame rate is applied in Awake from the inspector value, while instance is
 * set only in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class SHZ_SceneManager : MonoBehaviour
{




    public static SHZ_SceneManager instance;
    /// <summary>
    /// 场景对象
    /// </summary>
    public GameObject levelSceneObj, jiangliSceneObj, bibeiSceneObj;
    /// <summary>
    /// 激活的场景
    /// </summary>
    public GameObject CurrentScene;

    public GameObject audioControl;

    public GameObject cunqufeng;

    List<BetType> bibeiSign;
    SHZ_GameData data;
    /// <summary>
    /// One WaitForSeconds is cached and reused for every step of AddWinAnim.
    /// </summary>
    WaitForSeconds waitS = new WaitForSeconds(0.03f);
    GameObject guoChang;
    public SHZ_LevelSceneController levelController;

    public bool AutoTest;
    [Tooltip("画面刷新速度")]
    public int targetFrameRate = 50;
    void Awake()
    {
        Application.targetFrameRate = targetFrameRate;
    }
    // Use this for initialization
    void Start()
    {
        instance = this;
        // SHZ_GameData sets its instance in Awake, and all Awake calls in a scene run before any
        // Start, so data is available here.
        data = SHZ_GameData.instance;
        bibeiSign = new List<BetType>();
        guoChang = transform.Find("Canvas/guochang").gameObject;
        audioControl = transform.Find("Canvas/AudioControl").gameObject;
        cunqufeng = transform.Find("Canvas/Chuqufeng").gameObject;
        levelController = levelSceneObj.GetComponent<SHZ_LevelSceneController>();
        // The level scene starts active, with the bonus and dice-double scenes hidden.
        ActiveLevel();
        isAuto = false;
    }
    public bool isAuto;


    SHZcunqufen _cunqufen;
    public SHZcunqufen cunqufen
    {
        get
        {
            // Looked up on first use so the deposit panel can be reached even before Start has
            // run.
            if (_cunqufen == null)
            {
                cunqufeng = transform.Find("Canvas/Chuqufeng").gameObject;
                _cunqufen = cunqufeng.GetComponent<SHZcunqufen>();
            }
            return _cunqufen;
        }
        set
        {
            _cunqufen = value;
        }
    }



    /// <summary>
    /// 激活游戏场景
    /// </summary>
    public void ActiveLevel()
    {
        // Each Active method skips other scenes that are unassigned, but its own target scene must
        // be assigned.
        if (bibeiSceneObj != null)
            bibeiSceneObj.SetActive(false);
        if (jiangliSceneObj != null)
            jiangliSceneObj.SetActive(false);

        levelSceneObj.SetActive(true);
    }
    /// <summary>
    /// 激活比倍场景
    /// </summary>
    public void Activebibeo()
    {
        if (levelSceneObj != null)
            levelSceneObj.SetActive(false);
        if (jiangliSceneObj != null)
            jiangliSceneObj.SetActive(false);

        bibeiSceneObj.SetActive(true);
    }

    /// <summary>
    /// 切换到奖励场景
    /// </summary>
    public void Activejiangli()
    {
        if (bibeiSceneObj != null)
            bibeiSceneObj.SetActive(false);
        if (levelSceneObj != null)
            levelSceneObj.SetActive(false);

        jiangliSceneObj.SetActive(true);
    }
    /// <summary>
    /// 动态生成子类
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject CreateItem(GameObject prefab, Transform parent)
    {

        // The clone is parented, then stretched over the parent with zero insets and anchors from
        // 0,0 to 1,1. Its scale is reset to 1 so that parenting does not leave a leftover scale.
        var item = Instantiate(prefab);
        //将父级变换关联该节点
        item.transform.SetParent(parent);
        item.name = prefab.name;
        //百分比绝对定位，相当于消除本地矩阵缩放
        item.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
        item.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
        item.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
        item.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
        item.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
        item.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
        item.transform.localScale = new Vector3(1, 1, 1);
        return item;
    }
    /// <summary>
    /// 开始过场动画
    /// </summary>
    public void PlayGuochang()
    {
        SHZAudio.instance.PlayLongGuoChang();
        guoChang.SetActive(true);
    }
    /// <summary>
    /// 获得比倍走势
    /// </summary>
    /// <returns></returns>
    public List<BetType> GetBibeiSign()
    {
        return bibeiSign;
    }
    /// <summary>
    /// 增加一条比倍走势
    /// </summary>
    /// <param name="type"></param>
    public void AddBibeiSign(BetType type)
    {
        // Once the history holds more than 10 entries, the oldest entry is dropped before the new
        // one is added. For example, 11 entries become 10 and then 11 again, so the list settles
        // at 11.
        if (bibeiSign.Count > 10)
        {
            for (int i = 0; i < bibeiSign.Count - 10; i++)
            {
                bibeiSign.RemoveAt(i);

            }
        }
        bibeiSign.Add(type);
    }
    /// <summary>
    /// 赢的分数更新动画
    /// </summary>
    /// <param name="input">需要更新的数据</param>
    /// <param name="outvalue">赢的数据</param>
    /// <param name="isAdd">true为增加，false为减少</param>

    public IEnumerator AddWinAnim(Text input, int outvalue, bool isAdd)
    {

        // input.text must parse as an integer, or int.Parse throws a FormatException.
        int m_input = int.Parse(input.text);
        int m_Output = outvalue;
        int tager = 0;

        string n = outvalue.ToString();
        int cha = 1;
        // Zero or negative amounts leave the text untouched. Otherwise tager is the final value,
        // and the text is set to it at the end whatever the stepping showed.
        if (outvalue > 0)
        {
            if (isAdd)
            {
                tager = m_input + outvalue;
            }
            else
            {
                tager = m_input - outvalue;
            }
            // Counts one digit place at a time, lowest place first, with 0.03 s pauses. For
            // example, adding 23 to 100 shows 101, 102 and 113 before settling on 123, because the
            // loop bound and digits are re-read from the shrinking outvalue.
            for (int i = 0; i < outvalue.ToString().Length; i++)
            {
                int d = ((outvalue / ((int)Mathf.Pow(10, i))) % 10);
                int jian = (int)Mathf.Pow(10, i) * cha;
                input.text = m_input.ToString();
                d = d - cha;
                outvalue = outvalue - jian;
                if (isAdd)
                {
                    m_input += jian;
                }
                else
                {
                    m_input -= jian;
                }
                if (outvalue > 0)
                {
                    if (d < 0)
                    {
                        d = d + 10;

                    }
                    do
                    {
                        input.text = m_input.ToString();
                        d = d - cha;
                        outvalue = outvalue - jian;
                        if (isAdd)
                        {
                            m_input += jian;
                        }
                        else
                        {
                            m_input -= jian;
                        }
                        yield return waitS;
                    } while (d > 0);
                }
            }
            input.text = tager.ToString();

        }
    }
    public IEnumerator PrizeAddScore(Text totalWin, Text prizeScore, Text Credit)
    {


        // The step size depends on how many digits remain. Under four digits it is the digit count
        // squared, for example 4 for two digits. At the original length, if that length is above
        // three, it is 10^(n-2)/9, for example 11 for four digits. After the length shrinks it is
        // 10^(n-1)/9. Credit grows by each step and is finally replaced by data.credit, so an
        // overshoot on the last step does not remain.
        int scroe = int.Parse(totalWin.text);
        data.AddCredit(scroe);
        SHZAudio.instance.PlayScoreStart();
        WaitForSeconds wait = new WaitForSeconds(0.01f);
        int leng_m = scroe.ToString().Length;
        int leng = 0;
        while (scroe > 0)
        {
            leng = scroe.ToString().Length;
            if (leng > 3 && leng_m - leng < 1)
            {
                leng = (int)Mathf.Pow(10, leng - 2) / 9;
            }
            else if (leng > 3)
            {
                leng = (int)Mathf.Pow(10, leng - 1) / 9;
            }
            else
            {
                leng = leng * leng;
            }
            scroe -= leng;
            if (scroe < 0)
            {
                scroe = 0;
            }
            prizeScore.text = "W" + scroe;
            totalWin.text = scroe.ToString();
            Credit.text = (int.Parse(Credit.text) + leng).ToString();
            yield return wait;
        }
        Credit.text = data.credit.ToString();
        prizeScore.gameObject.SetActive(false);
        SHZAudio.instance.PlayScoreEnd();
        SHZAudio.instance.PrizeStop();
    }
    /// <summary>
    /// 赢的分数更新动画
    /// </summary>
    /// <param name="input">需要更新的数据</param>
    /// <param name="outvalue">赢的数据</param>
    /// <param name="isAdd">true为增加，false为减少</param>
    /// <param name="wait">延后发动</param>
    public IEnumerator AddWinAnim(Text input, int outvalue, bool isAdd, float wait)
    {
        yield return new WaitForSeconds(wait);
        // Starts the actual animation as a separate coroutine on the singleton, so this wrapper
        // ends right after the delay.
        instance.StartCoroutine(AddWinAnim(input, outvalue, isAdd));
    }

    public void SetAudioContorlAcitve()
    {
        // Both panel toggles test activeInHierarchy, so a panel under an inactive parent reads as
        // off and is set active.
        audioControl.SetActive(!audioControl.activeInHierarchy);
    }
    public void SetCunqufenglAcitve()
    {
        cunqufeng.SetActive(!cunqufeng.activeInHierarchy);
    }
    public void SetAutoTest()
    {
        AutoTest = !AutoTest;
    }
}
