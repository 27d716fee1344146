using System;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    private MenuUIManager Boot()
    {
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Frame();
        PlayerDataManager.SetGameHelper(GameHelperManager.HelpState.THERMAL_STATE);
        PlayerDataManager.GetSevenDayReward();
        EngineHost.Run(6f);
        return SingletonUnity<MenuUIManager>.Instance;
    }

    private void Call(string type, string method, params object[] args)
    {
        EngineHost.CallMethod(EngineHost.FindLive(type), method, args);
        EngineHost.Frame();
    }

    [Fact]
    public void Dbg()
    {
        Boot();
        Singleton<ImportUpdateManager>.Instance.AddWeaponInfo("Rifle01", 0, "X", 0);
        Restart();
        Boot();
        foreach (GameObject go in EngineHost.AllObjects()) if (go.name.Contains("ImportTime")) Console.WriteLine("before obj " + go.name + " comps " + go.GetComponents<Component>().Length + " active " + go.activeInHierarchy+ " id " + go.GetHashCode());
        GameObject d = EngineHost.FindLive("ImportTimeOkDialog").gameObject;
        Call("ImportTimeOkDialog", "ClickYes");
        EngineHost.Run(1f);
        Console.WriteLine("destroyed? " + (d == null) + " parent " + (d.transform.parent == null ? "none" : d.transform.parent.name));
        foreach (GameObject go in EngineHost.AllObjects()) if (go.name.Contains("ImportTime")) Console.WriteLine("after obj " + go.name + " comps " + go.GetComponents<Component>().Length + " active " + go.activeInHierarchy+ " id " + go.GetHashCode());
    }
}
