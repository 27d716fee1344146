using System;

/// <summary>
/// Weapon state. Taking the weapon back up after it was put away.
/// </summary>
public class WeaponIn : FSMState<Weapon>
{
    public WeaponIn(Weapon weapon)
    {
        throw new NotImplementedException();
    }
}
