using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using UnityEngine;

/// <summary>
/// Downloads a file on a BackgroundWorker thread with retries, reporting progress as 0–1.
/// </summary>
public class TestBackGroundWorker : MonoBehaviour
{
    private const int m_overTime = 5000;

    private BackgroundWorker m_worker;

    private bool m_workerBusy;

    private float m_worksPercent;

    private int m_workTimes;

    private long m_workTotalDataInt;

    private string m_workUrl;

    private string m_workUrlName;

    private string m_workerErro;

    /// <summary>
    /// Timeout in milliseconds; 5000 until DownLoadFile sets it.
    /// </summary>
    private int m_workOvertimes = m_overTime;

    private string m_workOvertimeUrl = "http://203.0.113.10/apk/test.unity3d";

    /// <param name="sender">
    /// 代理调用者.
    /// </param>
    /// <param name="e">
    /// 代理参数.
    /// </param>
    public void DoDownLoadWork(object sender, DoWorkEventArgs e)
    {
        BackgroundWorker _worker = sender as BackgroundWorker;
        int _currentTime = 0;
        bool _ok = false;

        do
        {
            try
            {
                _ok = false;
                HttpWebRequest _webRequest = WebRequest.Create(m_workUrl) as HttpWebRequest;
                _webRequest.Timeout = m_workOvertimes;
                using (
                    HttpWebResponse _httpWebResponse =
                        _webRequest.GetResponse() as HttpWebResponse)
                {
                    Stream _stream = _httpWebResponse.GetResponseStream();
                    // FileMode.Create truncates, so each retry rewrites the file from the start.
                    FileStream _fs = new FileStream(m_workUrlName, FileMode.Create);
                    try
                    {
                        long _totalDownLoadData = 0;
                        byte[] _buffer = new byte[1024];
                        TotalLength = _httpWebResponse.ContentLength;

                        // The loop is driven by Content-Length, or runs to the stream's end when
                        // there is none (-1); the file grows only by bytes actually read.
                        while (TotalLength < 0 || _totalDownLoadData < TotalLength)
                        {
                            if (_worker.CancellationPending)
                            {
                                // Cancelling stops the loop but leaves the partial file on disk.
                                e.Cancel = true;
                                break;
                            }

                            int _onceRead = _stream.Read(_buffer, 0, 1024);
                            // A read of 0 is the stream's end: the whole file without a length,
                            // else the connection closed early, which fails this try.
                            if (_onceRead <= 0)
                            {
                                if (TotalLength < 0)
                                {
                                    break;
                                }
                                throw new IOException("The response ended after " + _totalDownLoadData + " of " + TotalLength + " bytes.");
                            }
                            _fs.Write(_buffer, 0, _onceRead);
                            _totalDownLoadData = _totalDownLoadData + _onceRead;

                            int _process = 0;
                            if (TotalLength > 0)
                            {
                                // Example: 512 of 2048 bytes gives 25.
                                _process = (int)((float)_totalDownLoadData / (float)TotalLength * 100);
                            }

                            _worker.ReportProgress(_process);
                        }
                    }
                    finally
                    {
                        _fs.Close();
                        _stream.Close();
                        _httpWebResponse.Close();
                    }
                }
            }
            catch (Exception _e)
            {
                Debug.Log(_e.ToString());
                // RetryTimes defaults to 0, so without setting it a failure is not retried and
                // only Error is set.
                if (_currentTime < RetryTimes)
                {
                    _ok = true;
                    _currentTime++;
                }
                else
                {
                    Error = "ERRO!!!!!" + _e.ToString();
                }
            }
        }
        while (_ok);
    }

    /// <summary>
    /// 下载.
    /// </summary>
    /// <param name="url">
    /// 下载地址.
    /// </param>
    /// <param name="savePath">
    /// 保存为.
    /// </param>
    /// <param name="timeout">
    /// 超时时间.
    /// </param>
    public void DownLoadFile(
        string url,
        string savePath,
        int timeout)
    {
        if (!IsBusy)
        {
            m_workUrl = url;
            // Creates the target folder first so FileStream does not fail on a missing directory.
            if (!Directory.Exists(Path.GetDirectoryName(savePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            }

            m_workUrlName = savePath;
            m_workOvertimes = timeout;
            m_worker = new BackgroundWorker();

            // Set before starting so a second call in the same frame is rejected.
            IsBusy = true;
            m_worker.DoWork += DoDownLoadWork;
            m_worker.ProgressChanged += DownLoadProgressChanged; // 进度
            m_worker.RunWorkerCompleted += DownLoadFinish; // 下载完成
            m_worker.WorkerReportsProgress = true; // 这是用来通知更新进度的
            m_worker.WorkerSupportsCancellation = true; // 设置为可以取消

            m_worker.RunWorkerAsync(); // 多线程开始下载
        }
    }

    /// <param name="sender">
    /// 代理调用者.
    /// </param>
    /// <param name="e">
    /// 代理参数.
    /// </param>
    public void DownLoadFinish(object sender, RunWorkerCompletedEventArgs e)
    {
        Debug.Log("DownLoad Ok!!!!" + Error);
        IsBusy = false;
    }

    /// <param name="sender">
    /// 代理调用者.
    /// </param>
    /// <param name="e">
    /// 代理参数.
    /// </param>
    public void DownLoadProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        // Converts 0–100 to 0–1.
        Percent = e.ProgressPercentage * 0.01f;
    }

    private void OnDestroy()
    {
        // Requests a stop; the worker checks the flag between chunk reads.
        if (m_worker != null)
        {
            m_worker.CancelAsync(); // 取消进程
        }

        m_worker = null;
    }

    private void Start()
    {
        // Logs the view-projection matrix and where a point 16 units along world Z lands in clip
        // space.
        Matrix4x4 _vp = camera.projectionMatrix * camera.worldToCameraMatrix;
        Debug.Log(_vp);
        Vector3 _position = new Vector3(0, 0, 16);
        Debug.Log(_vp.MultiplyPoint(_position));
    }

    /// <summary>
    /// Gets a value indicating whether a download is running.
    /// </summary>
    /// <value>
    /// <c>true</c> if a download is running; otherwise, <c>false</c>.
    /// </value>
    public bool IsBusy
    {
        get
        {
            return m_workerBusy;
        }

        private set
        {
            m_workerBusy = value;
        }
    }

    /// <summary>
    /// Gets or sets the number of retries.
    /// </summary>
    /// <value>
    /// The number of retries.
    /// </value>
    public int RetryTimes
    {
        get
        {
            return m_workTimes;
        }

        set
        {
            m_workTimes = value;
        }
    }

    /// <summary>
    /// Gets the total length of the download.
    /// </summary>
    /// <value>
    /// The total length in bytes.
    /// </value>
    public long TotalLength
    {
        get
        {
            return m_workTotalDataInt;
        }

        private set
        {
            m_workTotalDataInt = value;
        }
    }

    /// <summary>
    /// Gets the download progress.
    /// </summary>
    /// <value>
    /// The progress from 0 to 1.
    /// </value>
    public float Percent
    {
        get
        {
            return m_worksPercent;
        }

        private set
        {
            m_worksPercent = value;
        }
    }

    /// <summary>
    /// Gets or sets the error text.
    /// </summary>
    /// <value>
    /// The error text.
    /// </value>
    public string Error
    {
        get
        {
            return m_workerErro;
        }

        set
        {
            m_workerErro = value;
        }
    }
}
