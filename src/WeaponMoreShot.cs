using UnityEngine;

/// <summary>
/// Weapon state. Automatic fire while the shoot event lasts: a shot on the start clip and one on
/// each loop clip, then the end clip; an empty magazine, or a shot the last camera follows, stops
/// the fire.
/// </summary>
public class WeaponMoreShot : FSMState<Weapon>
{
    private bool mEnding;

    public WeaponMoreShot(Weapon weapon)
    {
        Owner = weapon;
    }

    public override void Enter(int stateId)
    {
        mEnding = false;
        Owner.PlayAnim(Weapon.WeaponAnimType.DartlenStart, WrapMode.ClampForever, 0f);
        Owner.SetAnimLength(Owner.GetAnimTime(Owner.WeaponData_0.shotStartTime, Weapon.WeaponAnimType.DartlenStart));
        Owner.Shoot();
    }

    public override void Update()
    {
        if (!mEnding && (Owner.EventState_0 != Weapon.EventState.Shoot || Owner.Boolean_3 || Owner.isNeedStopShot))
        {
            mEnding = true;
            Owner.PlayAnim(Weapon.WeaponAnimType.DartleEnd);
            Owner.SetAnimLength(Owner.GetAnimTime(Owner.WeaponData_0.shotEndTime, Weapon.WeaponAnimType.DartleEnd));
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(Owner.WeaponAudioData.shotEndAudio);
        }
        if (!Owner.IsAnimDone())
        {
            return;
        }
        if (!mEnding)
        {
            Owner.PlayAnim(Weapon.WeaponAnimType.Dartle, WrapMode.ClampForever, 0f);
            Owner.SetAnimLength(Owner.GetAnimTime(Owner.WeaponData_0.shotloopTime, Weapon.WeaponAnimType.Dartle));
            Owner.Shoot();
        }
        else if (Owner.Boolean_3)
        {
            SetState(Weapon.LOAD_STATE, WeaponIdle.LeaveSight(Owner));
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
