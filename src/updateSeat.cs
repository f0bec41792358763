/*
 * Drives one table's panel in a lobby: its seat buttons, a background picked by game, a table
 * number and a bet-info panel. setIndex must run first, because init builds the per-seat arrays
 * that setButtonState and initButtonState index. init finds each seat's button, name label and
 * picture under "Label1", routes clicks to fishHall.buttonClick and stamps each button's
 * fishHallButton numbers. initInfo fills one of two info panels from a PLAY_TABLE_INFO, caching
 * the labels it finds.
 */
using UnityEngine;

public class updateSeat : MonoBehaviour {
    public   UIAtlas atlasSprite;

    /// <summary>
    /// setIndex overwrites this before init sizes the seat arrays from it. Later loops use it as
    /// the array length, so it must not change without init running again.
    /// </summary>
    public   int SEAT_COUNT = 6;                    //机台个数
    UISprite table_back; //机台背景
    GameObject seatB;
    UIButton[] seatB_button;
    UISprite[] seatB_sprite;
    UILabel seatB_Label; 
    UILabel[] seatB_name;
    GameObject[] seatB_Picture;
    fishHallButton fHallButton;
    UILabel max;
    UILabel min;
    UILabel add;
    UILabel get;
    UILabel hong;
    /// <summary>
    /// Records which panel the cached max/min/add/get labels belong to; it starts false, matching
    /// "message".
    /// </summary>
    bool infoShow;

    GameObject message;
    GameObject message2;
    void Awake()
    {
        // Both info panels stay hidden until initInfo shows one.
        message = gameObject.transform.FindChild("message").gameObject;
        message2 = gameObject.transform.FindChild("message2").gameObject;
        message.SetActive(false);
        message2.SetActive(false);
    }
    /// <summary>
    /// 设置牌桌状态
    /// </summary>
    /// <param name="tableIndex">桌子序号</param>
    /// <param name="index">椅子编号</param>
    /// <param name="names">玩家名称</param>
    public void setButtonState(int tableIndex , int index , string names)
    {
        for (int i = 0; i < SEAT_COUNT; i++)
        {
            // index is one-based: index 3 matches i = 2, the third seat. Values outside 1 to
            // SEAT_COUNT change nothing.
            if (index == i + 1)
            {
                // An occupied seat hides its background sprite and clears the button's normal
                // sprite, then shows the player's name and picture.
                seatB_sprite[i].atlas = atlasSprite;
                seatB_sprite[i].spriteName = null;
                seatB_sprite[i].gameObject.SetActive(false);
                seatB_button[i].normalSprite = null;
                seatB_name[i].text = names;
                seatB_Picture[i].SetActive(true);
            }
        }
    }
    public void initButtonState()
    {
        // Puts every seat back to the empty look that setButtonState removes.
        for (int i = 0; i < SEAT_COUNT; i++)
        { 
            seatB_sprite[i].gameObject.SetActive(true);
            seatB_sprite[i].atlas = atlasSprite;
            seatB_sprite[i].spriteName = "room_ui_sign_bg";
            seatB_button[i].normalSprite = "room_ui_sign_bg";
            seatB_name[i].text = string.Empty;
            seatB_Picture[i].SetActive(false);
        }
    }
    /// <summary>
    /// 座位编号
    /// </summary>
    /// <param name="id"></param>
    public void setIndex(fishHall fHall, int id, int gameId, int allSeatCount)
    {
        // Set before init, because init sizes the seat arrays from it.
        SEAT_COUNT = allSeatCount;
        init(fHall, id, gameId);
        updateTable(id);
    }

