/*
 * Runs the compare round. Start wires the rate buttons and registers on SHZ_GameData. YaXiao, YaHe
 * and YaDa record the choice and ask data to start the dice. OpenResultI takes the result, shows
 * the bet and starts the open animation. GetResult settles a win or a loss and adds a sign to the
 * record strip. ChooseBiBei restakes a win at half, once or double, and GianReturn collects the
 * winnings or ends the round with an extra roll. SelectBet, OpenType, the dice, ResultNum, winbet
 * and needyaoshai are shared across these calls, so their order matters.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class SHZ_bibeiSceneController : MonoBehaviour {
    public GameObject daxiaoSignPrefabs;
    public Sprite[] daxiaoSprites;

    private SHZ_ShaiziManger shaizi;

    private Transform daxiaoSignParent;

    private Animator mainRoleAnim;
    private Animator leftRoleAnim;
    private Animator RightRoleAnim;

    private Transform butonParent;
    private BetType SelectBet;
    private BetType OpenType;

    private Button debluButton;
    private Button OnceButton;
    private Button halfButton;

    private SHZ_BibeiHighlight highlinght;
    private SHZ_BibeiText bibeiText;

    private SHZ_BibeiManage bibeiManage;
    private SHZ_BibeiAnimator bibeiAnim;

    private Button button_Start;
    private SHZ_MainRole mr;

    private SHZ_GameData data;

    private int shaizi1;
    private int shaizi2;
    private int ResultNum;
    private int winbet;


    /// <summary>
    /// True after a win has been settled and not yet restaked, and set false again by ChooseBiBei.
    /// GianReturn branches on it.
    /// </summary>
    private bool needyaoshai;


    /// <summary>
    /// Every reference comes from a fixed child path under BiBeiPanel.
    /// </summary>
    void Start () {
        shaizi = transform.Find("BiBeiPanel/shaizi").GetComponent<SHZ_ShaiziManger>();
        daxiaoSignParent = transform.Find("BiBeiPanel/RecordGrid");
        mainRoleAnim = transform.Find("BiBeiPanel/RolesParent/MainRole").GetComponent<Animator>();
        leftRoleAnim = transform.Find("BiBeiPanel/RolesParent/LeftRole").GetComponent<Animator>();
        RightRoleAnim = transform.Find("BiBeiPanel/RolesParent/RightRole").GetComponent<Animator>();
        mr = mainRoleAnim.GetComponent<SHZ_MainRole>();
        bibeiManage = GetComponent<SHZ_BibeiManage>();
        bibeiText = transform.Find("BiBeiPanel/BibeiText").GetComponent<SHZ_BibeiText>();
        highlinght = transform.Find("BiBeiPanel/Highlight").GetComponent<SHZ_BibeiHighlight>();
        butonParent = transform.Find("BiBeiPanel/Button");
        bibeiAnim = transform.Find("BiBeiPanel/RolesParent").GetComponent<SHZ_BibeiAnimator>();

        button_Start = butonParent.Find("Button_Start").GetComponent<Button>();

        OnceButton=butonParent.Find("Button_Once").GetComponent<Button>();
        debluButton = butonParent.Find("Button_Duble").GetComponent<Button>();
        halfButton = butonParent.Find("Button_Half").GetComponent<Button>();


        OnceButton.onClick.AddListener(OnceOnCilck);
        debluButton.onClick.AddListener(DebluOnCilck);
        halfButton.onClick.AddListener(HalfOnCilck);
        data = SHZ_GameData.instance;
        data.bibeiController = this;
    }
	

    /// <summary>
    /// Leaving the compare round tells data to start the slot game again.
    /// </summary>
    public void OnDisable()
    {
        data.sendSlotStart();
    }

    public void OnEnable()
    {
        // shaizi is still null on the first enable, because OnEnable runs before Start, so the
        // button and dice reset is skipped then.
        if (shaizi != null)
        {
            InteractableButton(true);
            shaizi.ConcealShaizi();
        }
        SHZAudio.instance.PlaybibeiIdlie();
        SHZAudio.instance.PlaybibeiYaoshai();
    }

	/// <summary>
	/// Uses the dice stored by OpenResultI or GianReturn.
	/// </summary>
	public void ShowShaizi()
    {
        shaizi.ShowShaizi(shaizi1,shaizi2);
        SHZAudio.instance.PlaybibeiNum(ResultNum);
    }

    public IEnumerator GetResult()
    {
        // The record sign and the dice in the winning area are shown before the outcome is
        // decided.
        ShowSign(SignNum());
        highlinght.ShowShaiziHint(OpenType,shaizi1,shaizi2);
        if (SelectBet == OpenType)
        {
            bibeiAnim.ShouWin();
            Text tet=highlinght.ShowWinHint(shaizi1 == shaizi2);
            SHZAudio.instance.PlaybibeiWin();
            yield return new WaitForSeconds(2f);
            // The he branch and both da/xiao branches do the same thing: animate the returned
            // label by data.totalwin minus its current value, then run BetToWin with winbet.
            if (SelectBet == BetType.he)//和牌
            {
                Debuger.Log("中了和");
                StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(tet, data.totalwin-int.Parse(tet.text), true));
                yield return StartCoroutine(bibeiText.BetToWin(winbet));
            }
            else
            {
                Debuger.Log("中了大或小");
                if (shaizi1 == shaizi2)//全围
                {
                    StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(tet, data.totalwin - int.Parse(tet.text), true));
                    yield return StartCoroutine(bibeiText.BetToWin(winbet));
                }
                else
                {
                    StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(tet, data.totalwin - int.Parse(tet.text), true));
                    yield return StartCoroutine(bibeiText.BetToWin(winbet));
                }
            }
            // After a win the rate buttons are shown and enabled, and needyaoshai marks the win as
            // ready to restake or collect.
            SetBibeiButtonActive(true);
            button_Start.interactable = true;
            halfButton.interactable = OnceButton.interactable = debluButton.interactable = true;
            needyaoshai = true;
        }
        else
        {
            // isExit is set only by GianReturn's exit roll, where SelectBet is wu. GetOpenResult
            // never returns wu, so that roll always ends here and collects instead of showing a
            // loss.
            if (mr.isExit)
            {
                StartCoroutine( bibeiText.GianWinReturn());
                yield break;
            }
            SHZAudio.instance.PlaybibeiLostHaha();
            ShowHighlighr();
            bibeiAnim.ShouLost();
            Debuger.Log("输了");
            // On a loss the highlight moves to the area that came up, the loss animation plays,
            // and both totals are zeroed.
            bibeiText.Lost();
        }
    }

    /// <summary>
    /// Buttons stay disabled until the round is settled; the result itself is read later in
    /// OpenResultI.
    /// </summary>
    void OpenResult()
    {
        InteractableButton(false);
        SHZ_GameData.instance.sendDiceStart();
    }
    public void OpenResultI()
    {
        highlinght.StopHint();
        // The bet label of the chosen area is shown with the current total bet.
        ResultNum = data.GetBibeiOpenResult(out OpenType, out shaizi1, out shaizi2,out winbet);
        highlinght.Yazhu(SelectBet, int.Parse(bibeiText.totalBet.text));
        bibeiAnim.Open();
    }

    public void ConsealShaizi()
    {
        shaizi.ConcealShaizi();
        ConsealJinYuanBao();
    }

    /// <summary>
    /// daxiaoShow 1–6 comes from SignNum. Any other value, such as the 0 of OpenType wu, adds no
    /// sign.
    /// </summary>
    public void ShowSign(int daxiaoShow)
    {
        // Values 1–6 select daxiaoSprites[0] to daxiaoSprites[5].
        if (daxiaoShow<1||daxiaoShow>6)
        {
            return;
        }
        Sprite SignSprte = null;
        switch (daxiaoShow)
        {
            case 1:
                SignSprte = daxiaoSprites[0];
                break;
            case 2:
                SignSprte = daxiaoSprites[1];
                break;
            case 3:
                SignSprte = daxiaoSprites[2];
                break;
            case 4:
                SignSprte = daxiaoSprites[3];
                break;
            case 5:
                SignSprte = daxiaoSprites[4];
                break;
            case 6:
                SignSprte = daxiaoSprites[5];
                break;
        }
        StartCoroutine(AddSign(SignSprte));
    }

    /// <summary>
    /// Spawns the sign, moves it to the strip's parent, and places it 545 units right of the strip.
    /// It then slides left at 1000 units per second until it is within 12 units of its target: the
    /// strip itself if it is empty, otherwise the last sign. While it slides, once the strip holds
    /// 10 or more signs, the oldest fades at 5 alpha per second and is destroyed at 0.1. The new
    /// sign then joins the strip, and any excess over 10 is destroyed from the front.
    /// </summary>
    IEnumerator AddSign(Sprite SignSprte)
    {
        GameObject da = SHZ_SceneManager.CreateItem(daxiaoSignPrefabs,  daxiaoSignParent);
        da.GetComponent<Image>().overrideSprite =SignSprte;
        da.transform.SetParent(daxiaoSignParent.parent);
        da.transform.localScale = new Vector3(1,1,1);
        da.transform.localPosition = new Vector3(daxiaoSignParent.localPosition.x + 545f,daxiaoSignParent.localPosition.y, 0f);
        Vector3 tagPos = Vector3.zero;
        if (daxiaoSignParent.childCount <= 0)
        {
            tagPos = daxiaoSignParent.position;
        }
        else
        {
            tagPos = daxiaoSignParent.GetChild(daxiaoSignParent.childCount-1).position;
        }
        int signCount = 10;
        while (da.transform.position.x > tagPos.x + 12f)
        {
            if (daxiaoSignParent.childCount >= signCount)
            {
                Color col = daxiaoSignParent.GetChild(0).GetComponent<Image>().color;
                // The fade also forces RGB to white.
                col = new Color(1f, 1f, 1f, col.a - 5*Time.deltaTime);
                daxiaoSignParent.GetChild(0).GetComponent<Image>().color = col;
                if (col.a <= 0.1f)
                {
                    Destroy(daxiaoSignParent.GetChild(0).gameObject);
                }
            }
            da.transform.Translate(-Vector3.right * Time.deltaTime * 1000f);
            yield return null;
        }
        da.transform.SetParent(daxiaoSignParent);
        da.transform.localScale = new Vector3(1, 1, 1);
        if (daxiaoSignParent.childCount > signCount)
        {
            // Destroy is deferred, so childCount stays fixed during the loop: with 12 children, i
            // runs 0 and 1 and removes the two oldest.
            for(int i = 0; i < daxiaoSignParent.childCount - signCount; i++)
            {
                Destroy(daxiaoSignParent.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Returns 1, 2 or 3 for a lost xiao, he or da result, 4, 5 or 6 for a won one, and 0 when
    /// OpenType is none of these (for example wu), which ShowSign ignores.
    /// </summary>
    int SignNum()
    {
        int num = 0;
        if (SelectBet != OpenType)
        {
            switch (OpenType)
            {
                case BetType.xiao:
                    num = 1;
                    break;
                case BetType.he:
                    num = 2;
                    break;
                case BetType.da:
                    num = 3;
                    break;
            }
        }
        else if (SelectBet == OpenType)
        {
            switch (OpenType)
            {
                case BetType.xiao:
                    num = 4;
                    break;
                case BetType.he:
                    num = 5;
                    break;
                case BetType.da:
                    num = 6;
                    break;
            }
        }
        return num;
    }

    /// <summary>
    /// Clears the bet display, then plays the hint on the area that actually came up.
    /// </summary>
    void ShowHighlighr()
    {
        highlinght.Ampty();
        switch (OpenType)
        {
            case BetType.xiao:
                highlinght.ShowHint(SHZ_BibeiHighlight.Daxiaohint.xiao);
                break;
            case BetType.he:
                highlinght.ShowHint(SHZ_BibeiHighlight.Daxiaohint.he);
                break;
            case BetType.da:
                highlinght.ShowHint(SHZ_BibeiHighlight.Daxiaohint.da);
                break;
        }
    }

    public void YaXiao()
    {
        // The bibeiSize codes 3, 2 and 1 match the mapping in SHZ_BibeiManage.NetGetOpenResult.
        data.bibeiSize = 3;
        SelectBet = BetType.xiao;
        OpenResult();
    }

    public void YaHe()
    {
        data.bibeiSize = 2;
        SelectBet = BetType.he;
        OpenResult();
    }

    public void YaDa()
    {
        data.bibeiSize = 1;
        SelectBet = BetType.da;
        OpenResult();
    }



    void HalfOnCilck()
    {
        StartCoroutine(ChooseBiBei(0.5f));
    }

    void DebluOnCilck()
    {
        StartCoroutine(ChooseBiBei(2.0f));
    }


    void OnceOnCilck()
    {
        StartCoroutine(ChooseBiBei(1.0f));
    }

    /// <summary>
    /// Nothing happens when WinToBet refuses, as when doubling without enough credit. Otherwise the
    /// rate buttons are hidden and the shake plays. The other buttons are enabled only once the win
    /// label's count-down reaches "0".
    /// </summary>
    IEnumerator ChooseBiBei(float rate)
    {
        if (bibeiText.WinToBet(rate))
        {
            highlinght.Ampty();
            SetBibeiButtonActive(false);
            SHZAudio.instance.PlaybibeiYaoshai();
            bibeiAnim.yaoshai();
            needyaoshai = false;
            while (bibeiText.totalWin.text != "0")
            {
                yield return null;
            }
            InteractableButton(true);
        }
    }

    void SetBibeiButtonActive(bool active)
    {
        halfButton.gameObject.SetActive(active);
        OnceButton.gameObject.SetActive(active);
        debluButton.gameObject.SetActive(active);
    }

    public void GianReturn()
    {
        InteractableButton(false);
        // With a settled win, the winnings are collected. Otherwise a local roll with SelectBet wu
        // plays the open animation and sets isExit, and GetResult then takes the exit path.
        if (needyaoshai)
        {
            SetBibeiButtonActive(false);
            highlinght.GianWinReturn();
            StartCoroutine( bibeiText.GianWinReturn());
        }
        else
        {
            SelectBet = BetType.wu;
            ResultNum = bibeiManage.GetOpenResult(out OpenType, out shaizi1, out shaizi2, out winbet);
            mainRoleAnim.SetTrigger("open");
            mr.isExit = true;

        }

    }

    public void ConsealJinYuanBao()
    {
        
    }

    /// <summary>
    /// Expects at least seven children under the button parent, each with a Button.
    /// </summary>
    public void InteractableButton(bool IsInt)
    {
        butonParent.GetChild(0).GetComponent<Button>().interactable = IsInt;
        butonParent.GetChild(1).GetComponent<Button>().interactable = IsInt;
        butonParent.GetChild(2).GetComponent<Button>().interactable = IsInt;
        butonParent.GetChild(3).GetComponent<Button>().interactable = IsInt;
        butonParent.GetChild(4).GetComponent<Button>().interactable = IsInt;
        butonParent.GetChild(5).GetComponent<Button>().interactable = IsInt;
        butonParent.GetChild(6).GetComponent<Button>().interactable = IsInt;
    }
}
