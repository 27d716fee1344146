using System;
using System.ComponentModel;
using System.IO;
using System.Net;

/// <summary>
/// Downloads one URL to a file on a BackgroundWorker. Single_0 is progress from 0 to 1, Int64_0 is
/// the Content-Length (-1 until the response arrives), and String_0 holds the last exception text.
/// </summary>
public class FileDownLoad
{
    /// <summary>
    /// Timeout in milliseconds, so 30000 is 30 seconds.
    /// </summary>
    private const int DefaultTimeout = 30000;
    private Action onFinished;
    private BackgroundWorker worker;
    private bool isDownloading;
    private byte[] buffer;
    private float progress;
    private long downloadedLength;
    private long totalLength;
    private string url;
    private string savePath;
    private string errorMessage;
    private WebRequest request;
    private WebResponse response;
    private int timeout = 30000;

    public FileDownLoad()
    {
        this.Boolean_0 = false;
        this.String_0 = string.Empty;
        this.Single_0 = 0f;
        this.Int64_0 = -1L;
        this.buffer = new byte[0x400];
        this.downloadedLength = 0L;
    }

    public void CancelDownLoad()
    {
        // Cancelling only asks the worker to stop. The worker checks between 1 KB chunks, so one
        // more chunk may be written.
        if (this.Boolean_0)
        {
            this.Boolean_0 = false;
            if ((this.worker != null) && this.worker.IsBusy)
            {
                this.worker.CancelAsync();
            }
            this.request = null;
            this.Destory();
        }
        this.Single_0 = 0f;
    }

    public void Destory()
    {
        this.worker = null;
    }

    public void DoDownLoadWork(object sender, DoWorkEventArgs e)
    {
        BackgroundWorker backgroundWorker = sender as BackgroundWorker;
        try
        {
            this.request = WebRequest.Create(this.url);
            this.request.Timeout = this.timeout;
            this.response = this.request.GetResponse();
            Stream responseStream = this.response.GetResponseStream();
            FileStream fileStream = new FileStream(this.savePath, FileMode.Create);
            try
            {
                this.Int64_0 = this.response.ContentLength;
                // With no Content-Length the value is -1, the loop never runs, and the file is
                // left empty.
                while (this.downloadedLength < this.Int64_0)
                {
                    if (backgroundWorker.CancellationPending)
                    {
                        // e.Cancel marks the run as cancelled. The finally block still closes both
                        // streams.
                        e.Cancel = true;
                        return;
                    }
                    int length = responseStream.Read(this.buffer, 0, 0x400);
                    // A read of 0 means the stream ended before Int64_0 bytes arrived.
                    if (length <= 0)
                    {
                        break;
                    }
                    fileStream.Write(this.buffer, 0, length);
                    this.downloadedLength += length;
                    int percentProgress = 0;
                    if (this.downloadedLength > 0L)
                    {
                        // Float division, so 512000 of 1024000 bytes gives 50.
                        percentProgress = (int) ((((float) this.downloadedLength) / ((float) this.Int64_0)) * 100f);
                    }
                    backgroundWorker.ReportProgress(percentProgress);
                }
            }
            finally
            {
                fileStream.Close();
                responseStream.Close();
                this.response.Close();
            }
        }
        catch (Exception exception)
        {
            UnityEngine.Debug.Log(exception.ToString());
            this.String_0 = exception.ToString();
        }
    }

    public void DownLoadFile(string fileUrl, string filePath)
    {
        this.DownLoadFile(fileUrl, filePath, DefaultTimeout);
    }

    public void DownLoadFile(string fileUrl, string filePath, int timeoutMilliseconds)
    {
        if (!this.Boolean_0)
        {
            this.url = fileUrl;
            if (!Directory.Exists(Path.GetDirectoryName(filePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            }
            UnityEngine.Debug.Log("DownLoadFile");
            this.savePath = filePath;
            this.timeout = timeoutMilliseconds;
            this.worker = new BackgroundWorker();
            // Set before starting, so further DownLoadFile calls are ignored until DownLoadFinish
            // clears it.
            this.Boolean_0 = true;
            this.worker.DoWork += new DoWorkEventHandler(this.DoDownLoadWork);
            this.worker.ProgressChanged += new ProgressChangedEventHandler(this.DownLoadProgressChanged);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.DownLoadFinish);
            this.worker.WorkerReportsProgress = true;
            this.worker.WorkerSupportsCancellation = true;
            this.worker.RunWorkerAsync();
        }
    }

    public void DownLoadFinish(object sender, RunWorkerCompletedEventArgs e)
    {
        UnityEngine.Debug.Log("DownLoad Ok!!!!");
        if (this.onFinished != null)
        {
            this.onFinished();
        }
        // Cleared after the callback, so starting a new download from inside onFinished is
        // ignored.
        this.Boolean_0 = false;
    }

    public void DownLoadProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        // ProgressPercentage 37 becomes 0.37.
        this.Single_0 = ((float) e.ProgressPercentage) * 0.01f;
    }

    public bool Boolean_0
    {
        get { return this.isDownloading; }
        private set { this.isDownloading = value; }
    }

    public long Int64_0
    {
        get { return this.totalLength; }
        private set { this.totalLength = value; }
    }

    public float Single_0
    {
        get { return this.progress; }
        private set { this.progress = value; }
    }

    public string String_0
    {
        get { return this.errorMessage; }
        set { this.errorMessage = value; }
    }
}
