using System;
using UnityEngine;

/// <summary>
/// One package of the special offers list; a tap opens the package's info screen.
/// </summary>
public class ItemClick : MonoBehaviour
{
    public void InitItem(PackageData packageData)
    {
        throw new NotImplementedException();
    }
}