    /// <summary>
    /// 初始化座位信息
    /// </summary>
    void init(fishHall fHalls, int id, int gameId)
    {
        // Only the remainder decides the background: 57 becomes 7 and takes "sixLion", and 65
        // becomes 15 and takes "room_ui_machine5".
        gameId = gameId % 50; 

        string seatKeyName = string.Empty;
        // Children are expected under "Label1" named Button0, name0 and Sprite0 up to SEAT_COUNT -
        // 1; a missing one stops init with an exception.
        seatB = gameObject.transform.FindChild("Label1").gameObject;
        seatB_button = new UIButton[SEAT_COUNT];
        seatB_sprite = new UISprite[SEAT_COUNT];
        seatB_name = new UILabel[SEAT_COUNT];
        seatB_Picture = new GameObject[SEAT_COUNT];

        for (int j = 0; j < SEAT_COUNT; j++)
        {
            seatKeyName = "Button" + j;
            GameObject seat = seatB.transform.FindChild(seatKeyName).gameObject;
            seatB_button[j] = seat.GetComponent<UIButton>();
            seatB_sprite[j] = seat.GetComponent<UISprite>();

            seatKeyName = "name" + j;
            seatB_name[j] = seatB.transform.FindChild(seatKeyName).gameObject.GetComponent<UILabel>();

            seatKeyName = "Sprite" + j;
            seatB_Picture[j] = seatB.transform.FindChild(seatKeyName).gameObject;

            // Assigning onClick with = rather than += replaces the handler, so a repeated init
            // leaves one handler per button.
            UIEventListener.Get(seat).onClick = fHalls.buttonClick;
            fHallButton = seat.GetComponent<fishHallButton>();
            // For table id 0, button j = 2 carries 1 and 3, the same one-based seat numbering that
            // setButtonState takes.
            fHallButton.seatIndex = id + 1;
            fHallButton.btnsIndex = j + 1;
        }
        GameObject seatObject = seatB.transform.FindChild("Label").gameObject;
        seatB_Label = seatObject.GetComponent<UILabel>();
        table_back = seatB.transform.FindChild("Sprite").GetComponent<UISprite>();
        // Game ids 3, 4, 5, 7 and 15 get their own sprites; every other remainder uses
        // "room_ui_machine1".
        if (gameId == 1)
        {
            table_back.spriteName = "room_ui_machine1";
        }
        else if (gameId == 2)
        {
            table_back.spriteName = "room_ui_machine1";
        }
        else if (gameId == 3)
        {
            table_back.spriteName = "3";
        }
        else if (gameId == 4)
        {
            table_back.spriteName = "1";
        }
        else if (gameId == 5)
        {
            table_back.spriteName = "4";
        }
        else if (gameId == 6)
        {
            table_back.spriteName = "room_ui_machine1";
        }
        else if (gameId == 7)
        {
            table_back.spriteName = "sixLion";
        }
        else if (gameId == 8)
        {
            table_back.spriteName = "room_ui_machine1";
        }
        else if (gameId == 15)
        {
            table_back.spriteName = "room_ui_machine5";
        }
        else 
        {
            table_back.spriteName = "room_ui_machine1";
        }

        Debug.Log("gameId = "+gameId + "spritename =" + table_back.spriteName);
    }
    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name="seatID"></param>
    void  updateTable(int seatID)
    {
        // Shows the table one-based, so id 0 reads "1".
        seatB_Label.text = (seatID + 1).ToString();
    }

    public void initInfo(UnityNetwork.PLAY_TABLE_INFO info , bool show)
    {
        // Looked up again because Awake has not run yet if initInfo is called while this object is
        // still inactive.
        if (message == null)
        {
            message = gameObject.transform.FindChild("message").gameObject;
        }
        if (message2 == null)
        {
            message2 = gameObject.transform.FindChild("message2").gameObject;
        }
        // Labels are cached for the panel last chosen; a call with the other flag looks them up
        // again under its own panel.
        if (show != infoShow)
        {
            max = null;
            min = null;
            add = null;
            get = null;
            infoShow = show;
        }
        // show false uses "message" with four labels; show true uses "message2", which also has
        // "hong".
        if (!show)
        {
            message.SetActive(true);
            message2.SetActive(false);

            if (max == null)
            {
                max = gameObject.transform.FindChild("message").FindChild("max").GetComponent<UILabel>();
            }
            if (min == null)
            {
                min = gameObject.transform.FindChild("message").FindChild("min").GetComponent<UILabel>();
            }
            if (add == null)
            {
                add = gameObject.transform.FindChild("message").FindChild("add").GetComponent<UILabel>();
            }
            if (get == null)
            {
                get = gameObject.transform.FindChild("message").FindChild("get").GetComponent<UILabel>();
            }



        }
        else
        {
            message.SetActive(false);
            message2.SetActive(true);

            if (max == null)
            {
                max = gameObject.transform.FindChild("message2").FindChild("max").GetComponent<UILabel>();
            }
            if (min == null)
            {
                min = gameObject.transform.FindChild("message2").FindChild("min").GetComponent<UILabel>();
            }
            if (add == null)
            {
                add = gameObject.transform.FindChild("message2").FindChild("add").GetComponent<UILabel>();
            }
            if (get == null)
            {
                get = gameObject.transform.FindChild("message2").FindChild("get").GetComponent<UILabel>();
            }
            // hong is not cleared when the flag flips, because only "message2" has this label.
            if (hong == null)
            {
                hong = gameObject.transform.FindChild("message2").FindChild("hong").GetComponent<UILabel>();
            }
        }

        max.text = info.m_iMaxBet.ToString();
        min.text = info.m_iMinBet.ToString();
        add.text = info.m_iAddPlus.ToString();
        get.text = info.m_iTransScore.ToString();
        // hong is only set under the "message2" panel; with show false it may never have been
        // looked up.
        if (show)
        {
            hong.text = info.m_iHong.ToString();
        }
    }
}
