/*
 * Groups a load's path, its loader type and its WWW request in one record.
 */
using UnityEngine;

public class WwwData
{
    public string path;
    public WwwLoaderTypeEnum loaderTypeEnum;
    public WWW www;

    public WwwData(string path, WwwLoaderTypeEnum loaderTypeEnum, WWW www) 
    {
        this.path = path;
        this.loaderTypeEnum = loaderTypeEnum;
        this.www = www;
    }
}
