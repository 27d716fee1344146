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
        Prop_0 = weapon;
    }

    public override void Enter(int stateId)
    {
        mEnding = false;
        Prop_0.PlayAnim(Weapon.WeaponAnimType.DartlenStart, WrapMode.ClampForever, 0f);
        Prop_0.SetAnimLength(Prop_0.GetAnimTime(Prop_0.WeaponData_0.shotStartTime, Weapon.WeaponAnimType.DartlenStart));
        Prop_0.Shoot();
    }

    public override void Update()
    {
        if (!mEnding && (Prop_0.EventState_0 != Weapon.EventState.Shoot || Prop_0.Boolean_3 || Prop_0.isNeedStopShot))
        {
            mEnding = true;
            Prop_0.PlayAnim(Weapon.WeaponAnimType.DartleEnd);
            Prop_0.SetAnimLength(Prop_0.GetAnimTime(Prop_0.WeaponData_0.shotEndTime, Weapon.WeaponAnimType.DartleEnd));
            SingletonDontDestoryUnity<AudioManager>.Prop_0.PlaySound(Prop_0.WeaponAudioData.shotEndAudio);
        }
        if (!Prop_0.IsAnimDone())
        {
            return;
        }
        if (!mEnding)
        {
            Prop_0.PlayAnim(Weapon.WeaponAnimType.Dartle, WrapMode.ClampForever, 0f);
            Prop_0.SetAnimLength(Prop_0.GetAnimTime(Prop_0.WeaponData_0.shotloopTime, Weapon.WeaponAnimType.Dartle));
            Prop_0.Shoot();
        }
        else if (Prop_0.Boolean_3)
        {
            SetState(Weapon.LOAD_STATE, WeaponIdle.LeaveSight(Prop_0));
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
