using System;

/// <summary>
/// Weapon state. A single shot.
/// </summary>
public class WeaponOneShot : FSMState<Weapon>
{
    public WeaponOneShot(Weapon weapon)
    {
        throw new NotImplementedException();
    }
}
