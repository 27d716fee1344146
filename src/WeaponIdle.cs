using System;

/// <summary>
/// Weapon state. The weapon held ready: idles and starts shooting, reloading or walking on the player's events.
/// </summary>
public class WeaponIdle : FSMState<Weapon>
{
    public WeaponIdle(Weapon weapon)
    {
        throw new NotImplementedException();
    }
}
