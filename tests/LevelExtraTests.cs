// Jobs L6 to L10: the props, the charging animal, the kill cam, the wave and motion modes and the tutorial,
// and the rocket's shot of L2, driven through the in-game UI's handlers and the time run as the player runs it.
using System.Linq;
using System.Threading;
using UnityEngine;
using UpdateHost;
using Xunit;

public class LevelExtraTests : GameTest
{
    private GameInUIControl ui;

    /// <summary>Accepts a mission (past the first lessons unless new) and starts the hunt, with the weapon given
    /// owned and equipped (its model downloaded first when it is not local).</summary>
    private void Hunt(string region, LevelData.MissionMode mode, int mission, bool newPlayer = false, string weapon = null)
    {
        Assert.True(EngineHost.Start("Main"));
        if (!newPlayer)
        {
            PlayerDataManager.SetGameHelper(GameHelperManager.HelpState.THERMAL_STATE);
            PlayerDataManager.SetHelpUseEnergy();
        }
        EngineHost.Run(1f);
        if (weapon != null)
        {
            PlayerDataManager.SaveWeaponState(weapon, 1L);
            PlayerDataManager.SetCurrentUseWeapon(weapon);
            string model = DataManager.GetWeaponTableData(weapon).CurrentData.weaponName;
            for (int i = 0; i < 500 && !SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(model); i++)
            {
                EngineHost.Frame();
                Thread.Sleep(10);
            }
        }
        GameManger.Instance.SetLevel(DataManager.GetLevelDataList(region, mode)[mission]);
        EngineHost.Run(2f);
        Tap();
        EngineHost.Run(0.5f);
        GameInUIManager.Instance.ClickStartGame();
        EngineHost.Run(2f);
        ui = Object.FindObjectOfType<GameInUIControl>();
    }

    /// <summary>A shot in the air: every animal hears it.</summary>
    private void ShootInTheAir()
    {
        PlayerCamera.Instance.OnTouchInput(new Vector2(0f, 400f));
        EngineHost.Run(0.5f);
        ui.ClickShotButton();
        EngineHost.Frame();
    }

    private static string HelpText()
    {
        HelpDialog help = Object.FindObjectOfType<HelpDialog>();
        return help == null ? null : help.tipsObject.activeInHierarchy ? help.InfoLabel1.text : help.guideObject.activeInHierarchy ? help.InfoLabel.text : null;
    }

