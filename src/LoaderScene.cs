/*
 * Loads the asset bundles for the next scene, then switches to it. GAME_LOAD_GAME 0 queues four
 * fixed login bundles; values 1 to 5 read a per-game XML list and queue one bundle per gameObject
 * node. The list goes to WwwLoaderManager, whose progress callback drives the slider and whose
 * completion callback loads the scene picked by the same GAME_LOAD_GAME value. A region of
 * coroutine helpers downloads single bundles with WWW and keeps versioned copies on disk.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using System.Xml;

public class LoaderScene : MonoBehaviour {

	public static string suffix=".assetbundle";

	public UISlider progressBar;
	public UILabel lblStatus;

	private string scenePath;//场景路径
	private string prefabPath;//预设路径

	private string xmlPath=string.Empty;
	private string str=string.Empty;

	private string gamePath=string.Empty;

	private string platForm=string.Empty;

	void Awake()
	{
		// 200 * 1024 * 1024 = 209,715,200 bytes of bundle cache.
		Caching.maximumAvailableDiskSpace=200*1024*1024;
        loadGame();
	}
    
    private void loadGame()
    {
        XmlDocument xmlDoc=new XmlDocument();
        xmlDoc.XmlResolver = null;
        platForm = "windows/";
        if (UnityNetwork.playShareData.GAME_LOAD_GAME == 0)//登录游戏
        {
            if (UnityNetwork.playShareData.GAME_LOAD_TYPE == 0)//测试加载
            {
                // For example, IP_local + "windows/{0}.assetbundle" formatted with "login/login"
                // gives IP_local + "windows/login/login.assetbundle".
                prefabPath = UnityNetwork.playShareData.IP_local + platForm + "{0}.assetbundle";
            }
            else 
            {
                prefabPath = UnityNetwork.playShareData.IP_web + platForm + "{0}.assetbundle";
            }
            
            List<WwwLoaderPath> wwwLoadList = new List<WwwLoaderPath>();
            //添加列表到加载中
            str = string.Format(prefabPath, "login/login");
            wwwLoadList.Add(new WwwLoaderPath(str, UnityEngine.Random.Range(0, 100), WwwLoaderTypeEnum.ASSET_BUNDLE));

            str = string.Format(prefabPath, "register/register");
            wwwLoadList.Add(new WwwLoaderPath(str, UnityEngine.Random.Range(0, 100), WwwLoaderTypeEnum.ASSET_BUNDLE));

            str = string.Format(prefabPath, "selectGame/selectGame");
            wwwLoadList.Add(new WwwLoaderPath(str, UnityEngine.Random.Range(0, 100), WwwLoaderTypeEnum.ASSET_BUNDLE));

            str = string.Format(prefabPath, "hall/hall");
            wwwLoadList.Add(new WwwLoaderPath(str, UnityEngine.Random.Range(0, 100), WwwLoaderTypeEnum.ASSET_BUNDLE));

            lblStatus.text = "场景加载中，请稍候。。。";
            
            // The scene switch happens only when onLoaderComplete is called; onLoaderProgress only
            // moves the slider.
            WwwLoaderManager.instance.Loader(wwwLoadList, onLoaderProgress, onLoaderComplete, "login");
        }
        else
        {
            
            // Values 1 to 5 each map to one game folder. Any other value logs an error and returns
            // before anything is queued, so onLoaderComplete never runs and no scene is loaded.
            if (UnityNetwork.playShareData.GAME_LOAD_GAME == 1)
            {
                gamePath = "game_fishfrog";
            }
            else if (UnityNetwork.playShareData.GAME_LOAD_GAME == 2)
            {
                gamePath = "game_fishHappy";
            }
            else if (UnityNetwork.playShareData.GAME_LOAD_GAME == 3)
            {
                gamePath = "game_horse";
            }
            else if (UnityNetwork.playShareData.GAME_LOAD_GAME == 4)
            {
                gamePath = "game_onePerson";
            }
            else if (UnityNetwork.playShareData.GAME_LOAD_GAME == 5)
            {
                gamePath = "game_cattles";
            }
            else 
            {
                Debug.LogError("加载的游戏不存在！");
                return;
            }
            
            if (UnityNetwork.playShareData.GAME_LOAD_TYPE == 0)//测试加载
            {
                prefabPath = UnityNetwork.playShareData.IP_local + platForm + gamePath + "/{0}.assetbundle";
            }
            else
            {
                prefabPath = UnityNetwork.playShareData.IP_web + platForm + gamePath + "/{0}.assetbundle";
            }

            List<WwwLoaderPath> wwwLoadList = new List<WwwLoaderPath>();
            
            xmlPath = "file://" + Application.streamingAssetsPath + "/AllXml/" + gamePath + ".xml";
            xmlDoc.Load(xmlPath);
            XmlNodeList nodeList = xmlDoc.SelectNodes("//gameObject");
            foreach (XmlNode node in nodeList)
            {
                string objectName = node.Attributes["objectName"].Value;
                string assetPath = node.Attributes["objectAsset"].Value;

                str = string.Format(prefabPath, objectName);
                wwwLoadList.Add(new WwwLoaderPath(str, UnityEngine.Random.Range(0, 100), WwwLoaderTypeEnum.ASSET_BUNDLE));
            }
            lblStatus.text = "场景加载中，请稍候。。。";

            WwwLoaderManager.instance.Loader(wwwLoadList, onLoaderProgress, onLoaderComplete, gamePath);
        }
        
	}

    private void onLoaderProgress(string path, float currentValue, float totalValue)
	{
        progressBar.value = currentValue;
	}
    private void onLoaderComplete()
    {
        lblStatus.text = "场景正在初始化，请等待。。。";

        // The scene names here repeat the gamePath strings chosen in loadGame, so adding a game
        // means changing both chains in step.
        if (UnityNetwork.playShareData.GAME_LOAD_GAME == 0)
        {
            Application.LoadLevel("login");
        }
        else if (UnityNetwork.playShareData.GAME_LOAD_GAME == 1)
        {
            Application.LoadLevel("game_fishfrog");
        }
        else if (UnityNetwork.playShareData.GAME_LOAD_GAME == 2)
        {
            Application.LoadLevel("game_fishHappy");
        }
        else if (UnityNetwork.playShareData.GAME_LOAD_GAME == 3)
        {
            Application.LoadLevel("game_horse");
        }
        else if (UnityNetwork.playShareData.GAME_LOAD_GAME == 4)
        {
            Application.LoadLevel("game_onePerson");
        }
        else if (UnityNetwork.playShareData.GAME_LOAD_GAME == 5)
        {
            Application.LoadLevel("game_cattles");
        }
    }

	/// <summary>
	/// Debug overlay, redrawn on every GUI event in red. It shows the data path, the XML path and a
	/// Raw/AllXml path built from gamePath, which stays empty in the login flow.
	/// </summary>
	void OnGUI()
	{
		GUI.skin.label.normal.textColor=new Color(1f,0f,0f,1f);
		GUI.Label(new Rect(30,30,350,50),Application.dataPath);
		GUI.Label(new Rect(30,80,350,50),xmlPath);
		
		string rawXmlPath="";
		rawXmlPath=Application.dataPath+"/Raw/AllXml/"+gamePath+".xml";
		GUI.Label(new Rect(30,180,350,50),rawXmlPath);
	}

    #region local load
    /// <summary>
    /// Starts loadBundle as a coroutine on this behaviour.
    /// </summary>
    public void load(string path,string name, int version)
    {
        StartCoroutine(loadBundle(path,name,version));
    }

    private IEnumerator<WWW> loadBundleFromLocal(string path,string name, int version)
    {
        using (WWW www = new WWW("file:///E:/webWork/ylb/login.assetbundle"))
        {
            yield return www;
            if (www.error == null)
            {
                AssetBundle ab = www.assetBundle;
                ab.LoadAll();
                GameObject go = ab.mainAsset as GameObject;
                Instantiate(go);
                Debug.Log("load data frome local succeed...");
            }
        }
    }

    /// <summary>
    /// Downloads a bundle and keeps a versioned copy. For name "login" and version 3, it deletes
    /// persistentDataPath/login.assetbundle2 if present and writes login.assetbundle3 unless that
    /// file already exists. It then instantiates the main asset and logs each asset's name. On a
    /// download error, nothing is written or loaded.
    /// </summary>
    private IEnumerator<WWW> loadBundle(string path,string name,int version)
    {
        print("fuck you");
        int oldVersion = version - 1;
        string pathName = Application.persistentDataPath + "/" + name + suffix;
        string url = "http://127.0.0.1:63309/login.assetbundle";
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.error == null)
            {
                if (File.Exists(pathName + oldVersion))
                {
                    File.Delete(pathName + oldVersion);
                    Debug.Log("delete old version data succeed...");
                }

                if (!File.Exists(pathName +version))
                {
                    File.WriteAllBytes(pathName +version, www.bytes);
                    Debug.Log("load bundle succeed,write file path:"+pathName+version);
                }else
                {
                    Debug.Log("write file error...");
                }

                AssetBundle ab = www.assetBundle;
                Instantiate(ab.mainAsset);
                UnityEngine.Object[] data = ab.LoadAll();
                for (int i = 0; i < data.Length; i++)
                {
                    Debug.Log("加载的资源-------->" + data[i].name);
                }
            }
        }
        yield return null;
    }
    #endregion
}
