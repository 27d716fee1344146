using UnityEngine;

/// <summary>
/// Weapon state. Putting the weapon away, to throw a grenade or put on night vision. args are the
/// time it takes, then what follows (1 the grenade, 2 the night vision, none: the weapon stays
/// put away) and 1 when the player was in the sight, which the next state hands back.
/// </summary>
public class WeaponOut : FSMState<Weapon>
{
    private float mTime;
    private float mDelayTime;
    private int mNext;
    private int mSighted;

    public WeaponOut(Weapon weapon)
    {
        Owner = weapon;
    }

    public override void Enter(int stateId, params object[] args)
    {
        mTime = 0f;
        mDelayTime = (float)args[0];
        mNext = args.Length > 1 ? (int)args[1] : 0;
        mSighted = args.Length > 2 ? (int)args[2] : 0;
        Owner.RewindAnim(Weapon.WeaponAnimType.TakeOut);
    }

    /// <summary>
    /// The night vision's clip lasts the vision's animTime, and the weapon comes back over the
    /// time it took to put away.
    /// </summary>
    public override void Update()
    {
        mTime += Time.deltaTime;
        if (mTime < mDelayTime)
        {
            return;
        }
        if (mNext == 1)
        {
            SetState(Weapon.THROW_GRENADE_STATE, mSighted);
        }
        else if (mNext == 2)
        {
            SetState(Weapon.NIGHT_VISION_USE, mSighted, Owner.VisionWeaponData.animTime, mDelayTime);
        }
        else
        {
            SetState(Weapon.NONE_STATE);
        }
    }
}
