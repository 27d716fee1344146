/*
 * Declares a plain class whose only constructor is empty.
 */
using UnityEngine;

public class BuildWeapon
{
    public BuildWeapon()
    {
        
    }

}
