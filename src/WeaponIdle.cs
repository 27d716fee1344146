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
        if (!Owner.IgnoreReticle)
        {
            Owner.PlayAnim(Weapon.WeaponAnimType.Idle, WrapMode.Loop);
            Owner.SetAnimSpeed(Owner.GetIdleSpeed());
        }
    }

    public override void Update()
    {
        switch (Owner.CurrentEventState)
        {
            case Weapon.EventState.Shoot:
                if (Owner.IsMagazineEmpty)
                {
                    SetState(Weapon.LOAD_STATE, LeaveSight(Owner));
                }
                else if (Owner.WeaponData.weaponAction == WeaponData.WeaponAction.Auto)
                {
                    SetState(Weapon.MORESHOT_STATE);
                }
                else
                {
                    SetState(Weapon.ONESHOT_STATE);
                }
                break;
            case Weapon.EventState.Load:
                if (!Owner.IsMagazineFull)
                {
                    SetState(Weapon.LOAD_STATE, LeaveSight(Owner));
                }
                break;
            case Weapon.EventState.WalkOne:
            case Weapon.EventState.WalkTwo:
                // WeaponWalk is entered only with arguments; it gets the walk's event.
                SetState(Weapon.WEAPON_WALK_STATE, Owner.CurrentEventState);
                break;
        }
    }

    /// <summary>
    /// A reload or the bolt takes the player out of the sight; the reason 1 it gives brings him
    /// back after it.
    /// </summary>
    public static int LeaveSight(Weapon weapon)
    {
        if (!weapon.IgnoreReticle)
        {
            return 0;
        }
        weapon.Player.ChangeSightTurnState();
        return 1;
    }
}
