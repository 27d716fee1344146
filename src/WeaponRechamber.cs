using System;

/// <summary>
/// Weapon state. Working the bolt after a shot before the weapon is ready again.
/// </summary>
public class WeaponRechamber : FSMState<Weapon>
{
    public WeaponRechamber(Weapon weapon)
    {
        throw new NotImplementedException();
    }
}
