using System;

/// <summary>
/// Weapon state. Putting the weapon away, to throw a grenade or put on night vision.
/// </summary>
public class WeaponOut : FSMState<Weapon>
{
    public WeaponOut(Weapon weapon)
    {
        throw new NotImplementedException();
    }
}
