using UnityEngine;

public class NearWeaponIn : FSMState<NearWeapon>
{
    public NearWeaponIn(NearWeapon nearWeapon)
    {
        Prop_0 = nearWeapon;
    }

    /// <summary>
    /// Plays StartCounter on entry, so that clip must exist on the Animation.
    /// </summary>
    public override void Enter(int stateId)
    {
        Prop_0.animation.Play("StartCounter");
    }
}
