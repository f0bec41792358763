using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What WwwLoaderManager loaded, by its address.
/// </summary>
public class WwwDataManager
{
    public static readonly WwwDataManager instance = new WwwDataManager();

    private Dictionary<string, WwwData> datas = new Dictionary<string, WwwData>();

    public void Add(WwwData data)
    {
        datas[data.path] = data;
    }

    /// <summary>
    /// The bundle loaded from url, or null when none was.
    /// </summary>
    public AssetBundle GetDataAssetBundle(string url)
    {
        WwwData data;
        if (datas.TryGetValue(url, out data))
        {
            return data.www.assetBundle;
        }
        return null;
    }
}
