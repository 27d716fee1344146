using System;
using System.IO;
using UnityEngine;

public class BundleAsset : AssetBase
{
	public AssetBundle AssetBundle_0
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
	/// True only when the bundle file exists on disk and Boolean_6 is false.
	/// </summary>
	public override bool Boolean_5
	{
		get
		{
			return File.Exists(this.mPathName) && !base.Boolean_6;
		}
	}

	public void GetName()
	{
		if (string.IsNullOrEmpty(this.mPath))
		{
			this.mName = string.Empty;
			Debug.LogError("Name is Erro!!!!!");
		}
		else
		{
			this.mName = Path.GetFileNameWithoutExtension(this.mPath);
			// Path.GetFileNameWithoutExtension does not split on backslashes where they are not
			// separators, so a leftover directory is cut here.
			int num = this.mName.LastIndexOf('\\');
			if (num != -1)
			{
				this.mName = this.mName.Substring(num + 1);
			}
			if (this.mName.Contains(this.string_0))
			{
				this.mName = this.mName.Replace(this.string_0, string.Empty);
			}
		}
	}

	public void GetPathName()
	{
		this.mPath = this.mPath.Replace('\\', '/');
		this.stringBuilder_0.Length = 0;
		this.stringBuilder_0.AppendFormat("{0}/{1}/{2}", AssetManager.string_3, AssetManager.string_2, this.mPath);
		// Url is DownLoadManager.UpdateHost followed by string_3/string_2/relative path.
		this.Url = DownLoadManager.UpdateHost + this.stringBuilder_0.ToString();
		this.Url = this.Url.Replace(Path.DirectorySeparatorChar, '/');
		this.stringBuilder_0.Length = 0;
		// Int32_0 is zero-padded to four digits, for example 7 becomes "0007".
		this.stringBuilder_0.AppendFormat("{0}/{1}/{2}", AssetManager.string_3, this.Int32_0.ToString("D4"), this.mPath);
		this.LocalPath = Path.Combine(Application.persistentDataPath, this.stringBuilder_0.ToString());
		// StringBuilder.Replace changes the builder itself, so mPathName is LocalPath's relative
		// path with string_0 removed.
		this.stringBuilder_0 = this.stringBuilder_0.Replace(this.string_0, string.Empty);
		this.mPathName = Path.Combine(Application.persistentDataPath, this.stringBuilder_0.ToString());
		this.mPathName = this.mPathName.Replace('/', Path.DirectorySeparatorChar);
		// When AssetManager.bool_0 is set, mPathName points under Application.dataPath instead of
		// persistent data.
		if (AssetManager.bool_0)
		{
			string str = this.mPath.Replace(this.string_0, string.Empty).Replace("Assets", string.Empty);
			this.mPathName = Application.dataPath + str;
		}
		this.Uri_0 = new Uri(this.mPathName);
	}

	public override void Init()
	{
		this.GetName();
		this.GetPathName();
	}

	public override bool Load()
	{
		bool result;
		if (this.Boolean_4)
		{
			result = true;
		}
		else
		{
			try
			{
				// A null result returns false and leaves the file alone. Only an exception deletes
				// the local file.
				this.AssetBundle_0 = AssetBundle.CreateFromFile(this.mPathName);
				result = this.AssetBundle_0 != null;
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
		// Loads the asset named after the bundle file, so AssetBundle_0 must already be loaded.
		return this.AssetBundle_0.Load(this.mName);
	}

	public override object LoadAsset(string assetName)
	{
		object result;
		try
		{
			result = this.AssetBundle_0.Load(assetName);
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
		AssetBundle assetBundle = this.AssetBundle_0;
		if (assetBundle != null)
		{
			assetBundle.Unload(unloadAllLoadedObjects);
			// Both references are cleared and unused assets are unloaded so the freed bundle's
			// memory can be reclaimed.
			UnityEngine.Object.Destroy(assetBundle);
			this.AssetBundle_0 = null;
			this.mAsset = null;
			Resources.UnloadUnusedAssets();
		}
	}
}
