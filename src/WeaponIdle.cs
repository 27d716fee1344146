using UnityEngine;

/// <summary>
/// Weapon state. The weapon held ready: idles and starts shooting, reloading or walking on the player's events.
/// A shot with an empty magazine reloads instead.
/// </summary>
public class WeaponIdle : FSMState<Weapon>
{
    public WeaponIdle(Weapon weapon)
    {
        Owner = weapon;
    }

    public override void Enter(int stateId)
    {
        // In the sight the weapon keeps the pose the player set.
        if (!Owner.Boolean_0)
        {
            Owner.PlayAnim(Weapon.WeaponAnimType.Idle, WrapMode.Loop);
            Owner.SetAnimSpeed(Owner.GetIdleSpeed());
        }
    }

    public override void Update()
    {
        switch (Owner.EventState_0)
        {
            case Weapon.EventState.Shoot:
                if (Owner.Boolean_3)
                {
                    SetState(Weapon.LOAD_STATE, LeaveSight(Owner));
                }
                else if (Owner.WeaponData_0.weaponAction == WeaponData.WeaponAction.Auto)
                {
                    SetState(Weapon.MORESHOT_STATE);
                }
                else
                {
                    SetState(Weapon.ONESHOT_STATE);
                }
                break;
            case Weapon.EventState.Load:
                if (!Owner.Boolean_4)
                {
                    SetState(Weapon.LOAD_STATE, LeaveSight(Owner));
                }
                break;
            case Weapon.EventState.WalkOne:
            case Weapon.EventState.WalkTwo:
                // WeaponWalk is entered only with arguments; it gets the walk's event.
                SetState(Weapon.WEAPON_WALK_STATE, Owner.EventState_0);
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
