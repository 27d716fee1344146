// Job T1: assets fetched from the update server stand-in through AssetManager and DownLoadManager,
// unpacked when packed, loaded as bundles; downloads that fail end with their error code.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UpdateHost;
using Xunit;

public class DownloadTests : GameTest
{
    /// <summary>
    /// Pumps engine frames with a 10 ms sleep between them until done is true or 500 rounds pass,
    /// about 5 s plus frame time. It never fails on its own, so the asserts after it report
    /// whatever stayed unfinished.
    /// </summary>
    private static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            EngineHost.Frame();
            Thread.Sleep(10);
        }
    }

    private string ServerFolder()
    {
        // Holds the served files under DataDir/server, so a FileServer rooted there offers them
        // under AssetBundles/Android/Assets/DownLoadFiles, the folder the assets'
        // Assets/DownLoadFiles paths point into.
        string dir = Path.Combine(DataDir, "server", "AssetBundles", "Android", "Assets", "DownLoadFiles");
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A server that answers one request with the body, with or without its Content-Length,
    /// and sends the body's second half once release is set.</summary>
    private static string Serve(byte[] body, bool withLength, WaitHandle release)
    {
        // Port 0 lets the system pick a free port, which is read back for the returned URL.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                // Reads and drops the request line and headers up to the blank line that ends
                // them; ReadLine gives null if the client closes first, which also ends the loop.
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                // Without Content-Length the body ends only when the connection closes, which
                // Connection: close and the end of the using block provide.
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\n" + (withLength ? "Content-Length: " + body.Length + "\r\n" : "") + "\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length / 2);
                // A release event created set sends the whole body without a pause; one created
                // unset holds back the second half until the test sets it.
                release.WaitOne();
                stream.Write(body, body.Length / 2, body.Length - body.Length / 2);
            }
            // The listener stops after one client, so each Serve call answers exactly one request.
            listener.Stop();
        }) { IsBackground = true }.Start();
        return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
    }

    private static byte[] Data(int length)
    {
        byte[] data = new byte[length];
        for (int i = 0; i < data.Length; i++)
        {
            // A fixed pattern, i * 7 mod 251, so a lost, doubled or reordered run of bytes changes
            // the content: i = 36 gives 252 mod 251 = 1.
            data[i] = (byte)(i * 7 % 251);
        }
        return data;
    }

    [Fact]
    public void PackedAndPlainAssetsAreFetchedUnpackedAndLoaded()
    {
        byte[] data = Data(50000);
        string dir = ServerFolder(), plain = Path.Combine(DataDir, "model.bin");
        File.WriteAllBytes(plain, data);
        // The rocket launcher is stored LZMA-packed under the zip_ prefix and the rifle stored
        // plain; both must come back equal to data.
        new FileCompress(plain, Path.Combine(dir, "zip_rocket_launcher.unity3d")).CompressFileLZMA();
        File.WriteAllBytes(Path.Combine(dir, "rifle_ar27.unity3d"), data);
        using (FileServer server = new FileServer(Path.Combine(DataDir, "server")))
        {
            DownLoadManager.UpdateHost = server.Url;
            EngineHost.Spawn(typeof(DownLoadManager));
            AssetManager assets = (AssetManager)EngineHost.Spawn(typeof(AssetManager));
            // Before any frame has run nothing is downloaded, so the rifle can't be loaded yet.
            Assert.False(assets.IsCanLoadAsset("rifle_ar27"));
            RunUntil(() => assets.IsCanLoadAsset("rifle_ar27") && assets.IsCanLoadAsset("rocket_launcher"));
            foreach (string name in new[] { "rifle_ar27", "rocket_launcher" })
            {
                AssetBase asset = assets.GetAsset(name);
                // The local file, unpacked where it was packed, must match the original bytes.
                Assert.Equal(data, File.ReadAllBytes(asset.mPathName));
                Assert.True(asset.Load());
                Assert.Equal(name, ((UnityEngine.Object)asset.LoadAsset(name)).name);
            }
        }
    }

    [Fact]
    public void MissingOrBrokenFileEndsWithItsErrorAndLeavesNoFile()
    {
        // A short zip_ file that the test expects to fail unpacking; zip_missing below has no file
        // on the server at all.
        File.WriteAllBytes(Path.Combine(ServerFolder(), "zip_broken.unity3d"), new byte[] { 0x5D, 0, 0, 16, 0, 200, 0, 0, 0, 0, 0, 0, 0, 1, 2, 3 });
        using (FileServer server = new FileServer(Path.Combine(DataDir, "server")))
        {
            DownLoadManager.UpdateHost = server.Url;
            DownLoadManager manager = (DownLoadManager)EngineHost.Spawn(typeof(DownLoadManager));
            BundleAsset missing = new BundleAsset { mPath = "Assets/DownLoadFiles/zip_missing.unity3d", ZipPrefix = "zip_" };
            BundleAsset broken = new BundleAsset { mPath = "Assets/DownLoadFiles/zip_broken.unity3d", ZipPrefix = "zip_" };
            int finished = 0;
            foreach (BundleAsset asset in new[] { missing, broken })
            {
                asset.Init();
                manager.DownLoad(asset, a => finished++, null, false);
            }
            RunUntil(() => finished == 2);
            // A missing file ends as Other and a broken pack as Decompress.
            Assert.Equal(DownLoadManager.ErrorCode.Other, missing.ErrorCode);
            Assert.Equal(DownLoadManager.ErrorCode.Decompress, broken.ErrorCode);
            // Neither the downloaded file nor an unpacked one may be left behind after the
            // failure.
            Assert.False(File.Exists(broken.LocalPath) || File.Exists(broken.mPathName));
        }
    }

    [Fact]
    public void DownloadWithoutLengthAfterAResumeReportsProgressAndKeepsAllBytes()
    {
        byte[] data = Data(30000);
        DownLoadManager.UpdateHost = Serve(data, false, new ManualResetEvent(true));
        DownLoadManager manager = (DownLoadManager)EngineHost.Spawn(typeof(DownLoadManager));
        // Sends OnApplicationPause(false), the resume the test name refers to, to every object
        // before the download starts.
        EngineHost.SendToAll("OnApplicationPause", false);
        BundleAsset asset = new BundleAsset { mPath = "Assets/DownLoadFiles/plain.unity3d", ZipPrefix = "zip_" };
        asset.Init();
        int finished = 0, progress = 0;
        manager.DownLoad(asset, a => finished++, a => progress++, false);
        RunUntil(() => finished == 1);
        // Progress must be reported even though the server never gave the length.
        Assert.True(progress > 0);
        Assert.Equal(DownLoadManager.ErrorCode.OK, asset.ErrorCode);
        Assert.Equal(data, File.ReadAllBytes(asset.LocalPath));
    }

    [Fact]
    public void BackgroundWorkerKeepsABodyWithoutLength()
    {
        byte[] data = Data(30000);
        string path = Path.Combine(DataDir, "w.bin");
        TestBackGroundWorker worker = new GameObject().AddComponent<TestBackGroundWorker>();
        worker.DownLoadFile(Serve(data, false, new ManualResetEvent(true)), path, 5000);
        // Polls IsBusy for about 5 s at most; a worker still busy by then makes the asserts below
        // fail.
        for (int i = 0; i < 500 && worker.IsBusy; i++)
        {
            Thread.Sleep(10);
        }
        Assert.Null(worker.Error);
        Assert.Equal(data, File.ReadAllBytes(path));
    }

    [Fact]
    public void OneFileDownLoadFetchesAgainAfterAFinishedOrCancelledRun()
    {
        byte[] data = Data(30000);
        // Run 0 gets its whole body at once; runs 1 and 2 stall after half their body until their
        // events are set below.
        ManualResetEvent[] release = { new ManualResetEvent(true), new ManualResetEvent(false), new ManualResetEvent(false) };
        FileDownLoad load = new FileDownLoad();
        for (int run = 0; run < 3; run++)
        {
            load.DownLoadFile(Serve(data, true, release[run]), Path.Combine(DataDir, run + ".bin"));
            // TotalLength reaching 30000 means the headers with Content-Length have arrived, and
            // run 0 also waits until it has finished. The SpinUntil result is not checked, so a
            // timeout shows up in the asserts below.
            SpinWait.SpinUntil(() => load.TotalLength == data.Length && (run > 0 || !load.IsDownloading), 5000);
            if (run == 1)
            {
                // Run 1 is cancelled while its server still holds back the second half.
                load.CancelDownLoad();
            }
        }
        // The cancelled run ends while the third one waits for its second half: the third goes on.
        release[1].Set();
        // SpinUntil returns false on timeout, so this asserts the third run is still going 500 ms
        // after run 1's server was let go.
        Assert.False(SpinWait.SpinUntil(() => !load.IsDownloading, 500));
        release[2].Set();
        Assert.True(SpinWait.SpinUntil(() => !load.IsDownloading, 5000));
        // 1.bin is not checked, because that run was cancelled.
        Assert.Equal(data, File.ReadAllBytes(Path.Combine(DataDir, "0.bin")));
        Assert.Equal(data, File.ReadAllBytes(Path.Combine(DataDir, "2.bin")));
    }
}
