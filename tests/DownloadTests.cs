// Job T1: assets fetched from the update server stand-in through AssetManager and DownLoadManager,
// unpacked when packed, loaded as bundles; downloads that fail end with their error code.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UpdateHost;
using Xunit;

public class DownloadTests : GameTest
{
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
        string dir = Path.Combine(DataDir, "server", "AssetBundles", "Android", "Assets", "DownLoadFiles");
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void PackedAndPlainAssetsAreFetchedUnpackedAndLoaded()
    {
        byte[] data = new byte[50000];
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = (byte)(i * 7 % 251);
        }
        string dir = ServerFolder(), plain = Path.Combine(DataDir, "model.bin");
        File.WriteAllBytes(plain, data);
        new FileCompress(plain, Path.Combine(dir, "zip_rocket_launcher.unity3d")).CompressFileLZMA();
        File.WriteAllBytes(Path.Combine(dir, "rifle_ar27.unity3d"), data);
        using (FileServer server = new FileServer(Path.Combine(DataDir, "server")))
        {
            DownLoadManager.UpdateHost = server.Url;
            EngineHost.Spawn(typeof(DownLoadManager));
            AssetManager assets = (AssetManager)EngineHost.Spawn(typeof(AssetManager));
            Assert.False(assets.IsCanLoadAsset("rifle_ar27"));
            RunUntil(() => assets.IsCanLoadAsset("rifle_ar27") && assets.IsCanLoadAsset("rocket_launcher"));
            foreach (string name in new[] { "rifle_ar27", "rocket_launcher" })
            {
                AssetBase asset = assets.GetAsset(name);
                Assert.Equal(data, File.ReadAllBytes(asset.mPathName));
                Assert.True(asset.Load());
                Assert.Equal(name, ((UnityEngine.Object)asset.LoadAsset(name)).name);
            }
        }
    }

    [Fact]
    public void MissingOrBrokenFileEndsWithItsErrorAndLeavesNoFile()
    {
        File.WriteAllBytes(Path.Combine(ServerFolder(), "zip_broken.unity3d"), new byte[] { 0x5D, 0, 0, 16, 0, 200, 0, 0, 0, 0, 0, 0, 0, 1, 2, 3 });
        using (FileServer server = new FileServer(Path.Combine(DataDir, "server")))
        {
            DownLoadManager.UpdateHost = server.Url;
            DownLoadManager manager = (DownLoadManager)EngineHost.Spawn(typeof(DownLoadManager));
            BundleAsset missing = new BundleAsset { mPath = "Assets/DownLoadFiles/zip_missing.unity3d", string_0 = "zip_" };
            BundleAsset broken = new BundleAsset { mPath = "Assets/DownLoadFiles/zip_broken.unity3d", string_0 = "zip_" };
            int finished = 0;
            foreach (BundleAsset asset in new[] { missing, broken })
            {
                asset.Init();
                manager.DownLoad(asset, a => finished++, null, false);
            }
            RunUntil(() => finished == 2);
            Assert.Equal(DownLoadManager.ErrorCode.Other, missing.ErrorCode);
            Assert.Equal(DownLoadManager.ErrorCode.Decompress, broken.ErrorCode);
            Assert.False(File.Exists(broken.LocalPath) || File.Exists(broken.mPathName));
        }
    }
}
