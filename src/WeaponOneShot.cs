using UnityEngine;

/// <summary>
/// Weapon state. A single shot. A bolt action then works the bolt, out of the sight and back; an
/// empty magazine is reloaded.
/// </summary>
public class WeaponOneShot : FSMState<Weapon>
{
    public WeaponOneShot(Weapon weapon)
    {
        Owner = weapon;
    }

    public override void Enter(int stateId)
    {
        Owner.PlayAnim(Weapon.WeaponAnimType.Shoot, WrapMode.ClampForever, 0f);
        Owner.SetAnimLength(Owner.GetAnimTime(Owner.WeaponData_0.shotfireTime, Weapon.WeaponAnimType.Shoot));
        if (Owner.WeaponType_0 == WeaponData.WeaponType.Rocket)
        {
            Owner.SpecialShoot();
        }
        else
        {
            Owner.Shoot();
        }
    }

    public override void Update()
    {
        if (!Owner.IsAnimDone())
        {
            return;
        }
        if (Owner.Boolean_3 || Owner.Boolean_2)
        {
            SetState(Owner.Boolean_3 ? Weapon.LOAD_STATE : Weapon.RECHAMBER_STATE, WeaponIdle.LeaveSight(Owner));
        }
        else if (Owner.EventState_0 == Weapon.EventState.WalkOne || Owner.EventState_0 == Weapon.EventState.WalkTwo)
        {
            SetState(Weapon.WEAPON_WALK_STATE, Owner.EventState_0);
        }
        else
        {
            SetState(Weapon.IDLE_STATE);
        }
    }
}
