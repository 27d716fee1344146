/*
 * Pools prefab instances loaded from Resources so effects and bullets can be reused instead of
 * instantiated each time. Each path maps once to its loaded prefab, and each prefab keys two
 * lists: instances handed out and idle instances. ActiveGameObject takes an idle instance or makes
 * a new one and records it as handed out. DeactiveGameObject, called directly or through Destory's
 * delayed coroutine, moves it back to idle or destroys it once the idle list is full. Awake
 * preloads effects for the player's current weapon, and DestroyGameObject destroys every tracked
 * instance and forgets all prefabs.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 对象池管理
/// </summary>
public class PoolManager : SingletonUnity<PoolManager>
{
    /// <summary>
    /// key：路径
    /// Value：GameObject
    /// </summary>
    Dictionary<string, GameObject> pathObjDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// 已激活对象
    /// key:预制体
    /// value:GameObject
    /// </summary>
    Dictionary<GameObject, List<GameObject>> activeObjPoolDic = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// 未激活对象
    /// key:预制体
    /// value:GameObject
    /// </summary>
    Dictionary<GameObject, List<GameObject>> deactiveObjPoolDic = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// Cap on idle instances kept per prefab; with 10 already idle, the next returned instance is
    /// destroyed instead of pooled.
    /// </summary>
    int maxNums = 10;

    public GameObject ActiveGameObject(string path)
    {
        GameObject asset = null;
        // Each path is loaded from Resources only once; later calls reuse the cached prefab, which
        // is the key for both instance lists.
        if (!pathObjDic.TryGetValue(path, out asset))
        {
            asset = Resources.Load(path) as GameObject;
            pathObjDic.Add(path, asset);
        }

        if (!deactiveObjPoolDic.ContainsKey(asset))
        {
            deactiveObjPoolDic.Add(asset, new List<GameObject>());
        }

        List<GameObject> disObjList = deactiveObjPoolDic[asset];
        GameObject obj = null;

        // Takes idle entries from the front; an entry already destroyed compares equal to null
        // under Unity's overloaded ==, so the loop drops it and tries the next, stopping once a
        // live one is found.
        while (disObjList.Count > 0)
        {
            if (obj != null)
            {
                break;
            }

            obj = disObjList[0];
            disObjList.RemoveAt(0);
        }

        // No live idle instance was found, so a new one is made; like reused ones it is handed
        // back inactive and the caller must activate it.
        if (obj == null)
        {
            obj = GameObject.Instantiate(asset) as GameObject;
            obj.SetActiveRecursively(false);
        }

        if (obj == null)
        {
            return null;
        }

        if (!activeObjPoolDic.ContainsKey(asset))
        {
            activeObjPoolDic.Add(asset, new List<GameObject>());
        }

        // Recording the instance here is what lets DeactiveGameObject find and return it later.
        activeObjPoolDic[asset].Add(obj);

        return obj;
    }

    protected override void Awake()
    {
        base.Awake();
        // Preloading runs in Awake, so the weapon and performance data it reads must already be
        // available then.
        InitLoad();
    }

    public void DeactiveGameObject(string path, GameObject obj)
    {
        GameObject asset = null;

        // Paths never loaded, and objects not in that prefab's handed-out list, are ignored and
        // left neither pooled nor destroyed.
        if (pathObjDic.TryGetValue(path, out asset))
        {
            if (!activeObjPoolDic.ContainsKey(asset))
            {
                activeObjPoolDic.Add(asset, new List<GameObject>());
            }

            List<GameObject> actObjList = activeObjPoolDic[asset];

            if (!deactiveObjPoolDic.ContainsKey(asset))
            {
                deactiveObjPoolDic.Add(asset, new List<GameObject>());
            }

            List<GameObject> disObjList = deactiveObjPoolDic[asset];

            for (int i = 0; i < actObjList.Count; i++)
            {
                if (actObjList[i] == obj)
                {
                    actObjList.RemoveAt(i);
                    obj.SetActiveRecursively(false);
                    // Detaching from any parent keeps the pooled instance from being destroyed
                    // along with its former parent.
                    obj.transform.parent = null;

                    if (disObjList.Count >= maxNums)
                    {
                        GameObject.Destroy(obj);
                        obj = null;
                    }
                    else
                    {
                        disObjList.Add(obj);
                    }

                    break;
                }
            }
        }
    }

    public void Destory(GameObject go, string perFab, float delay = 0.0f)
    {
        // A zero or negative delay returns the object at once; otherwise a coroutine returns it
        // later, and stopping coroutines in DestroyGameObject or OnDestroy cancels any pending
        // return.
        if (delay <= 0)
        {
            DeactiveGameObject(perFab, go);
            return;
        }

        StartCoroutine(WaitTime(go, perFab, delay));
    }

    public void DestroyGameObject()
    {
        // Destroys every instance in both lists, skipping entries already destroyed.
        foreach (KeyValuePair<GameObject, List<GameObject>> item in activeObjPoolDic)
        {
            List<GameObject> itemList = item.Value;

            if (null != itemList)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i] != null)
                    {
                        GameObject.Destroy(itemList[i]);
                    }
                }
            }
        }

        foreach (KeyValuePair<GameObject, List<GameObject>> item in deactiveObjPoolDic)
        {
            List<GameObject> itemList = item.Value;
            if (null != itemList)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i] != null)
                    {
                        GameObject.Destroy(itemList[i]);
                    }
                }
            }
        }

        StopAllCoroutines();
        activeObjPoolDic.Clear();
        deactiveObjPoolDic.Clear();
        // Clearing the path cache drops this pool's references to the prefabs so
        // UnloadUnusedAssets can free them.
        pathObjDic.Clear();

        Resources.UnloadUnusedAssets();
    }

    public void InitLoad()
    {
        WeaponData weaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon()).CurrentData;
        string weaponFire = "WeaponFire/" + weaponData.weaponfireName;

        // Low performance preloads three muzzle-fire instances only; Medium and Hight also preload
        // one gunshot and one bullet prefab chosen by weapon type, with the rifle pair as the
        // default. Any level not listed preloads nothing.
        switch (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel())
        {
            case PerformanceManager.PerformanceLevel.Low:

                SingletonUnity<PoolManager>.Instance.PreLoadGameObject(weaponFire, 3);
                break;
            case PerformanceManager.PerformanceLevel.Medium:
            case PerformanceManager.PerformanceLevel.Hight:

                switch (weaponData.weaponType)
                {
                    case WeaponData.WeaponType.Shotgun:
                        SingletonUnity<PoolManager>.Instance.PreLoadGameObject("WeaponBullets/Gunshoot_Shotgun", 1);
                        SingletonUnity<PoolManager>.Instance.PreLoadGameObject("WeaponBullets/Bullet_ball", 1);
                        break;
                    case WeaponData.WeaponType.Pistol:
                        SingletonUnity<PoolManager>.Instance.PreLoadGameObject("WeaponBullets/Gunshoot_Pistol", 1);
                        SingletonUnity<PoolManager>.Instance.PreLoadGameObject("WeaponBullets/Bullet_pistol", 1);
                        break;
                    default:
                        SingletonUnity<PoolManager>.Instance.PreLoadGameObject("WeaponBullets/Gunshoot_Rifle", 1);
                        SingletonUnity<PoolManager>.Instance.PreLoadGameObject("WeaponBullets/Bullet", 1);
                        break;
                }

                SingletonUnity<PoolManager>.Instance.PreLoadGameObject(weaponFire, 3);

                break;
        }
    }

    protected override void OnDestroy()
    {
        StopAllCoroutines();
        activeObjPoolDic.Clear();
        deactiveObjPoolDic.Clear();
        pathObjDic.Clear();

        // Unlike DestroyGameObject, the instances themselves are not destroyed here; only the
        // pool's bookkeeping is dropped.
        Resources.UnloadUnusedAssets();
    }

    public void PreLoadGameObject(string path, int nums)
    {
        GameObject asset = null;

        if (!pathObjDic.TryGetValue(path, out asset))
        {
            asset = Resources.Load(path) as GameObject;
            pathObjDic.Add(path, asset);
        }

        if (!deactiveObjPoolDic.ContainsKey(asset))
        {
            deactiveObjPoolDic.Add(asset, new List<GameObject>());
        }

        List<GameObject> pool = deactiveObjPoolDic[asset];

        // Adds nums new inactive instances to whatever is already idle; the maxNums cap is not
        // applied here, so preloading can exceed it.
        for (int i = 0; i < nums; i++)
        {
            GameObject obj = GameObject.Instantiate(asset) as GameObject;
            obj.SetActiveRecursively(false);

            pool.Add(obj);
        }
    }

    IEnumerator WaitTime(GameObject go, string perFab, float delay)
    {
        // Waits in scaled game time, since WaitForSeconds follows Time.timeScale.
        yield return new WaitForSeconds(delay);

        DeactiveGameObject(perFab, go);
    }
}
