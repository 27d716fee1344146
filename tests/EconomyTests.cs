// The menu's economy and extras (jobs M7 to M14): passes, achievements, purchases, packages, the
// daily bonus, options, the video ad, links and notifications, through their handlers; and the
// level's prop shop and scope slider (L6, L2).
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class EconomyTests : GameTest
{
    private UITopMenu Bar
    {
        // The top bar, which holds the energy label and the energy, coin and options dialogs these
        // tests open.
        get { return SingletonUnity<UITopMenu>.Instance; }
    }

    /// <summary>Scene Main past the tutorial, to the main menu; the bonus and offer still due.</summary>
    private void Boot()
    {
        // This static flag survives from earlier tests in the process; clearing it makes the
        // seven-day bonus due again on this boot.
        UIMainMenu.sevenDayBonusChecked = false;
        // Clears the recorded Android calls so the asserts below see only this test's calls.
        AndroidJavaObject.Calls.Clear();
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Frame();
        // Puts the save past the tutorial so the 6 s run reaches the main menu.
        PlayerDataManager.SetGameHelper(GameHelperManager.HelpState.THERMAL_STATE);
        EngineHost.Run(6f);
    }

    private void Call(string type, string method)
    {
        // Finds the live object by its type name, calls the named method with no arguments, then
        // runs a frame so the result shows.
        EngineHost.CallMethod(EngineHost.FindLive(type), method, new object[0]);
        EngineHost.Frame();
    }

    [Fact]
    public void M7_NoPassLeftOpensTheBuyDialogAndFifteenGemsFillTheSet()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        PlayerDataManager.UsePlayerEnergy(5, false);
        // With the pass timer 601 s in the past the test expects exactly one pass back, from 0 to
        // 1; the 00:09:5x countdown below shows a ten-minute timer.
        PlayerPrefs.SetString("EnergyTime", DateTime.UtcNow.AddSeconds(-601).Ticks.ToString());
        EngineHost.Frame();
        Assert.Equal("1", Bar.EnergyLabel.text);
        // Spends that pass, so none is left when play is pressed.
        PlayerDataManager.UsePlayerEnergy(1, false);
        UIMissionTips tips = Bar.MissionTipsDialog.GetComponent<UIMissionTips>();
        Call("UIMainMenu", "ClickPlayButton");
        // Choosing the mission and accepting its tips must not start it without a pass; the
        // buy-energy dialog opens instead.
        GameObject.Find("Tutorial1").SendMessage("OnClick");
        Call("UIMissionTips", "AcceptClick");
        Assert.False(tips.gameObject.activeSelf);
        Assert.True(Bar.BuyEnergyDialog.activeSelf);
        Assert.StartsWith("00:09:5", Bar.BuyEnergyDialog.GetComponent<UIBuyEnergy>().labelInfo3.text);
        Call("UIBuyEnergy", "ClickBuyEnergy");
        Assert.Equal("5", Bar.EnergyLabel.text);
        // Fifteen gems fill the set: the 20 gems after boot (see M9) minus 15 leaves 5.
        Assert.Equal(5, PlayerDataManager.GetCoinsTwo());
        Assert.False(Bar.BuyEnergyDialog.activeSelf);
        // Five gems are too few: the buy-gems dialog opens and nothing is spent.
        PlayerDataManager.UsePlayerEnergy(1, false);
        Bar.ClickEnergy();
        Call("UIBuyEnergy", "ClickBuyEnergy");
        Assert.True(Bar.BuyCoinDialog.activeSelf);
        Assert.Equal(4, PlayerDataManager.GetPlayerEnergy());
        Assert.Equal(5, PlayerDataManager.GetCoinsTwo());
        // Two more seconds still in scene Main show that nothing went on to load a level.
        EngineHost.Run(2f);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M7_TheBuyPartComesBackWhenTheDialogOpensShortOfPasses()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        // Opened and cancelled once at full passes, then opened again one pass short, when the buy
        // part must be shown.
        Bar.ClickEnergy();
        Call("UIBuyEnergy", "ClickCancel");
        PlayerDataManager.UsePlayerEnergy(1, false);
        Bar.ClickEnergy();
        Assert.True(Bar.BuyEnergyDialog.GetComponent<UIBuyEnergy>().buyEnergyDialog.activeSelf);
    }

    [Fact]
    public void M7_SegmentsLostAndBackWithinASecondEndLit()
    {
        EnergySlider slider = new GameObject("Slider").AddComponent<EnergySlider>();
        slider.EnergyEffect = new GameObject("Effect");
        slider.EnergyEffect.AddComponent<UISprite>();
        // Five segments, all full; two are lost and regained 0.3 s later, and after 3 s the child
        // sprite at index 3 must sit at alpha 0.5.
        slider.CreateSlider(5, 5);
        slider.UpdateSlider(3);
        EngineHost.Run(0.3f);
        slider.UpdateSlider(5);
        EngineHost.Run(3f);
        Assert.Equal(0.5f, slider.GetComponentsInChildren<UISprite>()[3].alpha, 3);
    }

    [Fact]
    public void M8_AReachedGradeIsClaimedOnce()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        Singleton<AchievementManager>.Instance.AddAchievementDrink();
        Singleton<AchievementManager>.Instance.AddAchievementBattery();
        // With these counts, item 12, Stunner, shows its first grade reached at 1/1 and a Get
        // button.
        Call("UIMainMenu", "ClickAchievement");
        AchievementItem item = GameObject.Find("AchievementItem12").GetComponent<AchievementItem>();
        Assert.Equal("Stunner", item.NameLabel.text);
        Assert.Equal("1/1", item.CountLabel.text);
        Assert.True(item.GetButton.activeSelf);
        item.GetButton.SendMessage("OnClick");
        EngineHost.Run(1f);
        // A second click a second later must not pay again: coins end at 1300, only 100 above the
        // 1200 after boot, and the count moves on to the next grade's 1/5.
        item.GetButton.SendMessage("OnClick");
        Assert.Equal(1300, PlayerDataManager.GetCoinsOne());
        Assert.Equal("1/5", item.CountLabel.text);
        Assert.Equal("star_yellow", item.StarSprites[0].spriteName);
        Assert.False(item.GetButton.activeSelf);
        // The claimed grade is saved as 0 under the name's key; an achievement never claimed has
        // no key, so the default -1 comes back.
        Assert.Equal(0, PlayerPrefs.GetInt("Stunner_grade"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Cool Head_grade", -1));
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>The main menu entered again shows the badge of a grade reached since, and when an
    /// offer's deadline passes while it is open it counts down to the next offer's.</summary>
    [Fact]
    public void M8_TheMainMenuShowsANewGradesBadgeAndAPassedOfferGivesWayToTheNext()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        UIMainMenu menu = SingletonUnity<UIMainMenu>.Instance;
        Assert.False(menu.AchievementRedTipsContainer.activeSelf);
        Singleton<AchievementManager>.Instance.AddAchievementDrink();
        // First start is set to 3 days less 1 s ago, so the 72-hour first offer (71:59:5x in M10)
        // has one second left.
        PlayerPrefs.SetString("FirstStartTime", DateTime.UtcNow.AddDays(-3).AddSeconds(1).Ticks.ToString());
        // The second offer lasts 4 days from first start, so once the first one passes about 24
        // hours remain: 23:59:5x.
        DataManager.GetPackageDataList()[1].limitTime = 4;
        // Going to the mission list and back re-enters the main menu, which must now show the
        // badge for the grade reached.
        Call("UIMainMenu", "ClickPlayButton");
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal("1", menu.RedTipsAchievementLabel.text);
        Assert.True(menu.AchievementRedTipsContainer.activeSelf);
        // A real sleep, because the offer deadline is set from DateTime.UtcNow, not from engine
        // time.
        System.Threading.Thread.Sleep(1100);
        EngineHost.Run(0.1f);
        Assert.StartsWith("23:59:5", menu.label_specialOffer.text);
    }

    [Fact]
    public void M9_APurchaseGoesToBillingAndGrantsOnlyWhenPaid()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        Bar.ClickMoney();
        // Each purchase goes to billing, but with BillingPays off nothing is granted: coins stay
        // at 1200 and gems at 20.
        Call("UIBuyCoins", "ClickMoneyOne");
        Bar.OpenBuyCoinDialog(1, 20);
        Call("UIBuyCoinDialog", "ClickEnough");
        Assert.Contains("internalPurchase(money_199)", AndroidJavaObject.Calls);
        Assert.Contains("internalPurchase(diamond_499)", AndroidJavaObject.Calls);
        Assert.Equal(1200, PlayerDataManager.GetCoinsOne());
        Assert.Equal(20, PlayerDataManager.GetCoinsTwo());
        Assert.False(PlayerDataManager.ReadAddFree());
        // With BillingPays on, the second pack pays 3000 coins, from 1200 to 4200, and sets the
        // flag ReadAddFree returns; finally switches it back off for later tests.
        AndroidJavaObject.BillingPays = true;
        try
        {
            Call("UIBuyCoins", "ClickMoneyTwo");
        }
        finally
        {
            AndroidJavaObject.BillingPays = false;
        }
        Assert.Equal(4200, PlayerDataManager.GetCoinsOne());
        Assert.True(PlayerDataManager.ReadAddFree());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M10_AGemPackageGrantsItsContentsAndTheOfferDialogGoesToBilling()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        Call("UIMainMenu", "ClickAchievement");
        // Leaving the achievement list opens the special-offer tips, counting down from 72 hours
        // after first start.
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Run(0.1f);
        Assert.StartsWith("71:59:5", EngineHost.FindLive("UISpecilaOfferTipsDialog").GetComponent<UISpecilaOfferTipsDialog>().TimeShowLabel.text);
        Call("UISpecilaOfferTipsDialog", "ClickBuy");
        Assert.Contains("internalPurchase(newbie_pack_499)", AndroidJavaObject.Calls);
        // Unpaid, the newbie pack grants nothing: Rifle02's state stays 0.
        Assert.Equal(0L, PlayerDataManager.GetWeaponState("Rifle02"));
        Call("UISpecilaOfferTipsDialog", "ClickCancel");
        SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.SpecialOfferState);
        // Item3 is bought with gems, 20 after boot less 10, and brings the drink and battery
        // counts to 6 each.
        GameObject.Find("Item3").SendMessage("OnClick");
        Call("UIPackageInfo", "ClickBuy");
        Assert.Equal(10, PlayerDataManager.GetCoinsTwo());
        Assert.Equal(6, PlayerDataManager.GetCurrentDrink());
        Assert.Equal(6, PlayerDataManager.GetCurrentBattery());
        Assert.Equal("OK", EngineHost.FindLive("UIBuyPackageOk").GetComponent<UIBuyPackageOk>().buttonLabel.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M11_TheDayBonusIsGrantedOnceADay()
    {
        Boot();
        // The first boot shows Day 1 and has already paid the bonus: 1000 starting coins plus 200
        // gives 1200.
        Assert.Equal("Day 1", EngineHost.FindLive("UISevenDayBouns").GetComponent<UISevenDayBouns>().DayLabel.text);
        Assert.Equal(1200, PlayerDataManager.GetCoinsOne());
        Call("UISevenDayBouns", "ClickOk");
        // Reopened the same day, the dialog shows no day and its OK pays nothing; the back button
        // must be enabled again afterwards.
        Call("UIMainMenu", "ClickBouns");
        Assert.Equal("", EngineHost.FindLive("UISevenDayBouns").GetComponent<UISevenDayBouns>().DayLabel.text);
        Call("UISevenDayBouns", "ClickOk");
        Assert.Equal(1200, PlayerDataManager.GetCoinsOne());
        Assert.True(SingletonUnity<MenuUIManager>.Instance.BackButtonEnabled);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M12_OptionsAreSavedAndShownAndMusicStops()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        AudioSource music = SingletonDontDestoryUnity<AudioManager>.Instance.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Bar.ClickOptions();
        Call("UIOptions", "ClickMusic");
        // ClickNotify2 switches off the second notification, stored at index 1.
        Call("UIOptions", "ClickNotify2");
        EngineHost.Frame();
        UIOptions options = Bar.OptionsDialog.GetComponent<UIOptions>();
        Assert.Equal("OFF", options.MusicLabel.text);
        Assert.Equal("OFF", options.NotificationLabel2.text);
        Assert.False(PlayerDataManager.ReadNotification(1));
        Assert.False(music.isPlaying);
        Call("UIOptions", "ClickMusic");
        Assert.True(music.isPlaying);
        Call("UIOptions", "ClickCredits");
        // Closing the credits must remove the dialog, not just leave it open, so no live dialog is
        // found after a frame.
        Call("UICreditsDialog", "ClickClose");
        EngineHost.Frame();
        Assert.Null(EngineHost.FindLive("UICreditsDialog"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M13_TheVideoAdGivesCashAndGemsThenCoolsDown()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        // Called twice; the expected totals are 3200 coins and 40 gems against 1200 and 20 after
        // boot, and the label then shows a 30-minute cooldown under way.
        Call("UIMainMenu", "ClickRate");
        Call("UIMainMenu", "ClickRate");
        Assert.Equal(3200, PlayerDataManager.GetCoinsOne());
        Assert.Equal(40, PlayerDataManager.GetCoinsTwo());
        Assert.Contains("show rewardedVideo", Advertisement.Shown);
        Assert.Equal("00:29:59", SingletonUnity<UIMainMenu>.Instance.label_video_time.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void M14_MoreGamesAndNotificationsReachThePhone()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        Call("UIMainMenu", "ClickMoreGame");
        // With one pass spent, the notification saying passes are full is expected 599000 ms
        // ahead.
        PlayerDataManager.UsePlayerEnergy(1, false);
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Frame();
        // Escape on the main menu opens the close dialog; Yes sets the notifications and asks the
        // engine to quit.
        Call("UICloseDialog", "ClickYes");
        Assert.Contains("internalMoreGames()", AndroidJavaObject.Calls);
        Assert.Contains(AndroidJavaObject.Calls, c => c.StartsWith("SetNotification(") && c.Contains(", 599000, " + GameManger.NOTIFICATION_TITLE + ", Your Hunting Pass is completely full."));
        // Exactly four notifications are set on the way out.
        Assert.Equal(4, AndroidJavaObject.Calls.FindAll(c => c.StartsWith("SetNotification(")).Count);
        Assert.True(EngineHost.QuitRequested);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>Starts the first mission's hunt and returns the level's controls.</summary>
    private static GameInUIControl StartTheFirstMission()
    {
        // Sets the first LevelMode mission of Region1; a tap and the start button then begin the
        // hunt.
        GameManger.Instance.SetLevel(DataManager.GetLevelDataList("Region1", LevelData.MissionMode.LevelMode)[0]);
        EngineHost.Run(2f);
        Tap();
        EngineHost.Run(0.5f);
        GameInUIManager.Instance.ClickStartGame();
        EngineHost.Run(2f);
        return UnityEngine.Object.FindObjectOfType<GameInUIControl>();
    }

    /// <summary>Wins the first mission and goes back from the mission list to the main menu.</summary>
    private void WinAMissionAndGoBackToTheMainMenu()
    {
        GameInUIControl ui = StartTheFirstMission();
        ui.ClickSightButton();
        EngineHost.Run(1f);
        // Two targets shot down win the mission.
        ShootDown(Target(), ui);
        ShootDown(Target(), ui);
        EngineHost.Run(3f);
        Assert.Equal(LevelManager.LevelState.Won, GameManger.Instance.LevelManager.CurrentLeveState);
        // The back key closes the level-up dialog, then leaves the result screen.
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Frame();
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Run(0.5f);
        Tap();
        EngineHost.Run(1f);
        // After the tap, Escape goes from the mission list back to the main menu.
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal(MenuUIManager.UIState.MainMenuState, SingletonUnity<MenuUIManager>.Instance.CurrentState);
    }

    [Fact]
    public void M14_AfterAWonMissionTheMenuAsksForARatingTillTheMarketIsOpened()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        Assert.Null(EngineHost.FindLive("UIFiveStarDialog"));
        WinAMissionAndGoBackToTheMainMenu();
        // The won mission makes the menu ask for a rating, logged as rate_tips, and its OK opens
        // the market.
        Assert.Contains("flurrySend(rate_tips)", AndroidJavaObject.Calls);
        Call("UIFiveStarDialog", "ClickoK");
        Assert.Contains("internalDirectToMarket()", AndroidJavaObject.Calls);
        Assert.Null(EngineHost.FindLive("UIFiveStarDialog"));
        // Once the market has been opened, a second win must not bring the dialog back.
        WinAMissionAndGoBackToTheMainMenu();
        Assert.Null(EngineHost.FindLive("UIFiveStarDialog"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L6_BackFromTheLevelsBuyDialogPutsTheBuyPanelAwayAndTheScopeSliderTakesAProgressSet()
    {
        Boot();
        Call("UISevenDayBouns", "ClickOk");
        // No drinks are left, so using one opens the level's buy panel.
        PlayerPrefs.SetInt("Drink", 0);
        GameInUIControl ui = StartTheFirstMission();
        ui.ClickUseDrink();
        EngineHost.Frame();
        Assert.True(GameInUIManager.Instance.gameBuy.activeSelf);
        // Escape closes that panel and returns the level to play.
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal(GameInUIManager.State.GamePlayState, GameInUIManager.Instance.CurrentState);
        Assert.False(GameInUIManager.Instance.gameBuy.activeSelf);
        // The scope's slider dragged once off its middle, then set from code.
        ui.ClickSightButton();
        EngineHost.Run(1f);
        // A drag at x 1200 from y 370 to y 300, 70 pixels down, over the scope slider.
        Input.FeedTouch(new Vector2(1200f, 370f), Vector2.zero, TouchPhase.Began);
        EngineHost.Frame();
        Input.FeedTouch(new Vector2(1200f, 300f), new Vector2(0f, -70f), TouchPhase.Moved);
        EngineHost.Frame();
        Input.FeedTouch(new Vector2(1200f, 300f), Vector2.zero, TouchPhase.Ended);
        EngineHost.Frame();
        UISightSlider slider = UnityEngine.Object.FindObjectOfType<UISightSlider>();
        // Progress set from code must read back the same value, 0.5.
        slider.Progress = 0.5f;
        Assert.Equal(0.5f, slider.Progress, 3);
        Assert.Empty(EngineHost.Exceptions);
    }
}