    [Fact]
    public void L6_ThermalLastsItsChargeCoolantAndTheGrenadeStunsABoughtOneIsUsed()
    {
        // Random1_1 closes with a kill cam (Sneak): the grenade's button is on.
        Hunt("Region1", LevelData.MissionMode.RandomMode, 0);
        Assert.True(ui.UIDrinkGameObject.activeInHierarchy && ui.UIDrinkButton.enabled);
        PlayerDataManager.AddCoinsOne(1000);
        // Something drawn under the level's InfraredManager, as the scene's art would be.
        Material ground = Object.FindObjectOfType<UILoadControl>().gameObject.AddComponent<MeshRenderer>().material;
        ui.InfraredOnClick();
        EngineHost.Run(1f);
        Assert.Equal(InfraredManager.ViewMode.Infrared, ViewManager.Instance.CurrentViewMode);
        Assert.Equal("Custom/ThermalEnvironment", ground.shader.name);
        // The goggles' 30 s of charge, then the warning's 4 s.
        EngineHost.Run(35f);
        Assert.Equal(InfraredManager.ViewMode.Default, ViewManager.Instance.CurrentViewMode);
        Assert.Equal("Diffuse", ground.shader.name);
        // Overheated, the goggles stay off until the coolant.
        ui.InfraredOnClick();
        EngineHost.Run(1f);
        Assert.Equal(InfraredManager.ViewMode.Default, ViewManager.Instance.CurrentViewMode);
        ui.ClickUseBattery();
        EngineHost.Frame();
        ui.InfraredOnClick();
        EngineHost.Run(2f);
        Assert.Equal(InfraredManager.ViewMode.Infrared, ViewManager.Instance.CurrentViewMode);
        Assert.Equal(0, PlayerDataManager.GetCurrentBattery());

        ShootInTheAir();
        ui.ClickUseDrink();
        EngineHost.Run(3f);
        Assert.All(ListedUnity<Animal>.List, a => Assert.IsType<Stun>(a.CurrentState));
        Assert.Equal(0, PlayerDataManager.GetCurrentDrink());
        ui.ClickUseDrink();
        EngineHost.Frame();
        Assert.Equal(GameInUIManager.State.GameBuyState, GameInUIManager.Instance.CurrentState);
        Assert.Equal(0f, Time.timeScale);
        Object.FindObjectOfType<UIGameInBuy>().ClickBuy();
        EngineHost.Frame();
        Assert.Equal(GameInUIManager.State.GamePlayState, GameInUIManager.Instance.CurrentState);
        Assert.Equal(0, PlayerDataManager.GetCoinsOne());
        Assert.Equal(Weapon.WEAPON_OUT_STATE, GameManger.Instance.Player.CurrentWeapon.CurrentStateId);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>Runs the time, tapping each ring that is at its tap size, until the attack is over.</summary>
    private static void AnswerTheAttack(bool tap)
    {
        UIAttackButton ring = null;
        for (int i = 0; i < 30 * 30 && GameInUIManager.Instance.CurrentState != GameInUIManager.State.GameOverState; i++)
        {
            EngineHost.Frame();
            ring = ring ?? Object.FindObjectOfType<UIAttackButton>();
            if (tap && ring != null && ring.gameObject.activeInHierarchy && ring.ChangeTransform.localScale.x <= 0.62f)
            {
                ring.ClickButton();
            }
        }
    }

    [Fact]
    public void L7_TheBearChargesTheRingsTappedInTimeLetTheAxeKillIt()
    {
        // Bear1: every bear charges (attackPlayerValue 100) once it hears a shot.
        Hunt("Region2", LevelData.MissionMode.LevelMode, 0);
        ShootInTheAir();
        AnswerTheAttack(true);
        Animal bear = GameInUIManager.Instance.animal;
        Assert.True(bear.IsDie);
        Assert.Equal(LevelManager.LevelState.Won, GameManger.Instance.LevelManager.CurrentLeveState);
        // The first attack's tip is shown once.
        Assert.False(PlayerDataManager.GetHelpAttackState());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L7_ARingLetGoFailsTheAttackAndLosesTheMission()
    {
        Hunt("Region2", LevelData.MissionMode.LevelMode, 0);
        PlayerDataManager.SetHelpAttackState();
        ShootInTheAir();
        AnswerTheAttack(false);
        Assert.False(GameInUIManager.Instance.animal.IsDie);
        Assert.Equal(LevelManager.LevelState.Lost, GameManger.Instance.LevelManager.CurrentLeveState);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Theory]
    [InlineData("Rifle01")]
    [InlineData("Shotgun01")]
    public void L8_TheLastKillFollowsTheBulletToTheAnimalThenTheResult(string weapon)
    {
        Hunt("Region1", LevelData.MissionMode.RandomMode, 0, weapon: weapon);
        Vector3 spot = PlayerCamera.Instance.transform.position;
        Animal deer = Target();
        // The other animals out of the shot's way: a pellet that meets one would make it the kill.
        foreach (Animal other in ListedUnity<Animal>.List.Where(a => a != deer))
        {
            other.Position += (other.Position - deer.Position).normalized * 40f;
        }
        ui.ClickSightButton();
        EngineHost.Run(1f);
        Aim(deer);
        ui.ClickShotButton();
        EngineHost.Frame();
        Assert.Equal(PlayerCamera.State.LastShow, PlayerCamera.Instance.currentCameraState);
        Assert.Equal(GameInUIManager.State.GameLastShowState, GameInUIManager.Instance.CurrentState);
        Assert.Equal(0.05f, Time.timeScale);
        Assert.False(deer.IsDie);
        // The bullet's flight in slow motion takes the camera up to the deer, which dies as it lands.
        for (int i = 0; i < 3000 && !deer.IsDie; i++)
        {
            EngineHost.Frame();
        }
        Assert.True(deer.IsDie);
        Assert.True(Vector3.Distance(PlayerCamera.Instance.transform.position, deer.Position) < 5f);
        Assert.True(Vector3.Distance(spot, PlayerCamera.Instance.transform.position) > Vector3.Distance(spot, deer.Position) / 2f);
        EngineHost.Run(5f);
        Assert.Equal(PlayerCamera.State.Play, PlayerCamera.Instance.currentCameraState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameInUIManager.State.GameOverState, GameInUIManager.Instance.CurrentState);
        Assert.Equal(LevelManager.LevelState.Won, GameManger.Instance.LevelManager.CurrentLeveState);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L2_ASightTapWhileTheRifleLeavesTheSightTurnsItBackFromWhereItIs()
    {
        Hunt("Region1", LevelData.MissionMode.LevelMode, 0);
        Player player = GameManger.Instance.Player;
        ui.ClickSightButton();
        EngineHost.Run(1f);
        ui.ClickSightButton();
        EngineHost.Run(0.1f);
        // Two frames into the half-second way out, the reticle (clear in the sight) barely shows; turned
        // back, the rifle goes on from where it is.
        UISprite reticle = player.CurrentWeapon.SightReticle.ReticleSprite[0];
        float alpha = reticle.alpha;
        ui.ClickSightButton();
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.InRange(reticle.alpha, alpha - 0.1f, alpha);
        EngineHost.Run(1f);
        Assert.True(player.IsInSight);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L2_ARocketFliesAndItsBlastKillsTheAnimalsInItsRangeTowardTheGoal()
    {
        // The launcher's model on the asset server stand-in's folder, packed: a prefab list with the muzzle it fires from.
        using (FileServer server = new FileServer(ServedFolder))
        {
            DownLoadManager.UpdateHost = server.Url;
            // Mission 3: two Deer to kill.
            Hunt("Region1", LevelData.MissionMode.LevelMode, 2, weapon: "Rocket01");
        }
        // Two deer 4 m apart within the blast's 10 m, the other animals 30 m off and more.
        Animal[] animals = ListedUnity<Animal>.List.OrderBy(a => !a.IsLiveTarget).ToArray();
        animals[0].Position = new Vector3(0f, 0f, 30f);
        animals[1].Position = new Vector3(4f, 0f, 30f);
        for (int i = 2; i < animals.Length; i++)
        {
            animals[i].Position = new Vector3(30f * (i - 1), 0f, 30f);
        }
        Aim(animals[0]);
        ui.ClickShotButton();
        EngineHost.Run(0.5f);
        Assert.NotNull(Object.FindObjectOfType<RocketControl>());
        Assert.False(animals[0].IsDie);
        EngineHost.Run(2f);
        Assert.True(animals[0].IsDie && animals[1].IsDie);
        Assert.False(animals[2].IsDie);
        Assert.Equal(2, GameManger.Instance.LevelManager.MaxKills);
        Assert.Equal(LevelManager.LevelState.Won, GameManger.Instance.LevelManager.CurrentLeveState);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L9_TheWaveModesDucksRiseInWavesAndFlyOff()
    {
        // Hunt5: ducks from the ponds of region 3, a pair every few seconds, up to the device's four.
        Hunt("Region1", LevelData.MissionMode.LevelMode, 4);
        Assert.Equal(LevelData.GameMode.Wave_Mode, GameManger.Instance.LevelManager.CurrentLevelData.gameMode);
        Assert.InRange(ListedUnity<Animal>.List.Count, 1, 2);
        EngineHost.Run(8f);
        Assert.Equal(4, ListedUnity<Animal>.List.Count);
        Assert.All(ListedUnity<Animal>.List, a => Assert.IsType<Flee>(a.CurrentState));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Theory]
    [InlineData(LevelData.MissionMode.SpecialMode)]
    [InlineData(LevelData.MissionMode.ChallengeMode)]
    public void L9_TheTruckRidesWithJoltsBringsTheNextRegionAndTheRideEndsTheLevel(LevelData.MissionMode mode)
    {
        // Special1_1 (hunt) and Challenge1_1 (wave) on Motion_Layout: two regions, a minute's ride.
        Hunt("Region1", mode, 0);
        Transform truck = GameObject.Find("Truck").transform;
        float start = truck.position.x;
        Assert.All(ListedUnity<Animal>.List, a => Assert.Equal(0, a.RegionIndex));
        float lowest = float.MaxValue;
        for (int i = 0; i < 30 * 30; i++)
        {
            EngineHost.Frame();
            lowest = Mathf.Min(lowest, PlayerCamera.Instance.transform.position.y);
        }
        // Half way the truck has gone half the ride (60 m) and been jolted; region 1's animals came.
        Assert.Equal(start + 30f, truck.position.x, 0);
        Assert.True(lowest < 1.8f - 0.5f);
        Assert.Contains(ListedUnity<Animal>.List, a => a.RegionIndex == 1);
        EngineHost.Run(30f);
        Assert.Equal(LevelManager.LevelState.Lost, GameManger.Instance.LevelManager.CurrentLeveState);
        Assert.Equal(GameInUIManager.State.GameOverState, GameInUIManager.Instance.CurrentState);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L10_ANewPlayerIsLedThroughTheFirstHuntAndTheLessonIsSavedAsDone()
    {
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Run(7f);
        Assert.StartsWith("Ok,[65ea37]Apprentice Hunter[-]", HelpText());
        Assert.True(SingletonUnity<UIMainMenu>.Instance.GoWeapon.GetComponent<UIPanel>().depth == 13);
        // The first lesson's play goes straight to the first mission.
        SingletonUnity<UIMainMenu>.Instance.ClickPlayButton();
        EngineHost.Run(2f);
        Tap();
        EngineHost.Run(0.5f);
        Assert.Equal("Tutorial1", GameManger.Instance.LevelManager.CurrentLevelData.LevelName);
        GameInUIManager.Instance.ClickStartGame();
        EngineHost.Run(3f);
        ui = Object.FindObjectOfType<GameInUIControl>();
        Assert.Equal("Move your finger on the screen.Try to find your target.", HelpText());
        Assert.False(ui.ShotButtonGameObject.activeSelf);
        Input.FeedTouch(new Vector2(600f, 400f), Vector2.zero, TouchPhase.Began);
        EngineHost.Frame();
        Input.FeedTouch(new Vector2(700f, 400f), new Vector2(100f, 0f), TouchPhase.Moved);
        EngineHost.Frame();
        Input.FeedTouch(new Vector2(700f, 400f), Vector2.zero, TouchPhase.Ended);
        EngineHost.Frame();
        Assert.Equal("Aim and shot when you are ready!", HelpText());
        Assert.True(ui.ShotButtonGameObject.activeSelf);
        ShootDown(Target(), ui);
        EngineHost.Run(1f);
        Assert.Equal("Nice shot! Now bring down another one.", HelpText());
        // The other deer runs at the shot: the view follows it.
        ShootDown(Target(), ui);
        EngineHost.Run(3f);
        Assert.Equal(GameInUIManager.State.GameOverState, GameInUIManager.Instance.CurrentState);
        Assert.Null(HelpText());
        // The shot lesson's first step: the hand on the result screen's Exit.
        Assert.True(GameHelperManager.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_CLICK_STATE));
        // Won, the truck lesson is done: the shot lesson is next, after a restart too.
        Restart();
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Frame();
        Assert.True(GameHelperManager.Instance.GetHelperState(GameHelperManager.HelpState.SHOT_STATE));
        Assert.Empty(EngineHost.Exceptions);
    }

    private static void Return()
    {
        SingletonUnity<UITopMenu>.Instance.ClickReturn();
        EngineHost.Frame();
    }

    [Fact]
    public void L10_TheShotLessonLeadsThroughTheStoreToItsRifleAndBackToTheMission()
    {
        PlayerDataManager.AddRegionLevelName("Region1LevelMode");
        using (FileServer server = new FileServer(ServedFolder))
        {
            DownLoadManager.UpdateHost = server.Url;
            Assert.True(EngineHost.Start("Main"));
            EngineHost.Run(7f);
            GameHelperManager helper = SingletonUnity<GameHelperManager>.Instance;
            Assert.True(helper.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_CLICK_STATE));
            SingletonUnity<UIMainMenu>.Instance.ClickPlayButton();
            EngineHost.Frame();
            Assert.StartsWith("Yet you need to buy a [65ea37]Rifle[-]", HelpText());
            Return();
            Assert.Equal("Tap here to enter Hunting Gear Store.", HelpText());
            SingletonUnity<UIMainMenu>.Instance.GetComponent<UIMainSelect>().ClickAchivement();
            EngineHost.Frame();
            Assert.Equal("To buy a quality rifle is very important for a hunter.", HelpText());
            SingletonUnity<MenuUIManager>.Instance.UIShopMenu.GetComponent<UIShopMenu>().ClickWeaponClassA();
            EngineHost.Frame();
            UIShopWeaponShowMenu shop = Object.FindObjectOfType<UIShopWeaponShowMenu>();
            shop.ClickBuy();
            EngineHost.Frame();
            Assert.Equal("That's an awesome weapon. Equip it now and finish your task!", HelpText());
            for (int i = 0; i < 500 && !SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset("rifle_ar27"); i++)
            {
                EngineHost.Frame();
                Thread.Sleep(10);
            }
            shop.ClickEquip();
            EngineHost.Frame();
            Assert.Equal("Rifle02", PlayerDataManager.GetCurrentUseWeapon());
            Assert.True(helper.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_RETURN_STATE));
            Return();
            Assert.True(helper.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_RETURN_2_STATE));
            Return();
            Assert.Equal("Ready to roll out! Let us shoot something ..less energetic.", HelpText());
            Return();
            Assert.Equal("You could sharpen your skills by finish quest in [65ea37]Trials of Hunter[-]!", HelpText());
        }
        Assert.Empty(EngineHost.Exceptions);
    }
}
