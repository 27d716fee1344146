// The menu (scene Main, jobs M1 to M6): driven through its handlers and the back key, checked on
// the save data and the screens shown.
using System;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    private MenuUIManager Menu
    {
        // Read on every access, so after a restart the new scene's instances are used.
        get { return SingletonUnity<MenuUIManager>.Instance; }
    }

    private UITopMenu Bar
    {
        get { return SingletonUnity<UITopMenu>.Instance; }
    }

    /// <summary>
    /// Starts scene Main; past the tutorial, today's seven-day bonus and the offer's tip unless
    /// new, through the loading screen to the main menu.
    /// </summary>
    private void Boot(bool newPlayer = false)
    {
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Frame();
        // For a returning player the helper state, today's reward and the offer tip are marked
        // done, so no popup holds the boot before the main menu.
        if (!newPlayer)
        {
            PlayerDataManager.SetGameHelper(GameHelperManager.HelpState.THERMAL_STATE);
            PlayerDataManager.GetSevenDayReward();
            PlayerDataManager.SaveSpecialOfferTips();
        }
        EngineHost.Run(6f);
        Assert.Equal(MenuUIManager.UIState.MainMenuState, Menu.CurrentState);
    }

    private void Call(string type, string method, params object[] args)
    {
        // Finds the live object by name and calls the named method on it. One frame then runs so
        // the call's effects are visible to the asserts.
        EngineHost.CallMethod(EngineHost.FindLive(type), method, args);
        EngineHost.Frame();
    }

    private void Back()
    {
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Frame();
    }

    private static LevelData Mission(string name)
    {
        return DataManager.GetLevelDataList("Region1", LevelData.MissionMode.LevelMode).Find(l => l.LevelName == name)
            ?? DataManager.GetLevelDataList("Region2", LevelData.MissionMode.LevelMode).Find(l => l.LevelName == name);
    }

    [Fact]
    public void M1_StartShowsLoadingThenMainMenuWithTheSavedValues()
    {
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Run(1f);
        Assert.Equal(MenuUIManager.UIState.LoadingState, Menu.CurrentState);
        Assert.True(Menu.UILoading.activeInHierarchy);
        // Cash added during loading must show on the bar. A label of 1234 after adding 234 means
        // 1000 before.
        PlayerDataManager.AddCoinsOne(234);
        EngineHost.Run(5f);
        Assert.Equal(MenuUIManager.UIState.MainMenuState, Menu.CurrentState);
        Assert.True(Menu.UIMainMenu.activeInHierarchy);
        Assert.False(Menu.UILoading.activeInHierarchy);
        Assert.Equal("1234", Bar.MoneyLabel.text);
        Assert.Equal("20", Bar.DiamondLabel.text);
        Assert.Equal("5", Bar.EnergyLabel.text);
        Assert.Equal("1", Bar.LevelLabel.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M2_ScreensFollowTheButtonsAndTheBackKeyUpToTheQuitDialog()
    {
        Boot();
        Call("UIMainMenu", "ClickPlayButton");
        Assert.Equal(MenuUIManager.UIState.ShowMissionState, Menu.CurrentState);
        Assert.True(Menu.UIShowMissionMenu.activeInHierarchy);
        Assert.False(Menu.UIMainMenu.activeInHierarchy);
        Back();
        Call("UIMainSelect", "ClickAchivement");
        Call("UIShopMenu", "ClickWeaponClassB");
        Assert.True(Menu.UIShopWeaponShowMenu.activeInHierarchy);
        // Four back presses from the weapon view must pass through these states in order.
        MenuUIManager.UIState[] backs = { MenuUIManager.UIState.ShopMenuState, MenuUIManager.UIState.ShowWeaponState, MenuUIManager.UIState.ShowMissionState, MenuUIManager.UIState.MainMenuState };
        foreach (MenuUIManager.UIState state in backs)
        {
            Back();
            Assert.Equal(state, Menu.CurrentState);
        }
        // A back press on the main menu stays there and brings up the quit dialog. Its yes must
        // ask the engine to quit.
        Back();
        Assert.Equal(MenuUIManager.UIState.MainMenuState, Menu.CurrentState);
        Call("UICloseDialog", "ClickYes");
        Assert.True(EngineHost.QuitRequested);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M3_AClassListsItsWeaponsABuyPaysCashAndAShortfallBuysNothing()
    {
        Boot();
        Call("UIMainSelect", "ClickAchivement");
        Call("UIShopMenu", "ClickWeaponClassA");
        UIShopWeaponShowMenu shop = Menu.UIShopWeaponShowMenu.GetComponent<UIShopWeaponShowMenu>();
        // Class A lists two rows.
        Assert.Equal(2, shop.uiGrid.transform.childCount);
        // The first rifle not owned is shown.
        Assert.Equal("AR 27", shop.NameLabel.text);
        Assert.Equal("1000 cash", shop.PriceLabel.text);
        // The buy spends all 1000 cash, marks Rifle02 owned with state 1, relabels the price Owned
        // and sets the Collector counter to 1.
        Call("UIShopWeaponShowMenu", "ClickBuy");
        Assert.Equal(0, PlayerDataManager.GetCoinsOne());
        Assert.Equal(1L, PlayerDataManager.GetWeaponState("Rifle02"));
        Assert.Equal("Owned", shop.PriceLabel.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Collector"));
        Back();
        Call("UIShopMenu", "ClickWeaponClassB");
        // With no cash left the shotgun's buy opens the buy-coin dialog, and the shotgun stays
        // unowned.
        Call("UIShopWeaponShowMenu", "ClickBuy");
        Assert.True(Bar.BuyCoinDialog.activeSelf);
        // The cash pack above the 2000 short.
        Assert.Equal("3000", Bar.BuyCoinDialog.GetComponent<UIBuyCoinDialog>().enoughCountLabel.text);
        Assert.Equal(0L, PlayerDataManager.GetWeaponState("Shotgun01"));
        // Rifle02 is still owned after a restart, so the purchase was saved.
        Restart();
        Assert.Equal(1L, PlayerDataManager.GetWeaponState("Rifle02"));
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>A part's row on the upgrade screen: its level and price.</summary>
    private static string Part(string name)
    {
        Transform row = GameObject.Find(name).transform;
        // Joins the level label and the price label with a space, for example "Level 0/2 500
        // cash".
        return row.FindChild("LevelLabel").GetComponent<UILabel>().text + " " + row.FindChild("PriceLabel").GetComponent<UILabel>().text;
    }

    [Fact]
    public void M4_PartsUpgradeAtOnceOrTimedAndTheFinishedUpgradeDialogAppliesIt()
    {
        // Three progress entries in Region1's level mode, enough for Hunt4 to be listed.
        for (int i = 0; i < 3; i++)
        {
            PlayerDataManager.AddRegionLevelName("Region1LevelMode");
        }
        Boot();
        // 1000 plus 3500 makes 4500 cash. The first damage level costs 500, leaving 4000.
        PlayerDataManager.AddCoinsOne(3500);
        Call("UIMainMenu", "ClickPlayButton");
        TapRow("Hunt4");
        Call("UIMissionTips", "CloseDialog");
        Call("MissionRequireManager", "ClickGunButton");
        Assert.Equal("Level 0/2 500 cash", Part("DamageUpgrade"));
        Assert.Equal("Level 0/2 500 cash", Part("StabilityUpgrade"));
        // Level 1 is at once; level 2 takes two minutes, or 2 gems now.
        Call("UIShopWeaponUpgradeMenu", "ClickUpgrade");
        Assert.Equal(4000, PlayerDataManager.GetCoinsOne());
        Assert.Equal("Level 1/2 1000 cash", Part("DamageUpgrade"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tinkerer"));
        // The second level is timed. Paying 2 gems from the 20 finishes it at once and leaves 18.
        Call("UIShopWeaponUpgradeMenu", "ClickUpgrade");
        Assert.Equal("2", Bar.ImportTipsDialog.GetComponent<ImportTipsDialog>().CostLabel.text);
        Call("ImportTipsDialog", "ClickYes");
        Assert.Equal("Level 2/2 Max", Part("DamageUpgrade"));
        Assert.Equal(18, PlayerDataManager.GetCoinsTwo());
        // Stability and Zoom each get a first level at once and a second left to the timer.
        foreach (string part in new string[] { "StabilityUpgrade", "ZoomUpgrade" })
        {
            TapRow(part);
            Call("UIShopWeaponUpgradeMenu", "ClickUpgrade");
            Call("UIShopWeaponUpgradeMenu", "ClickUpgrade");
            Call("ImportTipsDialog", "ClickWaiting");
        }
        Assert.Equal("Level 1/2 Upgrading", Part("StabilityUpgrade"));
        // Capacity's upgrade, short of cash, opens the buy-coin dialog and leaves its row at level
        // 0.
        TapRow("CapacityUpgrade");
        Call("UIShopWeaponUpgradeMenu", "ClickUpgrade");
        Assert.True(Bar.BuyCoinDialog.activeSelf);
        Assert.Equal("Level 0/2 500 cash", Part("CapacityUpgrade"));
        // Quitting registers the upgrades' notification; four minutes pass while the game is closed.
        Bar.CloseDialog();
        for (int i = 0; i < 4; i++)
        {
            Back();
        }
        Call("UICloseDialog", "ClickYes");
        Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("Your hunting gear upgrade is finished.)"));
        Restart();
        string saved = string.Empty;
        // Each line keeps its first three tab-separated fields. Its fourth, a tick count, is moved
        // back by 4 × TicksPerMinute, which is 2,400,000,000 ticks.
        foreach (string line in PlayerPrefs.GetString("ImportUpdate", string.Empty).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] fields = line.Split('\t');
            saved += string.Join("\t", fields, 0, 3) + "\t" + (long.Parse(fields[3]) - TimeSpan.TicksPerMinute * 4) + "\n";
        }
        PlayerPrefs.SetString("ImportUpdate", saved);
        Boot();
        // The first finished-upgrade dialog names Stability. Its yes opens the upgrade screen,
        // where Stability and Damage are both at max.
        Assert.Equal("Hummingbird 5000 Stability", EngineHost.FindLive("ImportTimeOkDialog").GetComponent<UiDialog>().LabelTitlel.text);
        Call("ImportTimeOkDialog", "ClickYes");
        Assert.Equal(MenuUIManager.UIState.ShopWeaponUpgradeState, Menu.CurrentState);
        Assert.Equal("Level 2/2 Max", Part("StabilityUpgrade"));
        Assert.Equal("Level 2/2 Max", Part("DamageUpgrade"));
        // A dialog of the bar holds back the next one; the back key closes it first.
        Call("UITopMenu", "ClickEnergy");
        EngineHost.Run(3f);
        // No finished-upgrade dialog is live for the 3 s the energy dialog is up. Once back closes
        // it and 1 s passes, the Zoom one appears.
        Assert.Null(EngineHost.FindLive("ImportTimeOkDialog"));
        Back();
        Assert.False(Bar.BuyEnergyDialog.activeSelf);
        EngineHost.Run(1f);
        Call("ImportTimeOkDialog", "ClickYes");
        Assert.Equal("Level 2/2 Max", Part("ZoomUpgrade"));
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>A finger's tap on a row of the mission list.</summary>
    private static void TapRow(string name)
    {
        // GameObject.Find only finds active objects, and SendMessage calls OnClick on every
        // component of the object found. Upgrade rows are tapped the same way.
        GameObject.Find(name).SendMessage("OnClick");
        EngineHost.Frame();
    }

    [Fact]
    public void M5_AnOwnedWeaponAndGogglesAreEquippedAndShownInUse()
    {
        PlayerDataManager.SaveWeaponState("Shotgun01", 1L);
        PlayerDataManager.SaveWeaponState("TVG02", 1L);
        Boot();
        Call("UIMainSelect", "ClickAchivement");
        Call("UIShopMenu", "ClickWeaponClassB");
        UIShopWeaponShowMenu shop = Menu.UIShopWeaponShowMenu.GetComponent<UIShopWeaponShowMenu>();
        // The owned shotgun offers Equip. Equipping makes it current, shows In use and hides the
        // button.
        Assert.True(shop.EquipButton.activeSelf);
        Call("UIShopWeaponShowMenu", "ClickEquip");
        Assert.Equal("Shotgun01", PlayerDataManager.GetCurrentUseWeapon());
        Assert.Equal("In use", shop.PriceLabel.text);
        Assert.False(shop.EquipButton.activeSelf);
        Back();
        Call("UIShopMenu", "ClickWeaponClassF");
        GameObject.Find("TVG02").SendMessage("OnClick");
        // Equipping the goggles sets the current vision and leaves the current weapon as it was.
        Call("UIShopWeaponShowMenu", "ClickEquip");
        Assert.Equal("TVG02", PlayerDataManager.GetCurrentUseVision());
        Assert.Equal("Shotgun01", PlayerDataManager.GetCurrentUseWeapon());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M6_AWeaponChangeEquipsTheBestOwnedWeaponOrPointsTheShop()
    {
        Boot();
        PlayerDataManager.SetCurrentRegionState("Region2");
        PlayerDataManager.AddRegionLevelName("Region2LevelMode");
        Call("UIMainMenu", "ClickPlayButton");
        TapRow("Bear2");
        Call("UIMissionTips", "CloseDialog");
        MissionRequireManager require = Menu.UIShowWeaponMenu.GetComponent<MissionRequireManager>();
        Assert.Equal("Weapon Change", require.UIRequireshowLabel[0].text);
        // No shotgun is owned yet, so the gun button opens the shop on the shotgun class. Rifle01
        // stays current.
        Call("MissionRequireManager", "ClickGunButton");
        Assert.Equal(MenuUIManager.UIState.ShopShowWeaponState, Menu.CurrentState);
        Assert.Equal((int)WeaponData.WeaponType.Shotgun, Singleton<WeaponIntelligenceCheckManager>.Instance.ShopClass);
        Assert.Equal("Rifle01", PlayerDataManager.GetCurrentUseWeapon());
        PlayerDataManager.SaveWeaponState("Shotgun01", 1L);
        Menu.SetState(MenuUIManager.UIState.ShowWeaponState);
        // With the shotgun now owned, the same button from the weapon view equips it.
        Call("MissionRequireManager", "ClickGunButton");
        Assert.Equal("Shotgun01", PlayerDataManager.GetCurrentUseWeapon());
        // The screen checked the mission again with the weapon swapped in.
        Assert.Equal(0, require.LevelControl & 32);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M6_AWeaponChangeToAnOwnedWeaponNotYetFetchedOpensTheShopOnIt()
    {
        PlayerDataManager.SaveWeaponState("Shotgun01", 1L);
        PlayerDataManager.SaveWeaponState("Rifle02", 1L);
        PlayerPrefs.SetString("CurrentWeapon", "Shotgun01");
        PlayerPrefs.SetInt("Progress_Region1LevelMode", 3);
        Boot();
        Call("UIMainMenu", "ClickPlayButton");
        TapRow("Hunt4");
        Call("UIMissionTips", "CloseDialog");
        Call("MissionRequireManager", "ClickGunButton");
        Assert.Equal(MenuUIManager.UIState.ShopShowWeaponState, Menu.CurrentState);
        // The gun button opens the shop on AR 27, the name shown for Rifle02, and leaves Shotgun01
        // equipped.
        Assert.Equal("AR 27", Menu.UIShopWeaponShowMenu.GetComponent<UIShopWeaponShowMenu>().NameLabel.text);
        Assert.Equal("Shotgun01", PlayerDataManager.GetCurrentUseWeapon());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M6_TheListsMissionsShowTheirTipsAndRequirementsAndAcceptLoadsOne()
    {
        for (int i = 0; i < 3; i++)
        {
            PlayerDataManager.AddRegionLevelName("Region1LevelMode");
        }
        Boot();
        Call("UIMainMenu", "ClickPlayButton");
        Transform grid = Menu.UIShowMissionMenu.GetComponent<ShowMissionManager>().uiGrid.transform;
        // The level mode's next mission, a random one, and the special or challenge pick.
        Assert.Equal(3, grid.childCount);
        TapRow("Hunt4");
        UIMissionTips tips = Bar.MissionTipsDialog.GetComponent<UIMissionTips>();
        Assert.True(tips.gameObject.activeSelf);
        Assert.Equal("Weapon Upgrade", tips.UIRequireshowLabel[0].text);
        // Hunt4's tips show its requirement and the first info value.
        Assert.Equal("150", tips.InfoLabel[0].text);
        Call("UIMissionTips", "CloseDialog");
        // Closing the tips moves to the weapon view for Hunt4.
        Assert.Equal(MenuUIManager.UIState.ShowWeaponState, Menu.CurrentState);
        MissionRequireManager require = Menu.UIShowWeaponMenu.GetComponent<MissionRequireManager>();
        Assert.Equal("Hunt4", require.CurrentLevelData.LevelName);
        Assert.Equal("Weapon Upgrade", require.UIRequireshowLabel[0].text);
        Back();
        string other = grid.GetChild(1).name;
        TapRow(other);
        // Accepting spends one energy, from 5 to 4. The scene between and a tap then load Level1
        // with the tapped mission as current.
        Call("UIMissionTips", "AcceptClick");
        Assert.Equal(4, PlayerDataManager.GetPlayerEnergy());
        EngineHost.Run(2f);
        Tap();
        EngineHost.Run(0.5f);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.Equal(other, GameManger.Instance.LevelManager.CurrentLevelData.LevelName);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AVerticalLoopListPutsTheLastItemAboveTheFirstWhenScrolledBack()
    {
        GameObject list = new GameObject("List");
        list.AddComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
        ScrollViewLoopControl loop = list.AddComponent<ScrollViewLoopControl>();
        UISprite[] items = new UISprite[3];
        for (int i = 0; i < 3; i++)
        {
            items[i] = NGUITools.AddSprite(list, null, "row");
        }
        list.GetComponent<UIGrid>().Reposition();
        loop.InitPoolList();
        // The third row is made invisible. One frame later the loop control must have placed it at
        // local y 200, above the first row.
        items[2].alpha = 0f;
        EngineHost.Frame();
        Assert.Equal(200f, items[2].transform.localPosition.y);
    }
}
