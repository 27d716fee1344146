using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LevelScratch : GameTest
{
    private readonly ITestOutputHelper output;
    public LevelScratch(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Drive()
    {
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Run(2f);
        LevelData level = DataManager.GetLevelDataList("Region1", LevelData.MissionMode.LevelMode)[0];
        GameManger.Instance.SetLevel(level);
        EngineHost.Run(2f);
        output.WriteLine("scene " + Application.loadedLevelName);
        Input.FeedTouch(new Vector2(100, 100), Vector2.zero, TouchPhase.Began);
        EngineHost.Frame();
        Input.FeedTouch(new Vector2(100, 100), Vector2.zero, TouchPhase.Ended);
        EngineHost.Frame();
        EngineHost.Run(1f);
        output.WriteLine("scene " + Application.loadedLevelName);
        foreach (Exception e in EngineHost.Exceptions) output.WriteLine(e.ToString());
        EngineHost.Exceptions.Clear();
        GameInUIManager.Instance.ClickStartGame();
        EngineHost.Run(3f);
        Animal deer = ListedUnity<Animal>.List.First(a => a.Boolean_6);
        output.WriteLine("animals " + ListedUnity<Animal>.List.Count + " deer at " + deer.Position + " state " + deer.CurrentState);
        GameInUIControl ui = UnityEngine.Object.FindObjectOfType<GameInUIControl>();
        ui.ClickSightButton();
        EngineHost.Run(1f);
        Camera cam = PlayerCamera.Instance.camera;
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        for (int i = 0; i < 600; i++)
        {
            Vector3 sp = cam.WorldToScreenPoint(deer.MiddlePoint);
            Vector2 err = new Vector2(sp.x, sp.y) - centre;
            if (i % 30 == 0) output.WriteLine(i + " err " + err + " z " + sp.z + " deer " + deer.Position + " " + deer.CurrentState);
            if (err.magnitude < 1f && i > 10) break;
            PlayerCamera.Instance.OnTouchInput(err * 0.3f);
            EngineHost.Frame();
        }
        output.WriteLine("weapon state " + GameManger.Instance.Player_0.Weapon_0.Int32_0 + " bullets " + GameManger.Instance.Player_0.Weapon_0.Int32_2);
        ui.ClickShotButton();
        EngineHost.Run(0.1f);
        output.WriteLine("after shot: health " + deer.Single_2 + " " + deer.CurrentState + " shots " + GameManger.Instance.LevelManager_0.PlayerShotCount + " level " + GameManger.Instance.LevelManager_0.CurrentLeveState);
        EngineHost.Run(4f);
        output.WriteLine("later: " + deer.CurrentState + " level " + GameManger.Instance.LevelManager_0.CurrentLeveState + " ui " + GameInUIManager.Instance.State_0 + " coins " + PlayerDataManager.GetCoinsOne());
        foreach (GameObject go in EngineHost.AllObjects()) if (go.activeInHierarchy && go.transform.parent == null) output.WriteLine(go.name);
        foreach (Exception e in EngineHost.Exceptions) output.WriteLine(e.ToString());
    }
}
