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
        Owner.SetAnimLength(Owner.GetAnimTime(Owner.WeaponData.shotfireTime, Weapon.WeaponAnimType.Shoot));
        if (Owner.WeaponType == WeaponData.WeaponType.Rocket)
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
        if (Owner.IsMagazineEmpty || Owner.IsNoAuto)
        {
            SetState(Owner.IsMagazineEmpty ? Weapon.LOAD_STATE : Weapon.RECHAMBER_STATE, WeaponIdle.LeaveSight(Owner));
        }
        else if (Owner.CurrentEventState == Weapon.EventState.WalkOne || Owner.CurrentEventState == Weapon.EventState.WalkTwo)
        {
            SetState(Weapon.WEAPON_WALK_STATE, Owner.CurrentEventState);
        }
        else
        {
            SetState(Weapon.IDLE_STATE);
        }
    }
}
