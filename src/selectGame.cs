using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityNetwork;
using LitJson;

public class selectGame : MonoBehaviour 
{
	private WWWForm form;

    private ChatClient cclient;

    private playShareData shareDate;

	public float scrollBarTemp = 0.03f;

    private AsyncOperation mAsync;

    public UIAtlas selectGameAtlas = null;
    public Material selectGameMaterial = null;

    public UIScrollBar playScrollBar = null;

    private Vector3 m_screenpos;
    private bool m_bTouchMove = false;
    private float precent = 0f;

    //玩家信息
    public UILabel userID = null;
    public UILabel userScore = null;
    public UILabel userOnline = null;

    private bool getPressButton = false;

	//按钮音效设置
    public UIButton currentSoundBt = null;
	[HideInInspector]
    public string[] soundAtlasString = null;

    //公告
    public UILabel warnMessage = null;

    //网格对象
    public GameObject UIGrid = null;
    [HideInInspector]
    public GameObject[] ItemObject = null;
    [HideInInspector]
    public GameObject[] BeforeObject = null;
    [HideInInspector]
    public GameObject[] FrontObject = null;

    private int[] IndexObject = null;

    //初始化
    private bool updateVlaue = false;

    //警告公告
    public GameObject warningPublic = null;

    //充值界面
    public GameObject payScorePlane = null;
    public UILabel payScorePlaneMsg = null;

    private int currentButtonId = 0;

    private WWW wwwDown = null;
    private bool initAll = false;
    AssetBundle loadBundle = null;
    bool currentDownload = false;

    private string downloadUrl = string.Empty;

    //分享
    public GameObject shareObj = null;
    public UILabel labelText = null;

    private int tempId = -1;

    private string platForm = string.Empty;
    public string modleName = string.Empty;

    public void getAssetBundle()
    {
        #if UNITY_EDITOR
            platForm = "windows/";
        #elif UNITY_ANDROID
            platForm = "android/";
        #elif UNITY_STANDALONE_WIN
            platForm = "windows/";
        #elif UNITY_STANDALONE_OSX
            platForm = "os_x/";
        #elif UNITY_IPHONE
            platForm = "ios/";
        #endif

        StartCoroutine(getAndInitResource());
    }

