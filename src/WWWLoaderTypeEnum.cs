/// <summary>
/// Loader content kinds numbered 1 to 6 from TEXT; none is zero.
/// </summary>
public enum WwwLoaderTypeEnum
{
    TEXT = 1,
    TEXTURE,
    AUDIO,
    MOVIE,
	ASSET_BUNDLE,
	UNITY_3D,
};
