/*
 * Binds the table's buttons to game actions and controls which of them are visible. Start finds
 * each button by child name and registers click handlers that forward to DDZ_Root's drive or data.
 * ShowPlayButton hides every button and then shows only the set for the requested state. The sound
 * panel flips two static flags on DDZ_Data and refreshes the switch sprites and playback. The
 * button fields are filled in Start, so ShowPlayButton and HideButton need Start to have run
 * first.
 */
using UnityEngine;

public class DDZ_Button : MonoBehaviour
{
    public static DDZ_Button instance;
    GameObject soundPanel;
    UIButton soundEffect, soundBG;

    UIButton hint, buChu,chuPai;
    UIButton startBtn;
    UIButton mingPaiStart;
    UIButton mingPai;
    UIButton qianDiZhu,buQian;
    UIButton yaoBuQi;
    UIButton buJiao,jiaoDiZhu;

    private DDZ_Root root { get { return DDZ_Root.instance; } }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        soundPanel = transform.Find("SoundPanel").gameObject;
        // Set and the panel's Close button share one toggle handler, so either of them opens or
        // closes the panel.
        transform.Find("Exit").GetComponent<UIButton>().onClick.Add(new EventDelegate(ExitGame));
        transform.Find("Set").GetComponent<UIButton>().onClick.Add(new EventDelegate(SetSoundPanelActive));
        soundPanel.transform.Find("Close").GetComponent<UIButton>().onClick.Add(new EventDelegate(SetSoundPanelActive));
        soundEffect = soundPanel.transform.Find("SoundEffect").GetComponent<UIButton>();
        soundBG = soundPanel.transform.Find("SoundBG").GetComponent<UIButton>();
        soundEffect.onClick.Add(new EventDelegate(OnSoundEffectClick));
        soundBG.onClick.Add(new EventDelegate(OnSoundBGClick));

        hint = transform.Find("Hint").GetComponent<UIButton>();
        buChu = transform.Find("buChu").GetComponent<UIButton>();
        chuPai = transform.Find("chuPai").GetComponent<UIButton>();
        startBtn = transform.Find("Start").GetComponent<UIButton>();
        mingPaiStart = transform.Find("MingPaiStart").GetComponent<UIButton>();
        mingPai = transform.Find("MingPai").GetComponent<UIButton>();
        qianDiZhu = transform.Find("QianDiZhu").GetComponent<UIButton>();
        buQian = transform.Find("buQian").GetComponent<UIButton>();
        yaoBuQi = transform.Find("YaoBuQi").GetComponent<UIButton>();
        buJiao = transform.Find("BuJiao").GetComponent<UIButton>();
        jiaoDiZhu = transform.Find("JiaoDiZhu").GetComponent<UIButton>();

