using UnityEngine;

public class NearWeaponFailure : FSMState<NearWeapon>
{
    public NearWeaponFailure(NearWeapon nearWeapon)
    {
        this.Prop_0 = nearWeapon;
    }

    /// <summary>
    /// Plays FailureCounter on entry, so that clip must exist on the Animation.
    /// </summary>
    public override void Enter(int stateId)
    {
        base.Prop_0.animation.Play("FailureCounter");
    }
}
