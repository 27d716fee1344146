using System;

/// <summary>
/// Keeps the game's assets by name (downloaded bundles and Resources objects) and tells which can
/// be loaded.
/// </summary>
public class AssetManager : SingletonDontDestoryUnity<AssetManager>
{
    /// <summary>
    /// The top folder of the assets, on the server and on the device.
    /// </summary>
    public static string string_3;

    /// <summary>
    /// The server folder between string_3 and an asset's relative path.
    /// </summary>
    public static string string_2;

    /// <summary>
    /// Set to read bundles from under Application.dataPath instead of the downloaded copies.
    /// </summary>
    public static bool bool_0;

    public AssetBase GetAsset(string assetName)
    {
        throw new NotImplementedException();
    }

    public bool IsCanLoadAsset(string assetName)
    {
        throw new NotImplementedException();
    }
}
