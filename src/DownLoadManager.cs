/*
 * Queues asset downloads by path and runs at most two at a time as coroutines, unzipping zip
 * assets before reporting. DownLoad adds an asset to waitList and downLoadList; Update moves the
 * head of the queue into processList and starts StartDownLoad, which reports progress each frame
 * and ends in OnFinishDownload, where the error code is set, the slot freed and the result handed
 * to the asset. Two locks guard the queue and the in-progress map. On Android, an app pause puts
 * running downloads back at the front of the queue and a resume restarts them one second later.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net;
using System.Collections.Specialized;
using System.Reflection;


public class DownLoadManager : SingletonDontDestoryUnity<DownLoadManager>
{
	/// <summary>
	/// Runs once before the type is first used: makes sure http requests can be created and
	/// installs the certificate check on ServicePointManager, which applies process-wide.
	/// </summary>
	static DownLoadManager()
	{       
		Type type = typeof(WebRequest);
		// Reads WebRequest's private prefix table by reflection and registers an http creator only
		// when none exists. A runtime without that table creates http requests itself.
		FieldInfo prefixes = type.GetField("prefixes", BindingFlags.NonPublic | BindingFlags.Static);
		if (prefixes != null && !((HybridDictionary)prefixes.GetValue(null)).Contains("http")) 
		{
			WebRequest.RegisterPrefix("http", new HttpRequestCreator());
		}
        if (certificateValidationCallback == null)
        {
            certificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
        }
        ServicePointManager.ServerCertificateValidationCallback = certificateValidationCallback;   
	}
    /// <summary>
    /// Accepts a server certificate only when no SSL policy errors were reported.
    /// </summary>
    private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == SslPolicyErrors.None;
    }
    private static RemoteCertificateValidationCallback certificateValidationCallback;
	
	public enum ErrorCode
	{
		OK,
		Failed,
		Canceled,
		Other,
		MD5Erro,
		Decompress,
	}

	/// <summary>
	/// downLoadList indexes queued assets by mPath for lookups and duplicate checks while waitList
	/// holds the same assets in start order; both are changed together under waitLocker.
	/// </summary>
	private Dictionary<string, AssetBase> downLoadList = new Dictionary<string, AssetBase>(20);
	/// <summary>
	/// Assets currently downloading or decompressing, keyed by mPath and guarded by downLoadLocker;
	/// Update keeps it at or below MaxCount.
	/// </summary>
	private Dictionary<string, AssetBase> processList = new Dictionary<string, AssetBase>(2);
	private  List<AssetBase> waitList = new List<AssetBase>(20);

	public static string UpdateHost = "http://cdn.example/";

	private const int MaxCount = 2;

	private System.Object waitLocker = new System.Object();
	private System.Object downLoadLocker = new System.Object();
	 
	/// <summary>
	/// Realtime before which Update starts nothing; a resume sets it one second ahead.
	/// </summary>
	private float userPauseTime = 0f;
	private bool startDownLoad = true;
	
	/// <summary>
	/// Set false on a pause and true on a resume. The event's isPaused tells which, so a resume that
	/// comes first or a missed event cannot swap them.
	/// </summary>
	private bool IsAppPaused = true;

	/// <summary>
	/// Only Android reacts to pause here; on other platforms the download state is left unchanged.
	/// </summary>
	void OnApplicationPause(bool isPaused)
	{		
		if (Application.platform == RuntimePlatform.Android) 
		{
			if (isPaused) 
			{
				IsAppPaused = false;
				startDownLoad = false;
				PauseDownload();

			}
            else
            {
                IsAppPaused = true;
                userPauseTime = Time.realtimeSinceStartup + 1f;
                startDownLoad = true;
            }
		}
		
	} 

	/// <summary>
	/// Stops the coroutines first so no running download goes on to OnFinishDownload; queued assets
	/// are dropped with no callback, and running ones get Cancel.
	/// </summary>
	public void CancelAllDownload()
	{
		StopAllCoroutines();

        lock (waitLocker)
        {
            waitList.Clear();
            downLoadList.Clear();
        }
        lock (downLoadLocker)
        {
            foreach (var kvp in processList)
            {
				kvp.Value.Cancel();
            }
            processList.Clear();
        }


    }

    /// <summary>
    /// A running asset is removed and canceled; a queued one is only removed, with no callback; an
    /// empty or unknown path does nothing.
    /// </summary>
    public void CancelDownload(string assetPath)
    {
        if (string.IsNullOrEmpty(assetPath))
            return;


        AssetBase ab = null;

        if (processList.TryGetValue(assetPath, out ab))
        {
            lock (downLoadLocker)
            {
                processList.Remove(ab.mPath);
            }

            ab.Cancel();
        }
        else if (downLoadList.TryGetValue(assetPath, out ab))
        {
            lock (waitLocker)
            {
                waitList.Remove(ab);
                downLoadList.Remove(ab.mPath);
            }

        }
    }

    /// <summary>
    /// A path already running is ignored, and a path already queued keeps its first callbacks, only
    /// moving to the front when highPriority is set. Otherwise the callbacks are stored and the
    /// asset goes to the front or back of the queue.
    /// </summary>
    public void DownLoad(AssetBase asset, Action<AssetBase> finishCallback, Action<AssetBase> progressCallback, bool highPriority )
	{
        AssetBase ab = null;

        if (processList.TryGetValue(asset.mPath, out ab))
        {
            return;
        }

        if (downLoadList.TryGetValue(asset.mPath, out ab))
		{
            //加优先级
            if (highPriority)
            {
				lock (waitLocker)
				{
					waitList.Remove(ab);
					waitList.Insert(0, ab);
				}
            }

            return;
        }
        asset.FinishCallback = finishCallback;
        asset.ProgressCallback = progressCallback;
        lock (waitLocker)
        {
            if (highPriority)
            {
				waitList.Insert(0, asset);
            }
            else
            {
				waitList.Add(asset);
            }

			downLoadList.Add(asset.mPath, asset);
        }
	}

	
	protected override void OnDestroy()
	{
        base.OnDestroy();

		CancelAllDownload();
  
	}

	// Update is called once per frame
	void Update()
	{
		// Starts at most one download per frame: with two running, nothing starts until
		// OnFinishDownload frees a slot.
		if (downLoadList.Count > 0 && processList.Count < MaxCount) 
        {
			if (startDownLoad && userPauseTime < Time.realtimeSinceStartup) 
			{
				AssetBase assetPath = null;

				lock (waitLocker)
				{
					assetPath = waitList[0];
					waitList.RemoveAt(0);
					
					downLoadList.Remove(assetPath.mPath);
				}

                if (assetPath != null )
                {
					// A canceled asset leaves the queue here without starting and without any
					// callback.
					if (!assetPath.Canceled)
					{
						lock (downLoadLocker)
						{
							processList.Add(assetPath.mPath, assetPath);
						}
					
						StartCoroutine(StartDownLoad(assetPath));
					}
                }
			}
		}
	}

	/// <summary>
	/// A Decompress error set during unzipping is kept; otherwise the result is Canceled, Other
	/// when FileDownLoad reported an error, or OK. The slot is freed before the asset's own handler
	/// runs.
	/// </summary>
	public void OnFinishDownload(AssetBase asset)
	{
        if (asset.ErrorCode != ErrorCode.Decompress)
        {
            asset.ErrorCode = ErrorCode.OK;
            if (asset.Canceled)
            {
                asset.ErrorCode = ErrorCode.Canceled;
            }
            else if (!string.IsNullOrEmpty(asset.FileDownLoad.Error))
            {
                asset.ErrorCode = ErrorCode.Other;
            }
        }
        lock (downLoadLocker)
        {
            processList.Remove(asset.mPath);
        }

        asset.OnFinishDownLoad();
    }


	/// <summary>
	/// Takes waitLocker then downLoadLocker; each running asset is paused and put back at the queue
	/// front, so they end up in reverse of the map's iteration order.
	/// </summary>
	public void PauseDownload()
	{
		lock (waitLocker)
		{
			lock (downLoadLocker)
			{
                foreach (var kvp in processList)
				{
					kvp.Value.PauseCancel();
					waitList.Insert(0, kvp.Value);
					downLoadList.Add(kvp.Value.mPath, kvp.Value);
                }
                processList.Clear();
			}
		}
		
	}
	
	private void PauseStartDownload()
	{
		startDownLoad = true;
	}

	/// <summary>
	/// Starts the FileDownLoad, then polls it each frame, calling ProgressCallback while it reports
	/// IsDownloading.
	/// </summary>
	IEnumerator StartDownLoad(AssetBase asset)
	{
		asset.FileDownLoad = new FileDownLoad();
		asset.FileDownLoad.DownLoadFile(asset.Url, asset.LocalPath);
		asset.OnStartDownLoad();
		asset.IsPaused = false;

		startDownLoad = true;

		while ( asset.FileDownLoad !=null && asset.FileDownLoad.IsDownloading)
		{
			if (asset.ProgressCallback != null)
			{
				asset.ProgressCallback(asset);
			}
			yield return null;
		}
		//如果没有被取消， 没有失败，并且是zip文件
        if (!asset.Canceled && string.IsNullOrEmpty(asset.FileDownLoad.Error) && asset.IsZipFile())
        {
            if (asset.IsZipFile())
            {
                StartCoroutine(StartDecompress(asset));
            }
        }
        else
        {
			OnFinishDownload(asset);
        }
	}

	//非协程放在主线程执行
	IEnumerator StartDecompress(AssetBase asset)
	{
		asset.StartDecompress();
		// Polls once per frame until the asset reports IsDecompressed.
		while ( !asset.IsDecompressed)
		{
			yield return null;
		}
		OnFinishDownload(asset);
	}


	/// <summary>
	/// Passing false sets a 60 second sleep timeout rather than the system default.
	/// </summary>
	private void SetScreenNeverSleep(bool neverSleep )
	{
      
        if (neverSleep)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else
        {
            Screen.sleepTimeout = 60;
        }
	}
}
