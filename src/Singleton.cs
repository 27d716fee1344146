/*
 * Provides three singleton bases. Singleton<T> builds a plain object the first time Instance is
 * read. The two MonoBehaviour bases search the scene for the object of type T and cache it,
 * registering it in Awake and clearing it in OnDestroy. SingletonDontDestoryUnity also keeps its
 * object across scene loads and destroys any later duplicate. SingletonUnity only logs a
 * duplicate.
 */
using System;
using UnityEngine;

public class Singleton<T> where T : class, new()
{
    private static T mInstance;

    public Singleton()
    {
    }

    public static void ClearInstance()
    {
        // The next read of Instance builds a new object.
        mInstance = default(T);
    }

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = Activator.CreateInstance<T>();
            }
            return mInstance;
        }
    }

    public static bool Exists
    {
        get
        {
            // Checks for an instance without creating one, unlike Instance.
            return (mInstance != null);
        }
    }
}

public class SingletonDontDestoryUnity<T> : MonoBehaviour where T : SingletonDontDestoryUnity<T>
{
    private static SingletonDontDestoryUnity<T> mInstance;

    public static T Instance
    {
        get
        {
            // Returns null if no object of type T is in the scene. A found object is cached.
            if (mInstance == null)
            {
                mInstance = (SingletonDontDestoryUnity<T>)FindObjectOfType(typeof(T));
            }
            return (T)mInstance;
        }
    }

    /// <summary>
    /// Set only in Awake and OnDestroy, so an object reached through Instance before its Awake runs
    /// still reads false.
    /// </summary>
    public static bool Exists
    {
        get;
        private set;
    }

    protected virtual void Awake()
    {
        if (mInstance != null && mInstance != this)
        {
            // Destroys the duplicate's whole GameObject, not just this component.
            DestroyImmediate(gameObject);
        }
        else
        {
            mInstance = (SingletonDontDestoryUnity<T>)FindObjectOfType(typeof(T));
            SingletonDontDestoryUnity<T>.Exists = true;
            DontDestroyOnLoad(this);
        }
    }

    protected virtual void OnDestroy()
    {
        // Only the cached object clears the cache, so destroying a duplicate leaves the registered
        // one in place.
        if (mInstance == this)
        {
            SingletonDontDestoryUnity<T>.Exists = false;
            mInstance = null;
        }
    }
}

public class SingletonUnity<T> : MonoBehaviour where T : SingletonUnity<T>
{
    private static SingletonUnity<T> mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = (SingletonUnity<T>)FindObjectOfType(typeof(T));
            }
            return (T)mInstance;
        }
    }

    public static bool Exists
    {
        get;
        private set;
    }

    protected virtual void Awake()
    {
        if (mInstance == null || mInstance == this)
        {
            mInstance = (SingletonUnity<T>)FindObjectOfType(typeof(T));
            SingletonUnity<T>.Exists = true;
        }
        else if (mInstance != this)
        {
            // The duplicate stays alive, and mInstance keeps the first object.
            Debug.LogError("two instance " + typeof(T).ToString() + "ERRO!!!");
        }
    }

    protected virtual void OnDestroy()
    {
        if (mInstance == this)
        {
            SingletonUnity<T>.Exists = false;
            mInstance = null;
        }
    }
}
