using System;

/// <summary>
/// Weapon state. Automatic fire while the shoot event lasts.
/// </summary>
public class WeaponMoreShot : FSMState<Weapon>
{
    public WeaponMoreShot(Weapon weapon)
    {
        throw new NotImplementedException();
    }
}