    IEnumerator getAndInitResource()
    {
        string wwwPath = downloadUrl + "/" + platForm + modleName + "/{0}"+playShareData.bundleId;
        wwwPath = string.Format(wwwPath, modleName);
        Debug.Log("文件路径" + wwwPath);
        initAll = false;

        wwwDown = WWW.LoadFromCacheOrDownload(wwwPath, playShareData.GAME_LOAD_VERSION);
        yield return wwwDown;

        if (wwwDown.isDone && wwwDown.error == null)
        {
            //下载完成后，加载到内存
            loadBundle = wwwDown.assetBundle;
            
            //删除压缩包中的资源，保留下资源在内存中
            loadBundle.Unload(false);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        else
        {
            Debug.LogError("收到错误消息" + wwwDown.error);
            //下载失败，不标记为已下载，可再次点击下载
            BeforeObject[currentButtonId].transform.localScale = new Vector3(1, 1, 1);
            wwwDown = null;
            currentDownload = false;
            yield break;
        }
        wwwDown = null;
        initAll = true;

        yield return null;
    }

	void Awake()
	{
        if (!playShareData.DEBUG_GAME)
        {
            if (MusicMngr.GetSingleton() == null)
            {
                GameObject musicMngrObj = Resources.Load("MusicMngr") as GameObject;
                Instantiate(musicMngrObj, transform.position, transform.rotation);
            }
        }

        if (!playShareData.DEBUG_GAME)
        {
            //网络消息 
            GameObject netMessageObj = GameObject.FindGameObjectWithTag("NetMessage");
            if (netMessageObj == null)
            {
                Debug.LogError("获得网络消息对象错误");
            }

            cclient = netMessageObj.GetComponent<ChatClient>();

            //获得全局公告
            Messenger.AddListener<NetBitStream>("publicMessage", updatePublicMessage);
            Messenger.AddListener<NetBitStream>("getPlayCountMessage", getPlayCountMessage);
            Messenger.AddListener<NetBitStream>("playGetOneScoreMessage", playGetOneScoreMessage);
            Messenger.AddListener<NetBitStream>("playSystemWarningMessage", playSystemWarningMessage);
            Messenger.AddListener<NetBitStream>("gameListMessage", gameListMessage);

            shareDate = cclient._chatMgr.shareData;
        }
        else
        {
            shareDate = playShareData.getInstance();
        }

        
        StartCoroutine(GetGameList());

        //关闭分享
        shareObj.SetActive(false);

		//声音图片初始化
		soundAtlasString = new string[2];
		soundAtlasString[0] = "login_btn3_2_2";
		soundAtlasString[1] = "login_btn3_1_2";

		if (MusicMngr.GetSingleton().volumes > 0)
		{
			currentSoundBt.normalSprite = soundAtlasString[1];
		}
		else
		{
			currentSoundBt.normalSprite = soundAtlasString[0];
		}

        string itemName = string.Empty;
        if (UIGrid != null)
        {
            ItemObject = new GameObject[playShareData.GAME_MAX_GAME];
            BeforeObject = new GameObject[playShareData.GAME_MAX_GAME];
            FrontObject = new GameObject[playShareData.GAME_MAX_GAME];
            IndexObject = new int[playShareData.GAME_MAX_GAME];

            for (int i = 0; i < playShareData.GAME_MAX_GAME; i++)
            {
                itemName = "Item" + i;

                ItemObject[i] = UIGrid.transform.FindChild(itemName).gameObject;
                BeforeObject[i] = ItemObject[i].transform.FindChild("before").gameObject;
                FrontObject[i] = ItemObject[i].transform.FindChild("UISprite").gameObject;
            }
        }

        for (int i = 0; i < ItemObject.Length; i++)
        {
            shareDate.gameList[i] = -1;
            ItemObject[i].transform.localScale = new Vector3(0, 0, 0);
            ItemObject[i].transform.localPosition = new Vector3(0, 0, 0);
            ItemObject[i].SetActive(false);

            BeforeObject[i].transform.localPosition = new Vector3(-4, -28, 0);

            IndexObject[i] = PlayerPrefs.GetInt("SelectGameObject"+i);

            if (IndexObject[i] == 0)
            {
                BeforeObject[i].transform.localScale = new Vector3(1, 1, 1);
                FrontObject[i].transform.GetComponent<UISprite>().alpha = 0.5f;
            }
            else
            {
                FrontObject[i].transform.GetComponent<UISprite>().alpha = 1f;
                BeforeObject[i].transform.localScale = new Vector3(0, 0, 0);
            }
        }
	}

    void OnEnable()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        getPressButton = false;
        currentDownload = false;
        
        warnMessage.text = string.Empty;

        if (shareDate.showPublicWaring)
        {
            warningPublic.SetActive(true);
        }
        else
        {
            warningPublic.SetActive(false);
        }

        payScorePlane.SetActive(false);
    }

    void Start()
    {
        if (!playShareData.DEBUG_GAME)
        {
            userScore.text = shareDate.play_score.ToString();

            MusicMngr.GetSingleton().PlayGameBackMusic(MusicMngr.MUSIC_BG_MUSIC.GAME_BG_selectgame);

            if (shareDate.play_score < 0)
            {
                Debug.LogError("玩家分数错误");
            }

            updateValue();
        }

        playScrollBar.value = 0;
    }

