using System;
using UnityEngine;
using Xunit;
public class EconScratch : GameTest
{
    [Fact]
    public void Scratch()
    {
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Frame();
        PlayerDataManager.SetGameHelper(GameHelperManager.HelpState.THERMAL_STATE);
        PlayerDataManager.GetSevenDayReward();
        EngineHost.Run(6f);
        Console.WriteLine("banner: " + string.Join(";", UnityEngine.Advertisements.Advertisement.Shown));
        SingletonUnity<MenuUIManager>.Instance.SetState1(MenuUIManager.UIState.SpecialOfferState);
        EngineHost.CallMethod(GameObject.Find("Item2").GetComponent<ItemClick>(), "OnClick", new object[0]);
        EngineHost.Frame();
        EngineHost.CallMethod(EngineHost.FindLive("UIPackageInfo"), "ClickBuy", new object[0]);
        EngineHost.Frame();
        Console.WriteLine("shotgun " + PlayerDataManager.GetWeaponState("Shotgun01") + " gems " + PlayerDataManager.GetCoinsTwo());
        EngineHost.CallMethod(EngineHost.FindLive("UIBuyPackageOk"), "ClickView", new object[0]);
        EngineHost.Run(1f);
        Console.WriteLine("state " + SingletonUnity<MenuUIManager>.Instance.UIState_0);
        // paid newbie from the tips dialog
        SingletonUnity<MenuUIManager>.Instance.SetState1(MenuUIManager.UIState.MainMenuState);
        SingletonUnity<MenuUIManager>.Instance.OpenDialog(null, null, 7, DataManager.GetPackageDataList()[0]);
        EngineHost.Frame();
        AndroidJavaObject.BillingPays = true;
        EngineHost.CallMethod(EngineHost.FindLive("UISpecilaOfferTipsDialog"), "ClickBuy", new object[0]);
        AndroidJavaObject.BillingPays = false;
        EngineHost.Frame();
        Console.WriteLine("rifle02 " + PlayerDataManager.GetWeaponState("Rifle02") + " cash " + PlayerDataManager.GetCoinsOne() + " tips " + (EngineHost.FindLive("UISpecilaOfferTipsDialog") != null) + " ok " + (EngineHost.FindLive("UIBuyPackageOk") != null));
        foreach (Exception e in EngineHost.Exceptions) Console.WriteLine("EXC " + e);
    }
}
