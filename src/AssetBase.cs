using System;
using System.IO;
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
    public string ZipPrefix;

    public StringBuilder PathBuilder = new StringBuilder();

    /// <summary>
    /// The asset's version, the folder number of its local copy.
    /// </summary>
    public int Int32_0;

    public Uri FileUri;

    public FileDownLoad FileDownLoad;

    public DownLoadManager.ErrorCode ErrorCode;

    public bool Canceled;

    public bool IsPaused;

    public bool IsDecompressed;

    /// <summary>
    /// Called when the download ends; ErrorCode tells how.
    /// </summary>
    public Action<AssetBase> FinishCallback;

    /// <summary>
    /// Called each frame while the file downloads; FileDownLoad.Progress tells how far.
    /// </summary>
    public Action<AssetBase> ProgressCallback;

    /// <summary>
    /// True once the object is loaded.
    /// </summary>
    public bool IsLoaded
    {
        get { return this.mAsset != null; }
    }

    /// <summary>
    /// True when the asset can be loaded now.
    /// </summary>
    public virtual bool CanLoad
    {
        get { return !this.IsDownloading; }
    }

    /// <summary>
    /// True while the asset is being downloaded or unpacked: its local file is not whole yet.
    /// </summary>
    public bool IsDownloading
    {
        get { return this.FileDownLoad != null; }
    }

    public virtual bool IsSingle
    {
        get { return false; }
    }

    public abstract void Init();

    public abstract bool Load();

    public abstract object LoadAsset();

    public abstract object LoadAsset(string assetName);

    public abstract void UnLoad(bool unloadAllLoadedObjects);

    public void DeleteLocalFile()
    {
        if (File.Exists(this.LocalPath))
        {
            File.Delete(this.LocalPath);
        }
        if (File.Exists(this.mPathName))
        {
            File.Delete(this.mPathName);
        }
    }

    /// <summary>
    /// Packed files carry the prefix ZipPrefix, which the unpacked file (mPathName) drops.
    /// </summary>
    public bool IsZipFile()
    {
        return this.mPath.Contains(this.ZipPrefix);
    }

    public void StartDecompress()
    {
        this.IsDecompressed = false;
        new FileDecompress(this.LocalPath, this.mPathName, this.OnDecompressed).Decompress();
    }

    private void OnDecompressed(bool succeeded)
    {
        if (!succeeded)
        {
            this.ErrorCode = DownLoadManager.ErrorCode.Decompress;
        }
        this.IsDecompressed = true;
    }

    public void OnStartDownLoad()
    {
        this.ErrorCode = DownLoadManager.ErrorCode.OK;
        this.IsDecompressed = false;
    }

    public void OnFinishDownLoad()
    {
        // A paused download is queued again and finishes when it is started anew.
        if (this.IsPaused)
        {
            return;
        }
        this.FileDownLoad = null;
        if (this.ErrorCode != DownLoadManager.ErrorCode.OK)
        {
            this.DeleteLocalFile();
        }
        if (this.FinishCallback != null)
        {
            this.FinishCallback(this);
        }
    }

    public void Cancel()
    {
        this.Canceled = true;
        if (this.FileDownLoad != null)
        {
            this.FileDownLoad.CancelDownLoad();
            this.FileDownLoad = null;
        }
    }

    /// <summary>
    /// Stops the running download as failed, so it is neither unpacked nor reported; it stays
    /// unloadable (IsDownloading) until it is started again.
    /// </summary>
    public void PauseCancel()
    {
        this.IsPaused = true;
        if (this.FileDownLoad != null)
        {
            this.FileDownLoad.Error = "Paused";
            this.FileDownLoad.CancelDownLoad();
        }
    }
}
