using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads weapon models by name from their assets and unloads them again.
/// </summary>
public class WeaponFactroy
{
    private Dictionary<string, AssetBase> loadedAssets = new Dictionary<string, AssetBase>();

    private string currentUse;

    /// <summary>
    /// The model to instantiate; its asset stays loaded until Unload or UnloadCurrentUse.
    /// </summary>
    public GameObject LoadAsset(string weaponName)
    {
        AssetBase assetBase = SingletonDontDestoryUnity<AssetManager>.Instance.GetAsset(weaponName);
        if (assetBase.CanLoad && !assetBase.IsLoaded)
        {
            assetBase.Load();
        }
        this.loadedAssets[weaponName] = assetBase;
        this.currentUse = weaponName;
        return assetBase.LoadAsset(weaponName) as GameObject;
    }

    public void Unload(string weaponName)
    {
        AssetBase assetBase;
        if (this.loadedAssets.TryGetValue(weaponName, out assetBase))
        {
            assetBase.UnLoad(false);
            this.loadedAssets.Remove(weaponName);
        }
    }

    public void UnloadCurrentUse()
    {
        if (this.currentUse != null)
        {
            this.Unload(this.currentUse);
            this.currentUse = null;
        }
    }
}
