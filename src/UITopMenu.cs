using System;
using UnityEngine;

/// <summary>
/// The bar over every menu screen (money, diamonds, energy, options) and the dialogs it opens:
/// buy coins, notices, achievement toasts, the in-game buy and pre-over dialogs.
/// </summary>
public class UITopMenu : SingletonUnity<UITopMenu>
{
    public GameObject gameObject_1;

    /// <summary>
    /// The tutorial's step on this bar.
    /// </summary>
    public int nNewbieStep;

    public int int_5;

    public int frameCount;

    public GameObject GameObject_0
    {
        get { throw new NotImplementedException(); }
    }

    /// <summary>
    /// True while no dialog of the bar is open.
    /// </summary>
    public bool Boolean_1
    {
        get { throw new NotImplementedException(); }
    }

    public bool Boolean_2
    {
        get { throw new NotImplementedException(); }
    }

    public void SetEnableOptions(bool enable)
    {
        throw new NotImplementedException();
    }

    public void CloseDialog()
    {
        throw new NotImplementedException();
    }

    public void OpenBuyCoinDialog(int moneyOrDiamond, int lackPrice)
    {
        throw new NotImplementedException();
    }

    public void ShowNotifyTips(int tipsType)
    {
        throw new NotImplementedException();
    }

    public void Toast(AchievementData achievementData, float stayTime)
    {
        throw new NotImplementedException();
    }

    public void ClickGameInBuyDrink()
    {
        throw new NotImplementedException();
    }

    public void ClickGameInBuyBattery()
    {
        throw new NotImplementedException();
    }

    public void ClikcPreOverDialog()
    {
        throw new NotImplementedException();
    }
}
