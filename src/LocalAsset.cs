using UnityEngine;
using System.IO;

public class LocalAsset : AssetBase
{
	public UnityEngine.Object Asset
	{
		get{ return mAsset as Object;}
		set{mAsset=value;}
	}

	public LocalAsset ()
	{
	}

	public override bool IsSingle {
		get {
			return true;
		}
	}

	/// <summary>
	/// Builds mName from the file name without extension, drops anything up to the last backslash,
	/// and strips every ZipPrefix. An empty path yields an empty name and logs an error.
	/// </summary>
	public void GetName()
	{
		if(string.IsNullOrEmpty(mPath))
		{
			mName = string.Empty;
			Debug.LogError("Name is Erro!!!!!");
		}
		else
		{
			mName = Path.GetFileNameWithoutExtension(mPath);
			int findMark = mName.LastIndexOf('\\');
			if(findMark != -1)
			{
				mName = mName.Substring(findMark+1);
			}
			
			if(mName.Contains(ZipPrefix))//去掉前缀
			{
				mName = mName.Replace(ZipPrefix,string.Empty);	
			}
		}
	}

	public void GetPathName()
	{
		// Cuts at the first '.', so the path must contain one. Otherwise IndexOf gives -1 and
		// Substring throws.
		mPathName = mPath.Substring(0,mPath.IndexOf('.'));
		mPathName = mPathName.Replace('\\','/');
	}


	public override void Init ()
	{
		GetName ();
		GetPathName ();
	}
	
	public override bool Load ()
	{
		// Loads once and reuses the cached object afterwards; false means Resources has nothing at
		// mPathName.
		if(Asset == null)
		{
			Asset = Resources.Load(mPathName);
		}
		return Asset != null;
	}
	
	public override object LoadAsset ()
	{
		return Asset;
	}

	public override object LoadAsset (string str)
	{
		return Asset;
	}
	
	public override void UnLoad (bool isDestroyObj)
	{
		Asset = null;
		// The reference is dropped first so the unused-asset sweep can free it.
		Resources.UnloadUnusedAssets ();
	}

}
