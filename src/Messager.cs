using UnityEngine;
using System.Collections.Generic;

// A more generic and powerful Messager system that can broadcast events to non gameobjects.
public static class Messager
{
    // 野兽
    public static System.Action<Animal, System.Collections.Generic.List<Animal.HitResult>,bool>        AnimalHit;
    /// <summary>
    /// Raised by onAnimalKilled. AnimalExited is raised by onAnimalExited and AnimalHit by onAnimalHit.
    /// </summary>
    public static System.Action<Animal>        AnimalKilled;
    public static System.Action<Animal>        AnimalExited;

    /// <summary>
    /// Raised by onEnvironmentHit. LevelTimeEnded is raised by OnLevelTimeEnd.
    /// </summary>
    public static System.Action<RaycastHit>      EnvironmentHit;
    public static System.Action<object>          LevelTimeEnded;


    //关卡管理器
    public static System.Action<LevelManager.LevelState> LevelEnded;
    /// <summary>
    /// Raised by OnWeaponEffect. LevelEnded is raised by OnLevelEnd, RocketStarted by OnStartRocket,
    /// Exploded by OnExplosion and ViewModeSet by SetViewMode.
    /// </summary>
    public static System.Action<Weapon, bool, Vector3> WeaponEffect;
    public static System.Action<Weapon, Vector3> RocketStarted;
    public static System.Action<Vector3, string> Exploded;
    public static System.Action<bool> ViewModeSet;

    /// <summary>
    /// Each relay checks for null first, because a delegate with no subscribers is null and
    /// invoking it would throw.
    /// </summary>
    public static void onAnimalExited(Animal animal)
    {
        if ( AnimalExited != null )
            AnimalExited(animal);
    }

    public static void onAnimalHit(Animal animal, List<Animal.HitResult> results, bool processHit)
    {
        if ( AnimalHit != null )
            AnimalHit(animal, results, processHit);
    }

    public static void onAnimalKilled(Animal animal)
    {
        if ( AnimalKilled != null )
            AnimalKilled(animal);
    }

    //attack environment make missing in bullet trace
    public static void onEnvironmentHit(RaycastHit hit)
    {
        if ( EnvironmentHit != null )
            EnvironmentHit(hit);
    }

    public static void OnExplosion(Vector3 pos, string type)
    {
        if (Exploded != null)
        {
            Exploded(pos, type);
        }
    }

    //关卡管理器
    public static void OnLevelEnd(LevelManager.LevelState state)
    {
        if (LevelEnded != null)
        {
            LevelEnded(state);
        }
    }

    public static void OnLevelTimeEnd(object arg0)
    {
        if ( LevelTimeEnded != null )
            LevelTimeEnded(arg0);
    }

    // 武器攻击
    public static void OnStartRocket(Weapon weapon, Vector3 firePoint)
    {
        if (RocketStarted != null)
        {
            RocketStarted(weapon, firePoint);
        }
    }

    public static void OnWeaponEffect(Weapon weapon,bool isMaterialChange, Vector3 random)
    {
        if (WeaponEffect != null)
        {
            WeaponEffect(weapon, isMaterialChange, random);
        }
    }

    public static void SetViewMode(bool isForward)
    {
        if (ViewModeSet != null)
        {
            ViewModeSet(isForward);
        }
    }
}