    void OnDisable()
    {
        if (!playShareData.DEBUG_GAME)
        {
            //关闭背景游戏音乐
            MusicMngr.GetSingleton().StopGameBackMusic();
            //网络消息 
            if (cclient != null)
            {
                //删除网络消息检测
                Messenger.RemoveListener<NetBitStream>("publicMessage", updatePublicMessage);

                Messenger.RemoveListener<NetBitStream>("getPlayCountMessage", getPlayCountMessage);

                //更新玩家分数
                Messenger.RemoveListener<NetBitStream>("playGetOneScoreMessage", playGetOneScoreMessage);

                //公告板警告
                Messenger.RemoveListener<NetBitStream>("playSystemWarningMessage", playSystemWarningMessage);

                Messenger.RemoveListener<NetBitStream>("gameListMessage", gameListMessage);
            }
        }

        selectGameAtlas = null;
        selectGameMaterial = null;
        
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        if (loadBundle != null)
        {
            Resources.UnloadAsset(loadBundle);
            loadBundle.Unload(true);
        }
    }

    void LateUpdate()
    {
        if (!updateVlaue)
        {
            updateVlaue = true;
            playScrollBar.value = 0;
        }
    }

	// Update is called once per frame
	void Update () 
	{
        if (wwwDown != null && BeforeObject[currentButtonId] != null)
        {
            BeforeObject[currentButtonId].transform.localScale = new Vector3(1, 1-wwwDown.progress, 1);
        }
        
        if (initAll)
        {
            currentDownload = false;
            initAll = false;
            BeforeObject[currentButtonId].transform.localScale = new Vector3(0, 0, 0);
            IndexObject[currentButtonId] = 1;
            FrontObject[currentButtonId].transform.GetComponent<UISprite>().alpha = 1f;
            PlayerPrefs.SetInt("SelectGameObject" + currentButtonId, 1);
        }

		updateTouchMessage();

        if (mAsync != null && mAsync.progress >= 0.9f)
        {
            mAsync.allowSceneActivation = true;
        }
		//触屏处理
		if ( Input.touchCount == 1 )
		{  
			//开始接触
			if ( Input.touches[0].phase == TouchPhase.Began)
			{
				m_screenpos = Input.touches[0].position;//接触的位置
			}
			//移动和注视事件
			else if ( Input.touches[0].phase == TouchPhase.Moved )
			{

			}
			//结束触屏事件，或者中途放弃
			if ( Input.touches[0].phase == TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled )
			{
                m_bTouchMove = true;
                Vector2 position = Input.touches[0].position;

                if (Mathf.Abs(m_screenpos.x - position.x) > Mathf.Abs(m_screenpos.y - position.y))
                {
                    precent = Mathf.Abs(m_screenpos.x - position.x) / Screen.width;
                    
                    if (m_screenpos.x > position.x)
                    {
                        moveScrollBarRight();
                    }
                    else
                    {
                        moveScrollBarLeft();
                    }
                }
                else
                {
                    precent = Mathf.Abs(m_screenpos.y - position.y) / Screen.width;

                    if (m_screenpos.y > position.y)
                    {
                        moveScrollBarRight();
                    }
                    else
                    {
                        moveScrollBarLeft();
                    }
                }
			}
		}
	}
		
