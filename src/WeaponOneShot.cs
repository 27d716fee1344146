using UnityEngine;

/// <summary>
/// Weapon state. A single shot. A bolt action then works the bolt, out of the sight and back; an
/// empty magazine is reloaded.
/// </summary>
public class WeaponOneShot : FSMState<Weapon>
{
    public WeaponOneShot(Weapon weapon)
    {
        Prop_0 = weapon;
    }

    public override void Enter(int stateId)
    {
        Prop_0.PlayAnim(Weapon.WeaponAnimType.Shoot, WrapMode.ClampForever, 0f);
        Prop_0.SetAnimLength(Prop_0.GetAnimTime(Prop_0.WeaponData_0.shotfireTime, Weapon.WeaponAnimType.Shoot));
        if (Prop_0.WeaponType_0 == WeaponData.WeaponType.Rocket)
        {
            Prop_0.SpecialShoot();
        }
        else
        {
            Prop_0.Shoot();
        }
    }

    public override void Update()
    {
        if (!Prop_0.IsAnimDone())
        {
            return;
        }
        if (Prop_0.Boolean_3 || Prop_0.Boolean_2)
        {
            SetState(Prop_0.Boolean_3 ? Weapon.LOAD_STATE : Weapon.RECHAMBER_STATE, WeaponIdle.LeaveSight(Prop_0));
        }
        else if (Prop_0.EventState_0 == Weapon.EventState.WalkOne || Prop_0.EventState_0 == Weapon.EventState.WalkTwo)
        {
            SetState(Weapon.WEAPON_WALK_STATE, Prop_0.EventState_0);
        }
        else
        {
            SetState(Weapon.IDLE_STATE);
        }
    }
}
