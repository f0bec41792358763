/*
 * Runs the top-right controls: an explanation image that pages through explianSprite and a return
 * button that either closes that image or leaves the game. Awake registers the component on
 * SHZ_GameData.instance.rightTop and wires both buttons, so SHZ_GameData must exist first;
 * SetButtonActive and SetPlayerName let other code toggle the explain button and show a name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SHZ_RightTop : MonoBehaviour {

    Image explianImage;
    Button explainButton;
    Button ReturnButton;
    Text playerName;
    int nowSprite;
    public Sprite[] explianSprite;
	// Use this for initialization
    void Awake()
    {
        SHZ_GameData.instance.rightTop = this;
		explianImage = transform.Find("Explain").GetComponent<Image>();
		explainButton = transform.Find("Button_Explain").GetComponent<Button>();
		ReturnButton = transform.Find("Button_Return").GetComponent<Button>();
        playerName = transform.Find("playerName").GetComponentInChildren<Text>();
		explainButton.onClick.AddListener(OnExplainClick);
        ReturnButton.onClick.AddListener(OnReturnClick);
		
    }

    void Start()
    {

	}

    /// <summary>
    /// Advances to the next page and wraps after the last, e.g. with 3 sprites index 2 goes back to
    /// 0.
    /// </summary>
    void ChooseSprite()
    {
        int nowS = explianSprite.Length;
        nowSprite++;
        if (nowSprite >= nowS) nowSprite = 0;
        explianImage.sprite = explianSprite[nowSprite];

    }   

    /// <summary>
    /// 监听返回游戏  / 退出游戏
    /// </summary>
    void OnReturnClick()
    {
        // Return first closes an open explanation; only when the explanation is hidden does it
        // notify SHZ_GameData and load the exitGame scene.
        if (explianImage.gameObject.activeInHierarchy)
        {
            explianImage.gameObject.SetActive(false);
        }
        else
        {
            SHZ_GameData.instance.sendExitGameMessage();
            // 退出游戏
			Application.LoadLevel("exitGame");
        }
		
    }

	/// <summary>
	/// 监听 说明点击
	/// </summary>
	void OnExplainClick()
	{

		if (explianImage.gameObject.activeInHierarchy)
		{
            ChooseSprite();
		}
        else
        {
            // Opening always starts from the first page.
            explianImage.gameObject.SetActive(true);
            nowSprite = 0;
            explianImage.sprite = explianSprite[nowSprite];
        }

	}
	
    public void SetButtonActive(bool active)
    {
        explainButton.interactable = active;
    }

    public void SetPlayerName(string name)
    {
        playerName.text = name;
    }
}
