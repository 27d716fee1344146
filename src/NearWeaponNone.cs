/// <summary>
/// Out state with no Enter or Update of its own; it only stores its owner.
/// </summary>
public class NearWeaponNone : FSMState<NearWeapon>
{
    public NearWeaponNone(NearWeapon nearWeapon)
    {
        this.Owner = nearWeapon;
    }
}