	//按钮按下
	public void onclck( int buttonId ) 
	{
        if (shareDate == null)
        {
            shareDate = playShareData.getInstance();
        }

        if (!playShareData.TEST_GAME)
        {
            if (getPressButton)
            {
                return;
            }

            shareDate.game_show_score = 0;
		    MusicMngr.GetSingleton().playButtonMusic( MusicMngr.BUTTON_MUSIC.clickButton );
        }

        if (currentDownload)
        {
            return;
        }

        currentButtonId = buttonId;

		switch ( buttonId )
		{
            //金蟾捕鱼
		    case 0 :

                if (playShareData.TOURIST_LOGIN)
                {
                    shareDate.play_currentGame = playShareData.GAME_FISH_JINCHAN + 100;
                }
                else
                {
                    shareDate.play_currentGame = playShareData.GAME_FISH_JINCHAN;
                }

                modleName = "game_fishfrog";

                shareDate.play_currentGames = "金蟾捕鱼";

                onClickGame(IndexObject[buttonId]);

			break;
            //娱乐圈
            case 1:

                if (playShareData.TOURIST_LOGIN)
                {
                    shareDate.play_currentGame = playShareData.GAME_FISH_YULEQUAN + 100;
                }
                else
                {
                    shareDate.play_currentGame = playShareData.GAME_FISH_YULEQUAN;
                }

                modleName = "game_fishHappy";

                shareDate.play_currentGames = "娱乐圈";

                onClickGame(IndexObject[buttonId]);

            break;
			//3D宝马
			case 2:

                if (playShareData.TOURIST_LOGIN)
                {
                    shareDate.play_currentGame = playShareData.GAME_FISH_3dHORSE + 100;
                }
                else
                {
                    shareDate.play_currentGame = playShareData.GAME_FISH_3dHORSE;
                }

                modleName = "game_horse";

                shareDate.play_currentGames = "3D宝马";

                onClickGame(IndexObject[buttonId]);

			break;
            //单挑
            case 3:

                if (playShareData.TOURIST_LOGIN)
                {
                    shareDate.play_currentGame = playShareData.GAME_FISH_PERSON + 100;
                }
                else
                {
                    shareDate.play_currentGame = playShareData.GAME_FISH_PERSON;
                }

             modleName = "game_onePerson";

             shareDate.play_currentGames = "单挑";

             onClickGame(IndexObject[buttonId]);

            break;

            //牛牛
            case 4:

                if (playShareData.TOURIST_LOGIN)
                {
                    shareDate.play_currentGame = playShareData.GAME_FISH_CATTLE + 100;
                }
                else
                {
                    shareDate.play_currentGame = playShareData.GAME_FISH_CATTLE;
                }

             modleName = "game_cattles";

             shareDate.play_currentGames = "牛牛";

             onClickGame(IndexObject[buttonId]);
            break;
            //摇钱树
            case 5:

            if (playShareData.TOURIST_LOGIN)
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_MONEY_TREE + 100;
            }
            else
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_MONEY_TREE;
            }

             modleName = "game_moneyTree";

             shareDate.play_currentGames = "摇钱树";

             onClickGame(IndexObject[buttonId]);
            break;
            //幸运六狮
            case 6:

