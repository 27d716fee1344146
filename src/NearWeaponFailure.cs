/*
 * Failed-counter state: entering it plays the FailureCounter clip on the owner's animation.
 */
using UnityEngine;

public class NearWeaponFailure : FSMState<NearWeapon>
{
    public NearWeaponFailure(NearWeapon nearWeapon)
    {
        this.Owner = nearWeapon;
    }

    public override void Enter(int stateId)
    {
        base.Owner.animation.Play("FailureCounter");
    }
}
