/// <summary>
/// Weapon state the weapon starts in: put away until the player takes it up.
/// </summary>
public class WeaponNone : FSMState<Weapon>
{
    public WeaponNone(Weapon weapon)
    {
        Owner = weapon;
    }

    public override void Update()
    {
        if (Owner.CurrentEventState == Weapon.EventState.WeaponIn)
        {
            SetState(Weapon.WEAPON_IN_STATE);
        }
    }
}
