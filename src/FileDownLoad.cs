using System;
using System.ComponentModel;
using System.IO;
using System.Net;

/// <summary>
/// Downloads one URL to a file on a BackgroundWorker. Progress runs from 0 to 1, TotalLength is
/// the Content-Length (-1 until the response arrives), and Error holds the last exception text.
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
    private int timeout = DefaultTimeout;

    public FileDownLoad()
    {
        this.IsDownloading = false;
        this.Error = string.Empty;
        this.Progress = 0f;
        this.TotalLength = -1L;
        this.buffer = new byte[0x400];
        this.downloadedLength = 0L;
    }

    public void CancelDownLoad()
    {
        // Cancelling only asks the worker to stop. The worker checks between 1 KB chunks, so one
        // more chunk may be written.
        if (this.IsDownloading)
        {
            this.IsDownloading = false;
            if ((this.worker != null) && this.worker.IsBusy)
            {
                this.worker.CancelAsync();
            }
            this.request = null;
            this.Destory();
        }
        this.Progress = 0f;
    }

    public void Destory()
    {
        this.worker = null;
    }

    public void DoDownLoadWork(object sender, DoWorkEventArgs e)
    {
        BackgroundWorker backgroundWorker = sender as BackgroundWorker;
        // Each run keeps its own target, request, response, buffer and counts, so a cancelled run
        // that is still ending shares nothing with the next run on this object.
        string savePath = this.savePath;
        byte[] buffer = new byte[0x400];
        long downloadedLength = 0L;
        try
        {
            WebRequest request = WebRequest.Create(this.url);
            request.Timeout = this.timeout;
            WebResponse response = request.GetResponse();
            Stream responseStream = response.GetResponseStream();
            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(savePath, FileMode.Create);
                long contentLength = response.ContentLength;
                this.TotalLength = contentLength;
                // With no Content-Length the value is -1, and the loop runs until the stream ends.
                while (contentLength < 0L || downloadedLength < contentLength)
                {
                    if (backgroundWorker.CancellationPending)
                    {
                        // e.Cancel marks the run as cancelled. The finally block still closes both
                        // streams.
                        e.Cancel = true;
                        return;
                    }
                    int length = responseStream.Read(buffer, 0, 0x400);
                    // A read of 0 means the stream ended: the whole file without a Content-Length,
                    // else before TotalLength bytes arrived, which fails the download.
                    if (length <= 0)
                    {
                        if (contentLength < 0L)
                        {
                            break;
                        }
                        throw new IOException("The response ended after " + downloadedLength + " of " + contentLength + " bytes.");
                    }
                    fileStream.Write(buffer, 0, length);
                    downloadedLength += length;
                    int percentProgress = 0;
                    if (contentLength > 0L)
                    {
                        // Float division, so 512000 of 1024000 bytes gives 50.
                        percentProgress = (int) ((((float) downloadedLength) / contentLength) * 100f);
                    }
                    backgroundWorker.ReportProgress(percentProgress);
                }
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                responseStream.Close();
                response.Close();
            }
        }
        catch (Exception exception)
        {
            UnityEngine.Debug.Log(exception.ToString());
            this.Error = exception.ToString();
        }
    }

    public void DownLoadFile(string fileUrl, string filePath)
    {
        this.DownLoadFile(fileUrl, filePath, DefaultTimeout);
    }

    public void DownLoadFile(string fileUrl, string filePath, int timeoutMilliseconds)
    {
        if (!this.IsDownloading)
        {
            this.url = fileUrl;
            if (!Directory.Exists(Path.GetDirectoryName(filePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            }
            UnityEngine.Debug.Log("DownLoadFile");
            this.savePath = filePath;
            this.timeout = timeoutMilliseconds;
            // A new run starts with no error, length or progress from the last one.
            this.Error = string.Empty;
            this.TotalLength = -1L;
            this.Progress = 0f;
            this.worker = new BackgroundWorker();
            // Set before starting, so further DownLoadFile calls are ignored until DownLoadFinish
            // clears it.
            this.IsDownloading = true;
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
        // A cancelled run that ends after a new one started leaves the new one's state alone.
        if (sender != this.worker)
        {
            return;
        }
        UnityEngine.Debug.Log("DownLoad Ok!!!!");
        if (this.onFinished != null)
        {
            this.onFinished();
        }
        // Cleared after the callback, so starting a new download from inside onFinished is
        // ignored.
        this.IsDownloading = false;
    }

    public void DownLoadProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        if (sender != this.worker)
        {
            return;
        }
        // ProgressPercentage 37 becomes 0.37.
        this.Progress = e.ProgressPercentage * 0.01f;
    }

    public bool IsDownloading
    {
        get { return this.isDownloading; }
        private set { this.isDownloading = value; }
    }

    public long TotalLength
    {
        get { return this.totalLength; }
        private set { this.totalLength = value; }
    }

    public float Progress
    {
        get { return this.progress; }
        private set { this.progress = value; }
    }

    public string Error
    {
        get { return this.errorMessage; }
        set { this.errorMessage = value; }
    }
}
