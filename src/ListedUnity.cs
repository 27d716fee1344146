/*
 * Keeps a static list of live instances for each subclass T. Awake adds an instance and OnDestroy
 * removes it, so overrides must call base; List returns the live list itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListedUnity<T> : MonoBehaviour where T : ListedUnity<T>
{
	static List<T> mAll;

	static ListedUnity ()
	{
		mAll = new List<T> ();
	}

	public virtual void Awake ()
	{
		if (null != mAll) {
			mAll.Add ((T)this);
		}
	}

	public static void Clear ()
	{
		if (null != mAll) {
			mAll.Clear ();
		}
	}
	
	public virtual void OnDestroy ()
	{
		if (null != mAll) {
			mAll.Remove ((T)this);
		}
	}

	public static List<T> List
	{
		get
		{
			return mAll;
		}
	}
}
