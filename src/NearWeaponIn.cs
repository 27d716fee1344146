/*
 * Approach state: entering it plays the StartCounter clip on the owner's animation.
 */
using UnityEngine;

public class NearWeaponIn : FSMState<NearWeapon>
{
    public NearWeaponIn(NearWeapon nearWeapon)
    {
        Owner = nearWeapon;
    }

    public override void Enter(int stateId)
    {
        Owner.animation.Play("StartCounter");
    }
}
