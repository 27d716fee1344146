using System;
using UnityEngine;

/// <summary>
/// Loads weapon models by name from their assets and unloads them again.
/// </summary>
public class WeaponFactroy
{
    public GameObject LoadAsset(string weaponName)
    {
        throw new NotImplementedException();
    }

    public void Unload(string weaponName)
    {
        throw new NotImplementedException();
    }

    public void UnloadCurrentUse()
    {
        throw new NotImplementedException();
    }
}
