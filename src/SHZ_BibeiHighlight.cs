/*
 * Drives the highlight effects and bet and dice displays for three betting areas (da, he, xiao)
 * and for the panel as a whole, which uses this object's own Animator. nowPlay holds the one
 * Animator currently running a hint, and SetNowPlay stops it before starting another. nowText
 * holds the label of the area the bet was placed on: Yazhu sets it, and ShowWinHint and
 * GianWinReturn read it. Ampty stops the hint, clears nowText, stops the pending win-operate
 * coroutine and hides winOperate. Start looks up every child reference, so it has to run before
 * any other method here is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class SHZ_BibeiHighlight : MonoBehaviour
{
    private Image image;
    private Color color;
    private Animator quan;
    private Animator he;
    private Animator xiao;
    private Animator da;
    private Text xiaoText;
    private Text heText;
    private Text daText;

    public Sprite[] shaiziS;
    private Image daShaizi;
    private Image heShaizi;
    private Image xiaoShaizi;
    private GameObject winOperate;


    private Text nowText;
    private Animator nowPlay;

    public enum Daxiaohint
    {
        quan,
        da,
        he,
        xiao,
    }
    /// <summary>
    /// Reads and writes only the alpha of this object's Image. The setter copies the whole Color
    /// into the color field, changes a, and assigns it back, because a struct returned by a
    /// property cannot be changed in place.
    /// </summary>
    private float imageAlphe
    {
        get { return image.color.a; }
        set
        {
            color = image.color;
            color.a = value;
            image.color = color;
        }
    }
    private void Start()
    {
        image = GetComponent<Image>();
        he = transform.Find("he").GetComponent<Animator>();
        xiao = transform.Find("xiao").GetComponent<Animator>();
        da = transform.Find("da").GetComponent<Animator>();
        daShaizi = da.transform.Find("ShaiZi").GetComponent<Image>();
        heShaizi = he.transform.Find("ShaiZi").GetComponent<Image>();
        xiaoShaizi = xiao.transform.Find("ShaiZi1").GetComponent<Image>();
        winOperate = transform.Find("WinOperate").gameObject;
       
        quan = GetComponent<Animator>();
        xiaoText = xiao.transform.GetChild(0).GetComponent<Text>();
        heText = he.transform.GetChild(0).GetComponent<Text>();
        daText = da.transform.GetChild(0).GetComponent<Text>();
        // The background image starts fully transparent.
        imageAlphe = 0f;
    }

    public void OnDisable()
    {
        // Disabling the panel resets it: the running hint is stopped, the bet label is zeroed and
        // hidden, and winOperate is hidden.
        Ampty();
    }

    /// <summary>
    /// If the Animator is already in its "stop" state, the state is replayed with Play; otherwise
    /// the "stop" trigger is set. Clearing nowPlay afterwards makes later calls do nothing until
    /// SetNowPlay assigns a new Animator.
    /// </summary>
    public void StopHint()
    {
        if (nowPlay != null)
        {
            if (nowPlay.GetCurrentAnimatorStateInfo(0).IsName("stop"))
            {
                nowPlay.Play("stop");
            }
            else
            {
                nowPlay.SetTrigger("stop");
            }
            nowPlay = null;
        }
    }

    /// <summary>
    /// Only da, he and xiao assign nowText. Any other BetType leaves nowText as it was, so the write after
    /// the switch goes to the previously chosen area, or fails if none was set.
    /// </summary>
    public void Yazhu(BetType hint,int bet)
    {
        switch (hint)
        {
            case BetType.da:
                SetNowPlay(da, "ya");
                nowText = daText;
                break;
            case BetType.he:
                SetNowPlay(he, "ya");
                nowText = heText;
                break;
            case BetType.xiao:
                SetNowPlay(xiao, "ya");
                nowText = xiaoText;
                break;
            default:
                break;
        }
        // The chosen area's label is shown and set to the bet; for example, a bet of 200 shows
        // "200".
        nowText.gameObject.SetActive(true);
        nowText.text = bet.ToString();
    }


    /// <summary>
    /// Hands the bet label and its current integer value to AddWinAnim. Nothing happens when no
    /// area has been chosen. int.Parse throws if the label is not an integer.
    /// </summary>
    public void GianWinReturn()
    {
        if (nowText != null)
        {
            StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(nowText, int.Parse(nowText.text), false));
        }
    }

    /// <summary>
    /// quan plays "play" on this object's own Animator, and the other values play it on their
    /// area's Animator. Each case goes through SetNowPlay, so the previous hint is stopped first.
    /// </summary>
    public void ShowHint(Daxiaohint hint)
    {
        switch (hint)
        {
            case Daxiaohint.quan:
                SetNowPlay(quan,"play");
                break;
            case Daxiaohint.xiao:
                SetNowPlay(xiao, "play");
                break;
            case Daxiaohint.he:
                SetNowPlay(he, "play");
                break;
            case Daxiaohint.da:
                SetNowPlay(da, "play");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// num1 and num2 are die faces 1–6, used as shaiziS[face - 1], so shaiziS needs at least six
    /// sprites. The second die is drawn on the first child of the area's ShaiZi image. Any other
    /// BetType shows no dice but still schedules the hide and the win-operate coroutine.
    /// </summary>
    public void ShowShaiziHint(BetType type,int num1,int num2)
    {
        switch (type)
        {
            case BetType.da:
                daShaizi.gameObject.SetActive(true);
                daShaizi.sprite = shaiziS[num1-1];
                daShaizi.transform.GetChild(0).GetComponent<Image>().sprite = shaiziS[num2-1];
                break;
            case BetType.he:
                heShaizi.gameObject.SetActive(true);
                heShaizi.sprite = shaiziS[num1 - 1];
                heShaizi.transform.GetChild(0).GetComponent<Image>().sprite = shaiziS[num2 - 1];
                break;
            case BetType.xiao:
                xiaoShaizi.gameObject.SetActive(true);
                xiaoShaizi.sprite = shaiziS[num1 - 1];
                xiaoShaizi.transform.GetChild(0).GetComponent<Image>().sprite = shaiziS[num2 - 1];
                break;
            default:
                break;
        }
        // Two seconds later all three dice images are hidden, and after the same delay winOperate
        // is shown.
        Invoke("ShaiZiHintUnActive", 2f);
        // The handle is kept so Ampty can stop the coroutine before it shows winOperate.
        waitOpaearte=StartCoroutine(ShowWinOperate());
    }

    void ShaiZiHintUnActive()
    {
        daShaizi.gameObject.SetActive(false);
        heShaizi.gameObject.SetActive(false);
        xiaoShaizi.gameObject.SetActive(false);
    }

    IEnumerator ShowWinOperate()
    {
        yield return new WaitForSeconds(2f);
        winOperate.SetActive(true);
    }

    private Coroutine waitOpaearte;

    /// <summary>
    /// Sets "jyb4" when isShuanZi is true and "jyb2" otherwise, on the Animator chosen by the last
    /// SetNowPlay. It returns the bet label so the caller can animate the win amount there. It
    /// expects Yazhu to have set nowPlay and nowText.
    /// </summary>
    public Text ShowWinHint(bool isShuanZi)
    {
        if (isShuanZi)
        {
            nowPlay.SetTrigger("jyb4");
            
        }
        else
        {
            nowPlay.SetTrigger("jyb2");
        }
        return nowText;
    }

    /// <summary>
    /// The hint is stopped only when its Animator's object is active in the hierarchy; otherwise
    /// nowPlay stays set. The bet label is reset to "0" before it is hidden, so the next Yazhu
    /// starts from a clean value.
    /// </summary>
    public void Ampty()
    {
        if (nowPlay != null && nowPlay.gameObject.activeInHierarchy)
        {
            StopHint();
        }
        if (nowText != null)
        {
            nowText.text = "0";
            nowText.gameObject.SetActive(false);
            nowText = null;
        }
        if(waitOpaearte != null)
        {
            StopCoroutine(waitOpaearte);
        }
        winOperate.SetActive(false);
    }

    /// <summary>
    /// Every new hint stops the current one first, so at most one Animator is tracked at a time.
    /// </summary>
    private void SetNowPlay(Animator anim,string paramerets)
    {
        StopHint();
        nowPlay = anim;
        nowPlay.SetTrigger(paramerets);
    }
}
