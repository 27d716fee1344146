using System;
using UnityEngine;

/// <summary>
/// The daily bonus dialog of the seven-day login reward.
/// </summary>
public class UISevenDayBouns : MonoBehaviour
{
    public void InitDialog(int day)
    {
        throw new NotImplementedException();
    }
}
