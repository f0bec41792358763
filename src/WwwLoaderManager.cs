/*
 * Runs a list of downloads one after another on a coroutine of a single GameObject that survives
 * scene loads. Each item that loads without error is stored in WwwDataManager.instance under its
 * path. Whether it failed or not, the progress callback then gets the share of the list done, and
 * after the last item the complete callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads a list of files one after another, reports the progress and the end, and keeps what
/// it loaded in WwwDataManager.
/// </summary>
public class WwwLoaderManager : MonoBehaviour
{
    /// <summary>
    /// 下载进度回调，1.路径  2.已完成的比例  3.文件总数
    /// </summary>
    public delegate void DelegateLoaderProgress(string path, float currentValue, float totalValue);

    public delegate void DelegateLoaderComplete();

    private static WwwLoaderManager mInstance;

    /// <summary>
    /// Made on first use and kept across scene loads.
    /// </summary>
    public static WwwLoaderManager instance
    {
        get
        {
            // Unity's == also counts a destroyed component as null, so a manager destroyed with
            // its object is made again here on the next call.
            if (mInstance == null)
            {
                GameObject go = new GameObject("WwwLoaderManager");
                DontDestroyOnLoad(go);
                mInstance = go.AddComponent<WwwLoaderManager>();
            }
            return mInstance;
        }
    }

    public void Loader(List<WwwLoaderPath> list, DelegateLoaderProgress progress, DelegateLoaderComplete complete, string tag)
    {
        WwwLoaderOrderEvent orderEvent = new WwwLoaderOrderEvent();
        orderEvent.OnLoaderProgress = progress;
        orderEvent.OnLoaderComplete = complete;
        StartCoroutine(Load(list, orderEvent));
    }

    private IEnumerator Load(List<WwwLoaderPath> list, WwwLoaderOrderEvent orderEvent)
    {
        for (int i = 0; i < list.Count; i++)
        {
            WwwLoaderPath item = list[i];
            WWW www;
            if (item.loaderTypeEnum == WwwLoaderTypeEnum.ASSET_BUNDLE)
            {
                // Asset bundles come from Unity's cache when that path and version are already
                // stored there; every other type is downloaded plainly.
                www = WWW.LoadFromCacheOrDownload(item.path, item.version);
            }
            else
            {
                www = new WWW(item.path);
            }
            yield return www;

            if (www.error != null)
            {
                Debug.LogError("下载失败" + item.path + " " + www.error);
            }
            else
            {
                WwwDataManager.instance.Add(new WwwData(item.path, item.loaderTypeEnum, www));
            }
            // The share counts finished items, failed ones included: the 2nd of 4 gives 0.5, so
            // progress still reaches 1 when some downloads failed.
            orderEvent.InvokeLoaderProgress(item.path, (float)(i + 1) / list.Count, list.Count);
        }
        // With an empty list the loop is skipped, and complete runs at once inside Loader's
        // StartCoroutine call.
        orderEvent.InvokeLoaderComplete();
    }
}
