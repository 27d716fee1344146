using UnityEngine;
using System.Collections.Generic;

// A more generic and powerful Messager system that can broadcast events to non gameobjects.
public static class Messager
{
    // 野兽
    public static System.Action<Animal, System.Collections.Generic.List<Animal.HitResult>,bool>        action_0;
    /// <summary>
    /// Raised by onAnimalKilled. action_2 is raised by onAnimalExited and action_0 by onAnimalHit.
    /// </summary>
    public static System.Action<Animal>        action_1;
    public static System.Action<Animal>        action_2;

    /// <summary>
    /// Raised by onEnvironmentHit. action_4 is raised by OnLevelTimeEnd.
    /// </summary>
    public static System.Action<RaycastHit>      action_3;
    public static System.Action<object>          action_4;


    //关卡管理器
    public static System.Action<LevelManager.LevelState> action_5;
    /// <summary>
    /// Raised by OnWeaponEffect. action_5 is raised by OnLevelEnd, action_7 by OnStartRocket,
    /// action_8 by OnExplosion and action_9 by SetViewMode.
    /// </summary>
    public static System.Action<Weapon, bool, Vector3> action_6;
    public static System.Action<Weapon, Vector3> action_7;
    public static System.Action<Vector3, string> action_8;
    public static System.Action<bool> action_9;

    /// <summary>
    /// Each relay checks for null first, because a delegate with no subscribers is null and
    /// invoking it would throw.
    /// </summary>
    public static void onAnimalExited(Animal animal)
    {
        if ( action_2 != null )
            action_2(animal);
    }

    public static void onAnimalHit(Animal animal, List<Animal.HitResult> results, bool processHit)
    {
        if ( action_0 != null )
            action_0(animal, results, processHit);
    }

    public static void onAnimalKilled(Animal animal)
    {
        if ( action_1 != null )
            action_1(animal);
    }

    //attack environment make missing in bullet trace
    public static void onEnvironmentHit(RaycastHit hit)
    {
        if ( action_3 != null )
            action_3(hit);
    }

    public static void OnExplosion(Vector3 pos, string type)
    {
        if (action_8 != null)
        {
            action_8(pos, type);
        }
    }

    //关卡管理器
    public static void OnLevelEnd(LevelManager.LevelState state)
    {
        if (action_5 != null)
        {
            action_5(state);
        }
    }

    public static void OnLevelTimeEnd(object arg0)
    {
        if ( action_4 != null )
            action_4(arg0);
    }

    // 武器攻击
    public static void OnStartRocket(Weapon weapon, Vector3 firePoint)
    {
        if (action_7 != null)
        {
            action_7(weapon, firePoint);
        }
    }

    public static void OnWeaponEffect(Weapon weapon,bool isMaterialChange, Vector3 random)
    {
        if (action_6 != null)
        {
            action_6(weapon, isMaterialChange, random);
        }
    }

    public static void SetViewMode(bool isForward)
    {
        if (action_9 != null)
        {
            action_9(isForward);
        }
    }
}
