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
        Owner.SetAnimLength(Owner.GetAnimTime(Owner.WeaponData.shotStartTime, Weapon.WeaponAnimType.DartlenStart));
        Owner.Shoot();
    }

    public override void Update()
    {
        if (!mEnding && (Owner.CurrentEventState != Weapon.EventState.Shoot || Owner.IsMagazineEmpty || Owner.isNeedStopShot))
        {
            mEnding = true;
            Owner.PlayAnim(Weapon.WeaponAnimType.DartleEnd);
            Owner.SetAnimLength(Owner.GetAnimTime(Owner.WeaponData.shotEndTime, Weapon.WeaponAnimType.DartleEnd));
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(Owner.WeaponAudioData.shotEndAudio);
        }
        if (!Owner.IsAnimDone())
        {
            return;
        }
        if (!mEnding)
        {
            Owner.PlayAnim(Weapon.WeaponAnimType.Dartle, WrapMode.ClampForever, 0f);
            Owner.SetAnimLength(Owner.GetAnimTime(Owner.WeaponData.shotloopTime, Weapon.WeaponAnimType.Dartle));
            Owner.Shoot();
        }
        else if (Owner.IsMagazineEmpty)
        {
            SetState(Weapon.LOAD_STATE, WeaponIdle.LeaveSight(Owner));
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
