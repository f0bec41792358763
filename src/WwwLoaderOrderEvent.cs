/// <summary>
/// Holds a progress and a completion callback for a loader and invokes each only when one is
/// assigned; progress receives the path, the current value and the total value.
/// </summary>
public class WwwLoaderOrderEvent  {


    /// <summary>
    /// 下载进度回调，1.路径  2.当前下载值  3.总下载值
    /// </summary>
    public WwwLoaderManager.DelegateLoaderProgress OnLoaderProgress;

    /// <summary>
    /// 下载完成回调
    /// </summary>
    public WwwLoaderManager.DelegateLoaderComplete OnLoaderComplete;


    public void InvokeLoaderProgress(string path, float currentValue, float totalValue)
    {
            if (OnLoaderProgress != null) OnLoaderProgress(path, currentValue, totalValue);
    
    }


    public void InvokeLoaderComplete()
    {
            if (OnLoaderComplete != null) OnLoaderComplete();

    }

}
