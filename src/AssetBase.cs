using System;
using System.Text;

/// <summary>
/// One game asset, either a downloaded bundle (BundleAsset) or a Resources object (LocalAsset),
/// with the state DownLoadManager keeps while fetching and unpacking it.
/// </summary>
public abstract class AssetBase
{
    /// <summary>
    /// The loaded object.
    /// </summary>
    public UnityEngine.Object mAsset;

    /// <summary>
    /// The asset's name: its file name without extension or prefix.
    /// </summary>
    public string mName;

    /// <summary>
    /// The relative path the asset is listed under; DownLoadManager keys its queues by it.
    /// </summary>
    public string mPath;

    /// <summary>
    /// The local file (or Resources path) the asset is loaded from.
    /// </summary>
    public string mPathName;

    /// <summary>
    /// The file a download is written to.
    /// </summary>
    public string LocalPath;

    /// <summary>
    /// The address the asset is downloaded from.
    /// </summary>
    public string Url;

    /// <summary>
    /// The name prefix stripped from file names.
    /// </summary>
    public string string_0;

    public StringBuilder stringBuilder_0 = new StringBuilder();

    /// <summary>
    /// The asset's version, the folder number of its local copy.
    /// </summary>
    public int Int32_0;

    public Uri Uri_0;

    public FileDownLoad FileDownLoad;

    public DownLoadManager.ErrorCode ErrorCode;

    public bool Canceled;

    public bool IsPaused;

    public bool IsDecompressed;

    /// <summary>
    /// True once the object is loaded.
    /// </summary>
    public bool Boolean_4
    {
        get { throw new NotImplementedException(); }
    }

    /// <summary>
    /// True when the asset can be loaded now.
    /// </summary>
    public virtual bool Boolean_5
    {
        get { throw new NotImplementedException(); }
    }

    public bool Boolean_6
    {
        get { throw new NotImplementedException(); }
    }

    public virtual bool IsSingle
    {
        get { throw new NotImplementedException(); }
    }

    public abstract void Init();

    public abstract bool Load();

    public abstract object LoadAsset();

    public abstract object LoadAsset(string assetName);

    public abstract void UnLoad(bool unloadAllLoadedObjects);

    public void DeleteLocalFile()
    {
        throw new NotImplementedException();
    }

    public bool IsZipFile()
    {
        throw new NotImplementedException();
    }

    public void StartDecompress()
    {
        throw new NotImplementedException();
    }

    public void OnStartDownLoad()
    {
        throw new NotImplementedException();
    }

    public void OnFinishDownLoad()
    {
        throw new NotImplementedException();
    }

    public void Cancel()
    {
        throw new NotImplementedException();
    }

    public void PauseCancel()
    {
        throw new NotImplementedException();
    }
}
