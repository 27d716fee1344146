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
        LevelManager lm = GameManger.Instance.LevelManager_0;
        output.WriteLine("reward parts " + lm.GetLevelReward() + " q " + lm.GetQualityReward() + " h " + lm.GetHeartReward() + " l " + lm.GetLungReward() + " b " + lm.GetBrainReward());
        foreach (Exception e in EngineHost.Exceptions) output.WriteLine(e.ToString());
        foreach (Exception e in EngineHost.Exceptions) output.WriteLine(e.ToString());
        foreach (GameObject go in EngineHost.AllObjects()) if (go.activeInHierarchy && go.transform.parent != null && go.transform.parent.name == "UITopMenu") output.WriteLine("top " + go.name);
    }
}
public class LevelScratch2 : GameTest
{
    private readonly ITestOutputHelper output;
    public LevelScratch2(ITestOutputHelper output) { this.output = output; }

    void Enter()
    {
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Run(2f);
        LevelData level = DataManager.GetLevelDataList("Region1", LevelData.MissionMode.LevelMode)[0];
        GameManger.Instance.SetLevel(level);
        EngineHost.Run(2f);
        Input.FeedTouch(new Vector2(100, 100), Vector2.zero, TouchPhase.Began);
        EngineHost.Frame();
        Input.FeedTouch(new Vector2(100, 100), Vector2.zero, TouchPhase.Ended);
        EngineHost.Run(1f);
        GameInUIManager.Instance.ClickStartGame();
        EngineHost.Run(1f);
    }

    string Animals()
    {
        return string.Join(" | ", ListedUnity<Animal>.List.Select(a => a.AnimalData_0.AnimalName + ":" + a.CurrentState.GetType().Name + "@" + a.Position + " n=" + (a.Node_1 == null ? "-" : a.Node_1.name)));
    }

    [Fact]
    public void Miss()
    {
        Enter();
        output.WriteLine(Animals());
        GameInUIControl ui = UnityEngine.Object.FindObjectOfType<GameInUIControl>();
        PlayerCamera.Instance.OnTouchInput(new Vector2(0, 300));
        EngineHost.Run(0.5f);
        ui.ClickShotButton();
        for (int i = 0; i < 6; i++) { EngineHost.Frame(); output.WriteLine("f" + i + ": " + Animals() + " w " + GameManger.Instance.Player_0.Weapon_0.Int32_0); }
        for (int i = 0; i < 18; i++)
        {
            EngineHost.Run(1f);
            output.WriteLine(i + ": " + Animals() + " level " + GameManger.Instance.LevelManager_0.CurrentLeveState + " ui " + GameInUIManager.Instance.State_0 + " w " + GameManger.Instance.Player_0?.Weapon_0.Int32_0);
        }
        foreach (Exception e in EngineHost.Exceptions) output.WriteLine(e.ToString());
    }

    [Fact]
    public void TimeOut()
    {
        Enter();
        for (int i = 0; i < 14; i++)
        {
            EngineHost.Run(5f);
            output.WriteLine(i + ": " + Animals() + " left " + GameManger.Instance.LevelManager_0.LeftTime + " level " + GameManger.Instance.LevelManager_0.CurrentLeveState + " ui " + GameInUIManager.Instance.State_0);
        }
        foreach (Exception e in EngineHost.Exceptions) output.WriteLine(e.ToString());
    }
}
public class LevelScratch3 : GameTest
{
    private readonly ITestOutputHelper output;
    public LevelScratch3(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Controls()
    {
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Run(2f);
        GameManger.Instance.SetLevel(DataManager.GetLevelDataList("Region1", LevelData.MissionMode.LevelMode)[0]);
        EngineHost.Run(2f);
        Input.FeedTouch(new Vector2(100, 100), Vector2.zero, TouchPhase.Began);
        EngineHost.Frame();
        Input.FeedTouch(new Vector2(100, 100), Vector2.zero, TouchPhase.Ended);
        EngineHost.Run(1f);
        output.WriteLine("preview cam " + PlayerCamera.Instance.transform.position + " state " + PlayerCamera.Instance.currentCameraState + " showcase " + ListedUnity<Animal>.List.Count);
        GameInUIManager.Instance.ClickStartGame();
        EngineHost.Run(2f);
        GameInUIControl ui = UnityEngine.Object.FindObjectOfType<GameInUIControl>();
        Player p = GameManger.Instance.Player_0;
        output.WriteLine("cam " + PlayerCamera.Instance.transform.position + " fov " + PlayerCamera.Instance.Single_3 + " w " + p.Weapon_0.Int32_0);
        ui.ClickRightGoButton();
        EngineHost.Run(2f);
        output.WriteLine("walked cam " + PlayerCamera.Instance.transform.position + " w " + p.Weapon_0.Int32_0);
        ui.ClickRightGoButton();
        EngineHost.Run(1f);
        output.WriteLine("stopped cam " + PlayerCamera.Instance.transform.position + " w " + p.Weapon_0.Int32_0);
        ui.ClickSightButton();
        EngineHost.Run(1f);
        output.WriteLine("sight fov " + PlayerCamera.Instance.Single_3 + " insight " + p.Boolean_4 + " w " + p.Weapon_0.Int32_0);
        ui.ClickShotButton();
        EngineHost.Run(0.2f);
        output.WriteLine("shot bullets " + p.Weapon_0.Int32_2 + " w " + p.Weapon_0.Int32_0 + " insight " + p.Boolean_4);
        EngineHost.Run(3f);
        output.WriteLine("after bolt w " + p.Weapon_0.Int32_0 + " insight " + p.Boolean_4 + " fov " + PlayerCamera.Instance.Single_3);
        ui.ClickLoadButton();
        EngineHost.Run(0.2f);
        output.WriteLine("load w " + p.Weapon_0.Int32_0 + " insight " + p.Boolean_4);
        EngineHost.Run(4f);
        output.WriteLine("loaded bullets " + p.Weapon_0.Int32_2 + " w " + p.Weapon_0.Int32_0 + " insight " + p.Boolean_4);
        ui.ClickPauseButton();
        float left = GameManger.Instance.LevelManager_0.LeftTime;
        EngineHost.Run(2f);
        output.WriteLine("paused " + GameInUIManager.Instance.State_0 + " left " + left + " -> " + GameManger.Instance.LevelManager_0.LeftTime + " ts " + Time.timeScale);
        GameInUIManager.Instance.ReturnPause();
        EngineHost.Run(1f);
        output.WriteLine("resumed " + GameInUIManager.Instance.State_0 + " left " + GameManger.Instance.LevelManager_0.LeftTime);
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Frame();
        output.WriteLine("esc " + GameInUIManager.Instance.State_0);
        GameInUIManager.Instance.GameInPauseExit();
        EngineHost.Run(1f);
        output.WriteLine("exit scene " + Application.loadedLevelName);
        foreach (Exception e in EngineHost.Exceptions) output.WriteLine(e.ToString());
    }
}
