/*
 * Deposit and withdraw panel. Its two buttons only send requests through SHZ_GameData, and
 * SetScore writes the game and safe balances into the texts. Those texts are found on demand if
 * Start has not run yet. The NotNet methods instead move the balance locally: they trade fenRate
 * points of credit for biRate units of the private bi counter, which starts at 100.
 */
using UnityEngine;
using UnityEngine.UI;
public class SHZcunqufen : MonoBehaviour {

    public Button cunfengBtn,qufengBtn;
    public Text biZhi, fengZhi;
    private SHZ_GameData data;

	// Use this for initialization
    private int feng
    {
        // feng reads and writes the shared game data's credit directly, so local transfers change
        // the balance that every scene uses.
        get
        {
            return data.credit;
        }
        set
        {
            data.credit = value;
        }
    }

    public int fenRate = 100;
    public int biRate = 1;
    int bi = 100;

    public Text creditText;
	void Start () {
	cunfengBtn = transform.Find("Button_cunfeng").GetComponent<Button>();
	qufengBtn = transform.Find("Button_qufeng").GetComponent<Button>();
	biZhi = transform.Find("BiZhi").GetComponent<Text>();
	fengZhi = transform.Find("Fenzhi").GetComponent<Text>();
	cunfengBtn.onClick.AddListener(CunfengBtnOnClick);
	qufengBtn.onClick.AddListener(QufengBtnOnClick);
    }
    public void  OnEnable()
    {
        if (data == null)
        {
            // Looked up here because OnEnable runs before Start, including on the first enable.
            data = SHZ_SceneManager.instance.GetComponent<SHZ_GameData>();
           
        }
        SetScore(data.credit, data.wareScore);
    }


    private void QufengBtnOnClick()
    {
    data.sendGetWareScore205();
    }
    public void NotNetQuFen()
    {
        // With the defaults, withdrawing needs bi to be at least 1, takes 1 from bi and adds 100
        // credit. Depositing reverses this and needs at least 100 credit.
        if (bi >= biRate)
        {
            feng += fenRate;
            bi -= biRate;
            fengZhi.text = feng.ToString();
            biZhi.text = bi.ToString();
            creditText.text = feng.ToString();
        }
    }
    private void CunfengBtnOnClick()
    {
        data.sendGetWareScore207();
    }

    public void NotNetCunFen()
    {
        if (feng >= fenRate)
        {
            feng -= fenRate;
            bi += biRate;
            fengZhi.text = feng.ToString();
            biZhi.text = bi.ToString();
            creditText.text = feng.ToString();
        }
    }
    
    /// <summary>
    /// 设置积分
    /// </summary>
    /// <param name="gameScore"></param>
    /// <param name="wareScore"></param>
    public void SetScore(int gameScore, int wareScore)
    {
        SetgameScore(gameScore);
        SetwareScore(wareScore);

    }

    public void SetgameScore(int gameScore)
    {
        if (fengZhi == null)
        {
            fengZhi = transform.Find("Fenzhi").GetComponent<Text>();
        }
        fengZhi.text = gameScore.ToString();
    }
    public void SetwareScore(int wareScore)
    {
        if (biZhi == null)
        {
            biZhi = transform.Find("BiZhi").GetComponent<Text>();
        }
        biZhi.text = wareScore.ToString();
    }
        
}
