using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the game's assets by name (downloaded bundles and Resources objects) and tells which can
/// be loaded.
/// </summary>
public class AssetManager : SingletonDontDestoryUnity<AssetManager>
{
    /// <summary>
    /// The top folder of the assets, on the server and on the device.
    /// </summary>
    public static string AssetFolder = "AssetBundles";

    /// <summary>
    /// The server folder between AssetFolder and an asset's relative path.
    /// </summary>
    public static string PlatformFolder = "Android";

    /// <summary>
    /// Set to read bundles from under Application.dataPath instead of the downloaded copies.
    /// </summary>
    public static bool UseDataPath;

    /// <summary>
    /// The name prefix of packed files on the server.
    /// </summary>
    private const string ZipPrefix = "zip_";

    private Dictionary<string, AssetBase> assets = new Dictionary<string, AssetBase>();

    /// <summary>
    /// The server's assets are listed in Resources/AssetList (relative path, version); every
    /// other asset is in Resources.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        foreach (BundleAsset asset in DataReader.LoadImportData<BundleAsset>("AssetList"))
        {
            asset.ZipPrefix = ZipPrefix;
            asset.Init();
            this.assets[asset.mName] = asset;
        }
    }

    /// <summary>
    /// A server asset that is not on the device yet is queued for download at once.
    /// </summary>
    public AssetBase GetAsset(string assetName)
    {
        AssetBase asset;
        if (!this.assets.TryGetValue(assetName, out asset))
        {
            asset = new LocalAsset();
            asset.mPath = "NeedRecord/Weapon/" + assetName + ".prefab";
            asset.ZipPrefix = ZipPrefix;
            asset.Init();
            this.assets.Add(assetName, asset);
        }
        else if (!asset.CanLoad)
        {
            SingletonDontDestoryUnity<DownLoadManager>.Instance.DownLoad(asset, null, null, true);
        }
        return asset;
    }

    public bool IsCanLoadAsset(string assetName)
    {
        return this.GetAsset(assetName).CanLoad;
    }
}
