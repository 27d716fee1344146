using UnityEngine;

/// <summary>
/// Weapon state. The weapon held ready: idles and starts shooting, reloading or walking on the player's events.
/// A shot with an empty magazine reloads instead.
/// </summary>
public class WeaponIdle : FSMState<Weapon>
{
    public WeaponIdle(Weapon weapon)
    {
        Prop_0 = weapon;
    }

    public override void Enter(int stateId)
    {
        // In the sight the weapon keeps the pose the player set.
        if (!Prop_0.Boolean_0)
        {
            Prop_0.PlayAnim(Weapon.WeaponAnimType.Idle, WrapMode.Loop);
            Prop_0.SetAnimSpeed(Prop_0.GetIdleSpeed());
        }
    }

    public override void Update()
    {
        switch (Prop_0.EventState_0)
        {
            case Weapon.EventState.Shoot:
                if (Prop_0.Boolean_3)
                {
                    SetState(Weapon.LOAD_STATE, LeaveSight(Prop_0));
                }
                else if (Prop_0.WeaponData_0.weaponAction == WeaponData.WeaponAction.Auto)
                {
                    SetState(Weapon.MORESHOT_STATE);
                }
                else
                {
                    SetState(Weapon.ONESHOT_STATE);
                }
                break;
            case Weapon.EventState.Load:
                if (!Prop_0.Boolean_4)
                {
                    SetState(Weapon.LOAD_STATE, LeaveSight(Prop_0));
                }
                break;
            case Weapon.EventState.WalkOne:
            case Weapon.EventState.WalkTwo:
                // WeaponWalk is entered only with arguments; it gets the walk's event.
                SetState(Weapon.WEAPON_WALK_STATE, Prop_0.EventState_0);
                break;
        }
    }

    /// <summary>
    /// A reload or the bolt takes the player out of the sight; the reason 1 it gives brings him
    /// back after it.
    /// </summary>
    public static int LeaveSight(Weapon weapon)
    {
        if (!weapon.Boolean_0)
        {
            return 0;
        }
        weapon.Player_0.ChangeSightTurnState();
        return 1;
    }
}
