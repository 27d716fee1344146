using System;

/// <summary>
/// Weapon state the weapon starts in.
/// </summary>
public class WeaponNone : FSMState<Weapon>
{
    public WeaponNone(Weapon weapon)
    {
        throw new NotImplementedException();
    }
}