        hint.onClick.Add(new EventDelegate(OnhintClick));
        buChu.onClick.Add(new EventDelegate(OnbuChuClick));
        chuPai.onClick.Add(new EventDelegate(OnchuPaiClick));
        startBtn.onClick.Add(new EventDelegate(OnstartBtnClick));
        mingPaiStart.onClick.Add(new EventDelegate(OnmingPaiStartClick));
        mingPai.onClick.Add(new EventDelegate(OnmingPaiClick));
        qianDiZhu.onClick.Add(new EventDelegate(OnqianDiZhuClick));
        buQian.onClick.Add(new EventDelegate(OnbuQianClick));
        yaoBuQi.onClick.Add(new EventDelegate(OnyaoBuQiClick));
        // Refusing to call and refusing to grab share one handler, as do calling and grabbing.
        // Both stages therefore reach drive as QiangDiZhuClick with false or true.
        buJiao.onClick.Add(new EventDelegate(OnbuQianClick));
        jiaoDiZhu.onClick.Add(new EventDelegate(OnqianDiZhuClick));
    }

    void OnyaoBuQiClick()
    {
    }

    void OnbuQianClick()
    {
        HideButton();
        root.drive.QiangDiZhuClick(false);
    }

    void OnqianDiZhuClick()
    {
        HideButton();
        root.drive.QiangDiZhuClick(true);
    }

    /// <summary>
    /// 点击明牌
    /// </summary>
    public void OnmingPaiClick()
    {
    }

    public void OnmingPaiStartClick()
    {
    }

    public void OnstartBtnClick()
    {
        // Root state is reset before drive starts a new round.
        root.Reset();
        root.drive.StartPoker();
    }
    void OnchuPaiClick()
    {
        // Playing cards goes through root.data, while passing and hints go directly to drive.
        root.data.ChuPaiPoker();
    }

    void OnbuChuClick()
    {
        root.drive.BuChu();
    }

    void OnhintClick()
    {
        root.drive.GetDealHint();
    }

    void OnSoundBGClick()
    {
        // The flags are static on DDZ_Data, so the choice outlives this component.
        DDZ_Data.isPlaySoundGB = !DDZ_Data.isPlaySoundGB;
        UpdateSoundSwitch();
    }

    void OnSoundEffectClick()
    {
        DDZ_Data.isPlaySoundEffect = !DDZ_Data.isPlaySoundEffect;
        UpdateSoundSwitch();
    }
    public void UpdateSoundSwitch()
    {
        // Shows SwitchOn or SwitchOff for each flag, then lets the sound player apply the new
        // flags.
        soundEffect.normalSprite = DDZ_Data.isPlaySoundEffect ? DDZ_Data.SwitchOn : DDZ_Data.SwitchOff;
        soundBG.normalSprite = DDZ_Data.isPlaySoundGB ? DDZ_Data.SwitchOn : DDZ_Data.SwitchOff;
        root.sound.UpdateSoundPaly();
    }

    /// <summary>
    /// 显示游戏按钮状态
    /// </summary>
    public void ShowPlayButton(playButtonState state)
    {
        // Every state starts with all buttons hidden, so only the buttons listed for that case
        // become visible. Empty adds none.
        HideButton();
        switch (state)
        {
            case playButtonState.chupai:
                chuPai.gameObject.SetActive(true);
                break;
            case playButtonState.chuBuChu:
                chuPai.gameObject.SetActive(true);
                buChu.gameObject.SetActive(true);
                hint.gameObject.SetActive(true);
                break;
            case playButtonState.fapaiMingPai:
                mingPai.gameObject.SetActive(true);
                break;
            case playButtonState.qiangdizhu:
                qianDiZhu.gameObject.SetActive(true);
                buQian.gameObject.SetActive(true);
                break;
            case playButtonState.waitStart:
                mingPaiStart.gameObject.SetActive(true);
                startBtn.gameObject.SetActive(true);
                break;
            case playButtonState.yaobuqi:
                yaoBuQi.gameObject.SetActive(true);
                break;
            case playButtonState.JiaoDiZhu:
                jiaoDiZhu.gameObject.SetActive(true);
                buJiao.gameObject.SetActive(true);
                break;
            case playButtonState.Empty:
                HideButton();
                break;
        }
    }
    /// <summary>
    /// Each value names the button set that ShowPlayButton shows, and Empty shows none.
    /// </summary>
    public enum playButtonState
    {
        waitStart,
        fapaiMingPai,
        qiangdizhu,
        JiaoDiZhu,
        yaobuqi,
        chupai,
        chuBuChu,
        Empty
    }

    //开始游戏
    public void OnStartClick()
    {
        root.WaitStart();
    }
    //明牌 开始
    public void  OnMingPaiStart()
    {
    }

    public void SetSoundPanelActive()
    {
        // Toggles the panel by its activeInHierarchy and refreshes the switch sprites on both open
        // and close.
        soundPanel.SetActive(!soundPanel.activeInHierarchy);
        UpdateSoundSwitch();
    }

    public void ExitGame()
    {
        // Leaves the table by loading the scene given by the shared exit constant.
        Application.LoadLevel(UnityNetwork.playShareData.FISH_EXIT_GAME);
    }

    //核实按钮显示
    public void HideButton()
    {
        hint.gameObject.SetActive(false);
        buChu.gameObject.SetActive(false);
        chuPai.gameObject.SetActive(false);
        startBtn.gameObject.SetActive(false);
        mingPaiStart.gameObject.SetActive(false);
        mingPai.gameObject.SetActive(false);
        qianDiZhu.gameObject.SetActive(false);
        buQian.gameObject.SetActive(false);
        yaoBuQi.gameObject.SetActive(false);
        buJiao.gameObject.SetActive(false);
        jiaoDiZhu.gameObject.SetActive(false);
    }
}
