/*
 * Loading-screen behaviour. On Awake it makes itself persistent the first time, drops its
 * references from lists of all materials and textures, unloads unused assets, forces garbage
 * collection and picks a logo sprite from the current game in the shared playShareData singleton.
 * Start then runs AsyncLoadScene, which turns playShareData.GAME_LOAD_GAME into a scene name,
 * waits for that scene to load and destroys the loader. OnDestroy also removes every object tagged
 * loadProgress, so the whole loading screen goes with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityNetwork;
using DG.Tweening;
using LitJson;

/// <summary>
/// 加载进度条背景
/// </summary>
public class setProgressBack : MonoBehaviour {

    /// <summary>
    /// Sprites are indexed by updateLogo; which slot a game uses depends only on the branch order
    /// there.
    /// </summary>
    public Sprite[] backLogo = new Sprite[5];//加载界面logo的改变----------

    private playShareData shareDate;
    public SpriteRenderer loadBack;
    public SpriteRenderer loadLogo;

    /// <summary>
    /// Holds the pending scene load started in AsyncLoadScene and is cleared in OnDestroy.
    /// </summary>
    private AsyncOperation async = null; // 异步对象  

    /// <summary>
    /// 入口方法
    /// </summary>
    void Awake()
    {
        // initLoad starts true, so the first Awake marks this object persistent; DontDestroyOnLoad
        // keeps it alive while the scene it loads replaces the current one.
        if (initLoad)
        {
            initLoad = false;
            DontDestroyOnLoad(this.gameObject);
        }

        // Only the slots of the returned arrays are cleared; the assets themselves are freed, if
        // nothing else references them, by UnloadUnusedAssets below.
        Object[] objects_mat = Resources.FindObjectsOfTypeAll(typeof(Material));
        for (int i = 0; i < objects_mat.Length; ++i)
        {
            objects_mat[i] = null;
        }

        Object[] objects_tex = Resources.FindObjectsOfTypeAll(typeof(Texture));
        for (int i = 0; i < objects_tex.Length; ++i)
        {
            objects_tex[i] = null;
        }
        Resources.UnloadUnusedAssets();

        //强制垃圾回收
        System.GC.Collect();
        // Waiting for finalizers and collecting a second time also reclaims objects that stayed
        // alive only until their finalizers ran.
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        // The logo is chosen in Awake, before the first frame is drawn.
        updateValue();
       
    }
    IEnumerator NcDelayActive(float times)
    {
        yield return new WaitForSeconds(times);
        Application.LoadLevel(playShareData.FISH_HALL_FROG);
    }
    /// <summary>
    /// 启动
    /// </summary>
    void Start()
    {
        // shareDate may already have been set by updateLogo during Awake.
        if (shareDate == null)
        {
            shareDate = playShareData.getInstance();
        }

        StartCoroutine("AsyncLoadScene", 2f);
    }
    
    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <param name="times"></param>
    /// <returns></returns>
    IEnumerator AsyncLoadScene(float times)
    {
        // Maps GAME_LOAD_GAME to a scene: 0 loads login and 1 to 15 load game scenes, e.g. 5 loads
        // game_cattles. For any other value async stays null, so the yield below only waits one
        // frame before this object is destroyed.
        if (playShareData.GAME_LOAD_GAME  == 0)
        {
            async = Application.LoadLevelAsync("login");
           
        }
        else if (playShareData.GAME_LOAD_GAME == 1)
        {
            async = Application.LoadLevelAsync("game_fishfrog");
           
        }
        else if (playShareData.GAME_LOAD_GAME == 2)
        {
            async = Application.LoadLevelAsync("game_fishHappy");
            
        }
        else if (playShareData.GAME_LOAD_GAME == 3)
        {
            async = Application.LoadLevelAsync("game_horse");
           
        }
        else if (playShareData.GAME_LOAD_GAME == 4)
        {
            async = Application.LoadLevelAsync("game_onePerson");
            
        }
        else if (playShareData.GAME_LOAD_GAME == 5)
        {
            async = Application.LoadLevelAsync("game_cattles");
           
        }
        else if (playShareData.GAME_LOAD_GAME == 6)
        {
            async = Application.LoadLevelAsync("game_moneyTree");
           
        }
        else if (playShareData.GAME_LOAD_GAME == 7)
        {
            async = Application.LoadLevelAsync("game_animal");
            
        }
        else if (playShareData.GAME_LOAD_GAME == 8)
        {
            async = Application.LoadLevelAsync("game_nmw");
           
        }
        else if (playShareData.GAME_LOAD_GAME == 9)
        {
            async = Application.LoadLevelAsync("game_PRIRAVIO");
            
        }

        else if (playShareData.GAME_LOAD_GAME == 10)
        {
            async = Application.LoadLevelAsync("game_shuiHu");
           
        }

        else if (playShareData.GAME_LOAD_GAME == 11)
        {
            async = Application.LoadLevelAsync("game_poker");
          
        }

        else if (playShareData.GAME_LOAD_GAME == 12)
        {
            async = Application.LoadLevelAsync("game_ATT");
           
        }

        else if (playShareData.GAME_LOAD_GAME == 13)
        {
            async = Application.LoadLevelAsync("game_hundred");
            
        }

        else if (playShareData.GAME_LOAD_GAME == 14)
        {
            async = Application.LoadLevelAsync("game_ylwq");
        }
        else if (playShareData.GAME_LOAD_GAME == 15)
        {
            async = Application.LoadLevelAsync("game_WZQ");
        }
        // Yielding the AsyncOperation resumes this coroutine once the scene has finished loading;
        // then the loading screen, kept across the switch, goes.
        yield return async;
        Destroy(gameObject);

    }

    /// <summary>
    /// Starts true and is cleared by the first Awake; HideInInspector keeps this public field out
    /// of the Inspector.
    /// </summary>
    [HideInInspector]
    public bool initLoad = true;
    void OnDestroy()
    {
        // Destroys every active object tagged loadProgress, so tagged loading-screen objects do
        // not outlive the loader.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("loadProgress");
        for (int i = 0; i < objs.Length; i++)
        {
            Destroy( objs[i]);
        }

        async = null;
    }
    /// <summary>
    /// 更新logo
    /// </summary>
    public void updateValue()
    {
        updateLogo();
       

    }
    /// <summary>
    /// 更新logo
    /// </summary>
    private void updateLogo()
    {
        // Fetches the singleton itself because Awake calls this before Start has set shareDate.
        if (shareDate == null)
        {
            shareDate = playShareData.getInstance();
        }

        // Each game matches either its constant or that constant plus 100, e.g. GAME_FISH_ATT and
        // GAME_FISH_ATT + 100 both pick backLogo[11]; branches are tried in order and the first
        // match wins.
        if (shareDate.play_currentGame == playShareData.GAME_FISH_JINCHAN || shareDate.play_currentGame == playShareData.GAME_FISH_JINCHAN + 100)
        {
            loadLogo.sprite = backLogo[0];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_YULEQUAN || shareDate.play_currentGame == playShareData.GAME_FISH_YULEQUAN + 100)
        {
            loadLogo.sprite = backLogo[1];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_3dHORSE || shareDate.play_currentGame == playShareData.GAME_FISH_3dHORSE + 100)
        {
            loadLogo.sprite = backLogo[2];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_PERSON || shareDate.play_currentGame == playShareData.GAME_FISH_PERSON + 100)
        {
            loadLogo.sprite = backLogo[3];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_CATTLE || shareDate.play_currentGame ==playShareData.GAME_FISH_CATTLE + 100)
        {
            loadLogo.sprite = backLogo[4];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_MONEY_TREE || shareDate.play_currentGame ==playShareData.GAME_FISH_MONEY_TREE + 100)
        {
            loadLogo.sprite = backLogo[5];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION || shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION + 100)
        {
            loadLogo.sprite = backLogo[6];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_NMW || shareDate.play_currentGame ==playShareData.GAME_FISH_NMW + 100)
        {
            loadLogo.sprite = backLogo[7];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_SHARK || shareDate.play_currentGame ==playShareData.GAME_FISH_SHARK + 100)
        {
            loadLogo.sprite = backLogo[8];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN || shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN + 100)
        {//保证金场
            loadLogo.sprite = backLogo[9];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_LANDLORDS || shareDate.play_currentGame == playShareData.GAME_FISH_LANDLORDS + 100)//斗地主
        {
            loadLogo.sprite = backLogo[10];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_ATT || shareDate.play_currentGame ==playShareData.GAME_FISH_ATT + 100)//安挑头
        {
            loadLogo.sprite = backLogo[11];
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_HUNDRED || shareDate.play_currentGame ==playShareData.GAME_FISH_HUNDRED + 100)//百人牛牛
        {
            // The hundred, YLWQ and WZQ games log their entry and, like any unmatched id, show no
            // logo.
            Debug.Log("进入百人牛牛。。。。。");
            loadLogo.sprite = null;
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_YLWQ || shareDate.play_currentGame ==playShareData.GAME_FISH_YLWQ + 100)//渔乐无穷
        {
            Debug.Log("进入渔乐无穷。。。。。");
            loadLogo.sprite = null;
        }
        else if (shareDate.play_currentGame == playShareData.GAME_FISH_WZQ || shareDate.play_currentGame == playShareData.GAME_FISH_WZQ + 100)//五子棋
        {
            Debug.Log("进入五子棋。。。。。");
            loadLogo.sprite = null;
        }
        
        else
        {
            // Unlisted games clear the sprite, so no logo from an earlier assignment stays
            // visible.
            loadLogo.sprite = null;
        }
    
    }

}
