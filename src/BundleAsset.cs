/*
 * Wraps an AssetBundle kept in the base class's asset slot. Init must run first: GetName derives
 * mName from mPath, and GetPathName derives Url, LocalPath, mPathName and FileUri. Load opens the
 * bundle from mPathName, and the LoadAsset overloads read objects out of it. An exception from an
 * open or a read deletes the local file. UnLoad releases the bundle and clears both references.
 */
using System;
using System.IO;
using UnityEngine;

public class BundleAsset : AssetBase
{
	public AssetBundle Bundle
	{
		get
		{
			return base.mAsset as AssetBundle;
		}
		set
		{
			base.mAsset = value;
		}
	}

	/// <summary>
	/// True only when the bundle file exists on disk and IsDownloading is false.
	/// </summary>
	public override bool CanLoad
	{
		get
		{
			return File.Exists(this.mPathName) && !base.IsDownloading;
		}
	}

	public void GetName()
	{
		// A null or empty mPath leaves mName empty and logs an error instead of throwing.
		if (string.IsNullOrEmpty(this.mPath))
		{
			this.mName = string.Empty;
			Debug.LogError("Name is Erro!!!!!");
		}
		else
		{
			// For example, "ui/hero.bundle" gives "hero". The extra cut at the last backslash
			// covers platforms where Path does not split on '\\'. Any ZipPrefix text is then
			// removed.
			this.mName = Path.GetFileNameWithoutExtension(this.mPath);
			int mark = this.mName.LastIndexOf('\\');
			if (mark != -1)
			{
				this.mName = this.mName.Substring(mark + 1);
			}
			if (this.mName.Contains(this.ZipPrefix))
			{
				this.mName = this.mName.Replace(this.ZipPrefix, string.Empty);
			}
		}
	}

	public void GetPathName()
	{
		// Backslashes become slashes first, so the URL and both folder paths built below use one
		// separator.
		this.mPath = this.mPath.Replace('\\', '/');
		this.PathBuilder.Length = 0;
		this.PathBuilder.AppendFormat("{0}/{1}/{2}", AssetManager.AssetFolder, AssetManager.PlatformFolder, this.mPath);
		// Url is DownLoadManager.UpdateHost followed by AssetFolder/PlatformFolder/relative path.
		this.Url = DownLoadManager.UpdateHost + this.PathBuilder.ToString();
		this.Url = this.Url.Replace(Path.DirectorySeparatorChar, '/');
		this.PathBuilder.Length = 0;
		// The local copy sits under a folder named by Int32_0 padded to four digits, so 7 becomes
		// "0007".
		this.PathBuilder.AppendFormat("{0}/{1}/{2}", AssetManager.AssetFolder, this.Int32_0.ToString("D4"), this.mPath);
		this.LocalPath = Path.Combine(Application.persistentDataPath, this.PathBuilder.ToString());
		// StringBuilder.Replace changes the builder itself, so mPathName is LocalPath's relative
		// path with ZipPrefix removed.
		this.PathBuilder = this.PathBuilder.Replace(this.ZipPrefix, string.Empty);
		this.mPathName = Path.Combine(Application.persistentDataPath, this.PathBuilder.ToString());
		this.mPathName = this.mPathName.Replace('/', Path.DirectorySeparatorChar);
		// When AssetManager.UseDataPath is set, mPathName points under Application.dataPath instead of
		// persistent data.
		if (AssetManager.UseDataPath)
		{
			string str = this.mPath.Replace(this.ZipPrefix, string.Empty).Replace("Assets", string.Empty);
			this.mPathName = Application.dataPath + str;
		}
		this.FileUri = new Uri(this.mPathName);
	}

	public override void Init()
	{
		this.GetName();
		this.GetPathName();
	}

	public override bool Load()
	{
		bool result;
		if (this.IsLoaded)
		{
			result = true;
		}
		else
		{
			try
			{
				// A null result counts as failure but keeps the file. Only an exception deletes
				// it.
				this.Bundle = AssetBundle.CreateFromFile(this.mPathName);
				result = this.Bundle != null;
			}
			catch (Exception)
			{
				Debug.Log(this.mName + "asset May be some erro,need delete file");
				this.DeleteLocalFile();
				result = false;
			}
		}
		return result;
	}

	public override object LoadAsset()
	{
		// Loads the asset named after the bundle file, so Bundle must already be loaded.
		return this.Bundle.Load(this.mName);
	}

	public override object LoadAsset(string assetName)
	{
		object result;
		try
		{
			// A Bundle that was never loaded surfaces here as a NullReferenceException. It is
			// handled like a damaged file: the local copy is deleted and null is returned.
			result = this.Bundle.Load(assetName);
		}
		catch (NullReferenceException)
		{
			Debug.Log(assetName + "asset May be some erro,need delete file");
			this.DeleteLocalFile();
			result = null;
		}
		return result;
	}

	public override void UnLoad(bool unloadAllLoadedObjects)
	{
		// All cleanup, including the Resources.UnloadUnusedAssets sweep, runs only when a bundle
		// is held. Otherwise UnLoad does nothing.
		AssetBundle assetBundle = this.Bundle;
		if (assetBundle != null)
		{
			assetBundle.Unload(unloadAllLoadedObjects);
			UnityEngine.Object.Destroy(assetBundle);
			this.Bundle = null;
			this.mAsset = null;
			Resources.UnloadUnusedAssets();
		}
	}
}