            if (playShareData.TOURIST_LOGIN)
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_LUCK_LION + 100;
            }
            else
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_LUCK_LION;
            }

             modleName = "game_animal";

             shareDate.play_currentGames = "幸运六狮";

             onClickGame(IndexObject[buttonId]);
			
            break;
            //牛魔王
            case 7:

             if (playShareData.TOURIST_LOGIN)
             {
                 shareDate.play_currentGame = playShareData.GAME_FISH_NMW + 100;
             }
             else
             {
                 shareDate.play_currentGame = playShareData.GAME_FISH_NMW;
             }

             modleName = "game_nmw";

             shareDate.play_currentGames = "牛魔王";

             onClickGame(IndexObject[buttonId]);
            break;
            //一键十二鲨
            case 8:

            if (playShareData.TOURIST_LOGIN)
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_SHARK + 100;
            }
            else
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_SHARK;
            }

            modleName = "game_PRIRAVIO";

            shareDate.play_currentGames = "一键十二鲨";

            onClickGame(IndexObject[buttonId]);
            break;

            //水浒传
            case 9:

            if (playShareData.TOURIST_LOGIN)
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_MARGIN + 100;
            }
            else
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_MARGIN;
            }

             modleName = "game_shuiHu";

             shareDate.play_currentGames = "水浒传";

             onClickGame(IndexObject[buttonId]);
            break;
            //斗地主
            case 10:
            if (playShareData.TOURIST_LOGIN)
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_LANDLORDS + 100;
            }
            else
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_LANDLORDS;
            }

             modleName = "game_poker";

             shareDate.play_currentGames = "斗地主";

             onClickGame(IndexObject[buttonId]);
            break;
            //ATT牌机
            case 11:
            if (playShareData.TOURIST_LOGIN)
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_ATT + 100;
            }
            else
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_ATT;
            }

             modleName = "game_ATT";

            shareDate.play_currentGames = "ATT牌机";

            onClickGame(IndexObject[buttonId]);

            break;

            //百人牛牛
            case 12:

            if (playShareData.TOURIST_LOGIN)
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_HUNDRED + 100;
            }
            else
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_HUNDRED;
            }

             modleName = "game_cattles";

             shareDate.play_currentGames = "百人牛牛";

             onClickGame(IndexObject[buttonId]);
            break;
            //渔乐无穷
            case 13:

            if (playShareData.TOURIST_LOGIN)
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_YLWQ + 100;
            }
            else
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_YLWQ;
            }

             modleName = "game_ylwq";

             shareDate.play_currentGames = "渔乐无穷";

             onClickGame(IndexObject[buttonId]);
            break;
            //五子棋
            case 14:
            if (playShareData.TOURIST_LOGIN)
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_WZQ + 100;
            }
            else
            {
                shareDate.play_currentGame = playShareData.GAME_FISH_WZQ;
            }

             modleName = "game_WZQ";

             shareDate.play_currentGames = "五子棋";

             onClickGame(IndexObject[buttonId]);
            break;
		}
	} 

    private void onClickGame(int id)
    {
        if (id == 0)
        {
            currentDownload = true;
            getAssetBundle();
        }
        else
        {
            Application.LoadLevel(playShareData.FISH_HALL_FROG);
            getPressButton = true;
        }
    }

    //退出游戏
    public void onExit()
    {
        StartCoroutine(UserLogout());
    }

    //设置音乐
    public void onChangeSound()
    {
        if (MusicMngr.GetSingleton().volumes > 0)
        {
            MusicMngr.GetSingleton().SetGameMusicVolume(0f);
			currentSoundBt.normalSprite = soundAtlasString[0];
        }
        else
        {
            MusicMngr.GetSingleton().SetGameMusicVolume(1f);
			currentSoundBt.normalSprite = soundAtlasString[1];
        }
    }

    //更新ui数据
    void updateValue()
    {
        if (cclient != null)
        {
            if (!playShareData.DEBUG_GAME)
            {
                userID.text = shareDate.play_funs_name;
                userScore.text = shareDate.play_score.ToString();
                userOnline.text = shareDate.play_onLine_count.ToString();
                if (shareDate.play_score < 0)
                {
                    Debug.LogError("玩家分数错误");
                }
            }
            else
            {
                userID.text = "10000";
                userScore.text = "0";
                userOnline.text = "0";
            }
        }
    }

    //关闭游戏
    void updateTouchMessage()
    {
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            onExit();
        }
    }

    //全局公告
    public void updatePublicMessage(NetBitStream stream)
    {
        Debug.Log("----------------------updatePublicMessage-----------------------");
        
        if (!playShareData.DEBUG_GAME)
        {
            if (shareDate == null)
            {
                shareDate = playShareData.getInstance();
            }

            //类型
            stream.ReadInt(out shareDate.play_public_message_id);
            stream.ReadInt(out shareDate.play_public_message);

            //在线人数
            if (shareDate.play_public_message_id == 1)
            {
                shareDate.play_onLine_count = shareDate.play_public_message;
                userOnline.text = shareDate.play_onLine_count.ToString();
            }
        }
    }

    //异步加载
    IEnumerator LoadHorseGame(string scene)
    {
        mAsync = Application.LoadLevelAsync(scene);
        mAsync.allowSceneActivation = false;

        yield return mAsync;

        if( mAsync.isDone )
        {
            print("加载3D宝马界面完成") ;
        }
    }

    //发送获取play数量和分数消息
    public void sendGetPlayCountMessage()
    {
        if (shareDate == null)
        {
            shareDate = playShareData.getInstance();
        }

        if (!playShareData.DEBUG_GAME)
        {
            NetBitStream streamMessage = new NetBitStream();
            streamMessage.WriteInt((int)MessageIdentifiers.ID.ID_SEND_GET_ALL_PLAY_COUNT);
            //这一步必须调用
            streamMessage.EncodeHeader();
            cclient._chatMgr.Send(streamMessage);
        }
    }

    //获取在线人数，和玩家ID
    void getPlayCountMessage(NetBitStream stream)
    {
        //数量
        stream.ReadInt (out shareDate.play_onLine_count);
        stream.ReadInt (out shareDate.play_score);
        stream.ReadInt (out shareDate.game_show_score);

        userOnline.text = shareDate.play_onLine_count.ToString ();
        userScore.text = shareDate.play_score.ToString();

        if (shareDate.play_score < 0)
        {
            Debug.LogError("玩家分数错误");
        }
    }

    public void password()
    {
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            if (shareDate == null)
            {
                shareDate = playShareData.getInstance();
            }

            if (shareDate.play_ID.Length > 11)
            {
                return;
            }

            shareDate.play_currentGame = playShareData.GAME_FISH_password;
            Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
        }
    }

    public void giveScore()
    {
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            if (shareDate == null)
            {
                shareDate = playShareData.getInstance();
            }
            
            shareDate.play_currentGame = playShareData.GAME_FISH_giveScore;
            Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
        }
    }

    public void payScore()
    {
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            clickPayScore();
        }
    }

    public void playUpScore()
    {
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            if (shareDate == null)
            {
                shareDate = playShareData.getInstance();
            }
            shareDate.play_currentGame = playShareData.GAME_FISH_playUpScore;
            Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
        }
    }

    public void playDownScore()
    {
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            if (shareDate == null)
            {
                shareDate = playShareData.getInstance();
            }
            shareDate.play_currentGame = playShareData.GAME_FISH_PlayDownScore;
            Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
        }
    }

    public void recharge()
    {
        openRegister(playShareData.GAME_FISH_payScore);
    }

    public void pointScore()
    {
        openRegister(playShareData.GAME_FISH_pointScore);
    }

    void openRegister(int mode)
    {
        if (Application.loadedLevelName != playShareData.FISH_GAME_REGISTER)
        {
            shareDate.play_currentGame = mode;
            Application.LoadLevel(playShareData.FISH_GAME_REGISTER);
        }
    }

    private void sendMessageGetPlayScore()
    {
        if (!playShareData.DEBUG_GAME)
        {
            NetBitStream streamMessage = new NetBitStream();
            streamMessage.WriteInt((int)MessageIdentifiers.ID.ID_SEND_ONE_PLAY_SCORE);
            //这一步必须调用


            streamMessage.EncodeHeader();
            if (cclient != null)
            {
                cclient._chatMgr.Send(streamMessage);
            }
        }
    }

    private void playGetOneScoreMessage(NetBitStream stream)
    {
        int resultScore = 0;
        string jsonTxt = string.Empty;
        stream.ReadInt(out resultScore);
        stream.ReadString(out jsonTxt);

        shareDate.play_score = resultScore;
        userScore.text = shareDate.play_score.ToString();
    }
    //公告板警告
    private void playSystemWarningMessage(NetBitStream stream)
    {
        int type = 0;
        string jsonTxt = string.Empty;
        stream.ReadInt(out type);
        stream.ReadString(out jsonTxt);

        if (type == 1)
        {
            warnMessage.text = jsonTxt;
        }
        else
        {
            warnMessage.text = string.Empty;
        }
    }
    
    //获取游戏列表
    private void gameListMessage(NetBitStream stream)
    {
        for (int i = 0; i < ItemObject.Length; i++)
        {
            shareDate.gameList[i] = -1;
            ItemObject[i].transform.localScale = new Vector3(0, 0, 0);
            ItemObject[i].transform.localPosition = new Vector3(0, 0, 0);
            ItemObject[i].SetActive(false);
        }

        int count = 0;
        //数量
        stream.ReadInt(out count);

        for (int i = 0; i < count && i < shareDate.gameList.Length; i++)
        {
            stream.ReadInt(out shareDate.gameList[i]);
            Debug.Log("游戏列表" + shareDate.gameList[i]);
        }

        int id = 0;
        for (int i = 0; i < ItemObject.Length; i++)
        {
            if (shareDate.gameList[i] >= 0)
            {
                id = shareDate.gameList[i];
                if (id < ItemObject.Length && ItemObject[id] != null)
                {
                    ItemObject[id].SetActive(true);

                    if (i % 2 == 0)
                    {
                        ItemObject[id].transform.localPosition = new Vector3(300 + i / 2 * 170, 0, 0);
                    }
                    else
                    {
                        ItemObject[id].transform.localPosition = new Vector3(300 + i / 2 * 170, -130, 0);
                    }

                    ItemObject[id].transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }

        playScrollBar.value = 0;
    }

    public void moveScrollBarLeft()
    {
        if (playScrollBar == null)
        {
            return;
        }

        if (playScrollBar.value > 0)
        {
            if (m_bTouchMove)
            {
                m_bTouchMove = false;
                playScrollBar.value -= scrollBarTemp * precent;
            }
            else
            {
                playScrollBar.value -= scrollBarTemp;
            }
        }
        else
        {
            playScrollBar.value = 0;
        }

        MusicMngr.GetSingleton().playButtonMusic( MusicMngr.BUTTON_MUSIC.selectGame );
    }

    public void moveScrollBarRight()
    {
        if (playScrollBar == null)
        {
            return;
        }

        if (playScrollBar.value < 1)
        {
            if (m_bTouchMove)
            {
                m_bTouchMove = false;
                playScrollBar.value += scrollBarTemp * precent;
            }
            else
            {
                playScrollBar.value += scrollBarTemp;
            }
        }
        else
        {
            playScrollBar.value = 1;
        }

        MusicMngr.GetSingleton().playButtonMusic( MusicMngr.BUTTON_MUSIC.selectGame );
    }

    public void shareGame()
    {
        if (shareObj.activeSelf)
        {
            shareObj.SetActive(false);
        }
        else
        {
            shareObj.SetActive(true);
        }
    }

    public void copyUrl()
    {
        TextEditor editor = new TextEditor();
        editor.content = new GUIContent(labelText.text);
        editor.OnFocus();
        editor.Copy();
    }

    public void closeWarning()
    {
        shareDate.showPublicWaring = false;
        warningPublic.SetActive(false);
    }

    public void clickPayScore()
    {
        if (payScorePlane.activeSelf)
        {
            payScorePlane.SetActive(false);
        }
        else
        {
            form = new WWWForm();
            form.AddField("acc", shareDate.play_ID);
            StartCoroutine(Recharge());
            payScorePlane.SetActive(true);
        }
    }

    public void rankingList()
    {
        Application.LoadLevel("rankingList");
    }
    IEnumerator GetGameList()
    {
        string urlLogin = "http://" + shareDate.IP + ":" + shareDate.port + "/GetGameList";
        form = new WWWForm();
        form.AddField("acc", shareDate.play_ID);
        WWW getData = new WWW(urlLogin, form);
        yield return getData;

        if (getData.error != null)
        {
            Debug.Log (getData.error);
        }
        else
        {
            string res = getData.text;
            JsonData jd = JsonMapper.ToObject(res);

            Debug.Log(jd["result"]);

            if ((string)jd["result"] == "Success")
            {
                int players = int.Parse(jd["players"].ToString());
                downloadUrl = jd["downloadUrl"].ToString();
                string shareUrl = jd["shareUrl"].ToString();
                JsonData GameList = jd["GameList"];
                int count = GameList.Count;
                for (int i=0; i < count && i < ItemObject.Length && i < shareDate.gameList.Length; i++)
                {
                    int result = int.Parse(GameList[i]["id"].ToString());
                    ItemObject[i].transform.localScale = new Vector3(0, 0, 0);
                    ItemObject[i].transform.localPosition = new Vector3(0, 0, 0);
                    ItemObject[i].SetActive(false);

                    shareDate.gameList[i] = result;
                    Debug.Log("游戏列表" + result);
                }

                int id = 0;
                for (int i = 0; i < ItemObject.Length; i++)
                {
                    if (shareDate.gameList[i] >= 0)
                    {
                        id = shareDate.gameList[i];
                        if (id < ItemObject.Length && ItemObject[id] != null)
                        {
                            ItemObject[id].SetActive(true);

                            if (i % 2 == 0)
                            {
                                ItemObject[id].transform.localPosition = new Vector3(300 + i / 2 * 170, 0, 0);
                            }
                            else
                            {
                                ItemObject[id].transform.localPosition = new Vector3(300 + i / 2 * 170, -130, 0);
                            }

                            ItemObject[id].transform.localScale = new Vector3(1, 1, 1);
                        }
                    }
                }
                playScrollBar.value = 0;
                userID.text = shareDate.play_funs_name;
                labelText.text = shareUrl;
                userOnline.text = players.ToString();

            }
            else
            {
                string failMsg = (string)jd["reason"];
                Debug.Log("退出失败" + failMsg);
                if (int.Parse(failMsg) == 5 && Application.loadedLevelName != playShareData.FISH_LOGIN)
                {
                    Application.LoadLevel(playShareData.FISH_LOGIN);
                    shareDate.play_currentGame = 0;
                    shareDate.play_has_login_error = 1;
                }
            }
        }
    }

    IEnumerator UserLogout()
    {
        string urlLogin = "http://" + shareDate.IP + ":" + shareDate.port + "/UserLogout";
        form = new WWWForm();
        form.AddField("acc", shareDate.play_ID);
        form.AddField("token", shareDate.token);
        WWW getData = new WWW(urlLogin, form);

        yield return getData;

        if (getData.error != null)
        {
            Debug.Log (getData.error);
        }
        else
        {
            Debug.Log (getData.text);
            string res = getData.text;
            JsonData jd = JsonMapper.ToObject(res);
            Debug.Log(jd["result"]);

            if ((string)jd["result"] == "Success")
            {
                Debug.Log("退出登录成功");
                Application.LoadLevel(playShareData.FISH_LOGIN);
            }
            else
            {
                string failMsg = (string)jd["reason"];
                Debug.Log("退出失败" + failMsg);
            }

        }
    }
    public void DisConnectServer()
    {
        if (ChatClient.GetSingleton() != null)
        {
            if (ChatClient.GetSingleton()._chatMgr != null)
            {
                ChatClient.GetSingleton()._chatMgr.client.Disconnect(0);

                ChatClient.GetSingleton()._chatMgr.connectToServer = false;
            }
        }
    }

    IEnumerator Recharge()
    {
        string urlLogin = "http://" + shareDate.IP + ":" + shareDate.port + "/Recharge";
        WWW getData = new WWW(urlLogin, form);

        yield return getData;

        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            string res = getData.text;
            JsonData jd = JsonMapper.ToObject(res);
            Debug.Log(jd["result"]);

            if ((string)jd["result"] == "Success")
            {
                string msg = jd["msg"].ToString();
                payScorePlaneMsg.text = "请添加[ff0000]" + msg + "[-]进行充值！谢谢！！！";
                Debug.Log("充值消息" + msg);
            }
            else
            {
                string failMsg = (string)jd["reason"];
                payScorePlaneMsg.text = "充值失败" + failMsg;
                Debug.Log("充值失败" + failMsg);
            }

        }
    }
}
