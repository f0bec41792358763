/// <summary>
/// url结点类
/// </summary>
public class WwwLoaderPath {

    /// <summary>
    /// 原始路径
    /// </summary>
   public  string path;

    /// <summary>
    /// 版本标记
    /// </summary>
   public  int version;

   public WwwLoaderTypeEnum loaderTypeEnum;

   /// <summary>
   /// Stores the values as given, without checking them.
   /// </summary>
   public WwwLoaderPath( string path, int version, WwwLoaderTypeEnum  loaderTypeEnum)
    {
       this.path = path;
       this.version = version;
       this.loaderTypeEnum = loaderTypeEnum;

   }
}
