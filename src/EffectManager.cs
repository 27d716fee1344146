/*
 * Each handler fetches a GameObject from PoolManager by a path key, places and activates it, and
 * hands it back to the pool after a delay through RecyleObject with the same key. Start subscribes
 * the five handlers to Messager events and runs Init; OnDestroy removes the same five. Hit and
 * muzzle effects check the performance level on every call. Rocket and explosion effects and the
 * flee broadcast run at any level.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays pooled hit, muzzle, rocket and explosion effects in answer to Messager events; most are
/// skipped below the Medium performance level.
/// </summary>
public class EffectManager : SingletonUnity<EffectManager>
{
    /// <summary>
    /// Maps a collider tag to the pool key of its impact effect; tags missing here fall back to the
    /// ground impact.
    /// </summary>
    private Dictionary<string, string> HitDic = new Dictionary<string, string>();
    private string[] Hitdiclist = new string[] { "Untagged", "Water", "Stone", "Sand", "Grassland" };

    /// <summary>
    /// The most recent muzzle effect, kept so a first-person switch can return it to the pool at
    /// once.
    /// </summary>
    GameObject LastWeaponEffect;
    // Use this for initialization
    private void Init()
    {
        HitDic.Add("Untagged", "Environment/groundImpact");
        HitDic.Add("Water", "Environment/water_bullet_impact");
        // One ground impact is preloaded only at Medium or higher, the same levels at which
        // impacts are shown.
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() >= PerformanceManager.PerformanceLevel.Medium)
        {
            SingletonUnity<PoolManager>.Instance.PreLoadGameObject(HitDic["Untagged"], 1);
        }
    }

    void Start()
    {
        Messager.AnimalHit += onAnimalHit;
        Messager.EnvironmentHit += onEnvironmentHit;
        Messager.WeaponEffect += OnWeaponEffect;
        Messager.RocketStarted += OnStartRocket;
        Messager.Exploded += OnExplosion;
        Init();
    }

        public void onAnimalHit(Animal animal, List<Animal.HitResult> hitResults, bool speedUp)
        {
            if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() >= PerformanceManager.PerformanceLevel.Medium)
            {
                if (hitResults != null)
                {
                    int i;
                    Vector3 HitPoint;
                    // One blood effect is shown per call, at a point chosen from all the hit
                    // results.
                    HitPoint = Animal.GetShowBloodHitPoint(hitResults);
                    string effectName = "AnimalHitFx/Blood_FX";
                    GameObject obj = SingletonUnity<PoolManager>.Instance.ActiveGameObject(effectName);
                    if (obj != null)
                    {
                        obj.transform.position = HitPoint;
                        // Forward points from the hit point toward the player camera, so the blood
                        // faces the viewer.
                        obj.transform.forward = SingletonUnity<PlayerCamera>.Instance.transform.position - HitPoint;
                        obj.SetActiveRecursively(true);
                        ParticleSystem[] pss = obj.GetComponentsInChildren<ParticleSystem>();
                        // Playback speed is set in both branches, so an object handed out again
                        // keeps no speed from an earlier use.
                        if (speedUp)
                        {
                            for (i = 0; i < pss.Length; i++)
                            {
                                pss[i].playbackSpeed = 6;
                            }
                        }
                        else
                        {
                            for (i = 0; i < pss.Length; i++)
                            {
                                pss[i].playbackSpeed = 1;
                            }
                        }
                        RecyleObject(0.7f, obj, effectName);
                    }
                }
            }
       }

       public void onEnvironmentHit(RaycastHit hit)
        {
            if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() >= PerformanceManager.PerformanceLevel.Medium)
            {
                string EffectName = null;
                string tag = hit.collider.gameObject.tag;
                // Tags without an entry, such as Stone, Sand or Grassland, use the ground impact.
                if (!HitDic.TryGetValue(tag, out EffectName))
                {
                    EffectName = "Environment/groundImpact";
                }
                GameObject obj = SingletonUnity<PoolManager>.Instance.ActiveGameObject(EffectName);
                if (obj != null)
                {
                    // The effect is raised 0.05 units above the surface point.
                    obj.transform.position = hit.point + Vector3.up * 0.05f;
                    obj.SetActiveRecursively(true);
                    RecyleObject(0.7f, obj, EffectName);
                }

            }
        }

    public void OnExplosion(Vector3 pos, string name)
    {

        // Stops the launch sound started in OnStartRocket before the explosion plays.
        SingletonDontDestoryUnity<AudioManager>.Instance.Stop(AudioManager.HandedWeapon_Boom);
            GameObject obj = SingletonUnity<PoolManager>.Instance.ActiveGameObject(name);
            if (obj != null)
            {
                obj.transform.position = pos;
                obj.SetActiveRecursively(true);
                // Explosions are returned after 2 seconds, longer than the 0.7 seconds used for
                // hits and muzzle flashes. The impact sound plays only when the pool supplied an
                // object.
                RecyleObject(2f, obj, name);
                SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.GrenadeTouch);
            }

        // Every animal is told to flee even when no effect object was available.
        SetFlee();
    }

    public void OnStartRocket(Weapon weapon,Vector3 endPos)
    {
        string effectName = "WeaponBullets/rocket";
        GameObject obj = SingletonUnity<PoolManager>.Instance.ActiveGameObject(effectName);
        if (obj != null)
        {
            // The rocket is parented to the weapon's bullet transform with zero local position and
            // rotation. RocketControl then gets the world start and end points; no return delay is
            // scheduled here.
            obj.transform.parent = weapon.BulletTransform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.SetActiveRecursively(true);
            obj.GetComponent<RocketControl>().Init(weapon, weapon.BulletTransform.position, endPos);
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.HandedWeapon_Boom);
        }
    }
    public void OnWeaponEffect(Weapon weapon, bool firstPerson, Vector3 hitPos)
        {
            if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() >= PerformanceManager.PerformanceLevel.Medium)
            {
                string effectName = "WeaponFire/" + weapon.WeaponData.weaponfireName;
                // In first person the last muzzle effect is returned at once with delay 0, the
                // stored reference is cleared and no new effect is spawned.
                if (firstPerson)
                {
                    if (LastWeaponEffect != null)
                        RecyleObject(0, LastWeaponEffect, effectName);
                    LastWeaponEffect = null;
                    return;
                }
                if (weapon.IgnoreReticle && weapon.SightType != Sight.SightType.Normal)//没回复原状前不会开枪
                {
                    return;
                }
                GameObject obj = SingletonUnity<PoolManager>.Instance.ActiveGameObject(effectName);
                if (obj != null)
                {
                    obj.transform.parent = weapon.BulletTransform;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localEulerAngles = Vector3.zero;
                    obj.SetActiveRecursively(true);
                    // The effect is stored before its 0.7-second return is scheduled, so a later
                    // first-person call can recycle it sooner.
                    LastWeaponEffect = obj;
                    RecyleObject(0.7f, obj, effectName);
                }
            }
        }
    /// <summary>
    /// The key must be the one used to fetch the object, so the object goes back to the matching
    /// pool.
    /// </summary>
    private void RecyleObject(float time, GameObject go, string key)
    {
        SingletonUnity<PoolManager>.Instance.Destory(go, key, time);
    }
    /// <summary>
    /// Sends the flee message, with no arguments, to every animal in the shared list.
    /// </summary>
    private void SetFlee()
    {
        List<Animal> list = ListedUnity<Animal>.List;
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Notify((int)Animal.MessageID.EventID_Flee, null);
        }
    }
    /// <summary>
    /// Unsubscribes the same handlers Start added, so Messager no longer calls into this destroyed
    /// object.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        Messager.AnimalHit -= onAnimalHit;
        Messager.EnvironmentHit -= onEnvironmentHit;
        Messager.WeaponEffect -= OnWeaponEffect;
        Messager.RocketStarted -= OnStartRocket;
        Messager.Exploded -= OnExplosion;
    }
}
