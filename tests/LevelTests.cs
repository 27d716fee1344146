// Jobs L1 to L5: a mission's level, from accepting it through the scene between to its end, driven by
// the in-game UI's handlers, the view turned as a drag turns it, the time run as the player runs it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Set by StartHunt once the hunt has begun. Tests that only call LoadLevel leave it null.
    /// </summary>
    private GameInUIControl ui;

    /// <summary>Accepts a mission of Region1 (the first and the third: two Deer to kill), in the game
    /// mode given if any, and taps through the scene between.</summary>
    private void LoadLevel(int mission, LevelData.MissionMode mode = LevelData.MissionMode.LevelMode, LevelData.GameMode? gameMode = null)
    {
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Run(1f);
        // The index picks from Region1's list in the chosen mission mode. A given game mode
        // overwrites the one stored in that LevelData before SetLevel reads it; null keeps the
        // stored one.
        LevelData level = DataManager.GetLevelDataList("Region1", mode)[mission];
        level.gameMode = gameMode ?? level.gameMode;
        GameManger.Instance.SetLevel(level);
        EngineHost.Run(2f);
        // Two seconds after SetLevel the scene between, Empty, must be loaded. The tap moves on
        // from it, and the half second lets the level's scene come in.
        Assert.Equal("Empty", Application.loadedLevelName);
        Tap();
        EngineHost.Run(0.5f);
    }

    private void StartHunt(int mission, LevelData.MissionMode mode = LevelData.MissionMode.LevelMode, LevelData.GameMode? gameMode = null)
    {
        LoadLevel(mission, mode, gameMode);
        GameInUIManager.Instance.ClickStartGame();
        EngineHost.Run(2f);
        // The UI control is fetched only after the start and the 2 s run, so it is the one live in
        // the hunt.
        ui = Object.FindObjectOfType<GameInUIControl>();
    }

    [Fact]
    public void L1_LevelLoadsShowsTheTargetAndStartsTheHunt()
    {
        LoadLevel(0);
        Assert.Equal("Level1", Application.loadedLevelName);
        // Before the start the camera is in its show state, exactly one showcase Deer exists, and
        // the preview panel is up.
        Assert.Equal(PlayerCamera.State.StartShow, PlayerCamera.Instance.currentCameraState);
        Animal shown = ListedUnity<Animal>.List.Single();
        Assert.True(shown.isShowCaseAnimal);
        Assert.Equal("Deer", shown.AnimalData.AnimalName);
        Assert.True(GameInUIManager.Instance.gamePreView.activeInHierarchy);

        GameInUIManager.Instance.ClickStartGame();
        EngineHost.Run(2f);
        Assert.Equal(GameInUIManager.State.GamePlayState, GameInUIManager.Instance.CurrentState);
        // Two of the target at least, and the rest up to the count the device takes (4 at its top
        // level) picked at random.
        Assert.Equal(4, ListedUnity<Animal>.List.Count);
        Assert.True(ListedUnity<Animal>.List.Count(a => a.IsLiveTarget) >= 2);
        Assert.DoesNotContain(ListedUnity<Animal>.List, a => a.isShowCaseAnimal);
        Assert.Equal(Weapon.IDLE_STATE, GameManger.Instance.Player.CurrentWeapon.CurrentStateId);
        // Precision 0 rounds both values to whole seconds, so 57.5 up to just under 58.5 passes
        // after the 2 s run. The label's first five characters must read 00:58.
        Assert.Equal(58f, GameManger.Instance.LevelManager.LeftTime, 0);
        Assert.Equal("00:58", Object.FindObjectOfType<GameInUIControl>().UIGameProggressTime.text.Substring(0, 5));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L2_WalkSightZoomShootAndReload()
    {
        StartHunt(2);
        Player player = GameManger.Instance.Player;
        Vector3 start = PlayerCamera.Instance.transform.position;
        // Two taps on the right-go button, each followed by 1 s, must move the camera more than
        // one unit along x. The weapon must be idle afterwards.
        ui.ClickRightGoButton();
        EngineHost.Run(1f);
        ui.ClickRightGoButton();
        EngineHost.Run(1f);
        Assert.True(PlayerCamera.Instance.transform.position.x > start.x + 1f);
        Assert.Equal(Weapon.IDLE_STATE, player.CurrentWeapon.CurrentStateId);

        ui.ClickSightButton();
        EngineHost.Run(1f);
        Assert.True(player.IsInSight);
        // A drag down the scope's slider, at the screen's right, zooms in to the weapon's top power.
        Input.FeedTouch(new Vector2(1200f, 360f), Vector2.zero, TouchPhase.Began);
        EngineHost.Frame();
        Input.FeedTouch(new Vector2(1200f, 60f), new Vector2(0f, -300f), TouchPhase.Moved);
        EngineHost.Frame();
        Input.FeedTouch(new Vector2(1200f, 60f), Vector2.zero, TouchPhase.Ended);
        EngineHost.Frame();
        Assert.Equal(50f / 8f, PlayerCamera.Instance.CurrentFov, 3);

        // The deer followed until it falls: a first shot that misses does not fail the kill.
        Animal deer = Target();
        ShootDown(deer, ui);
        Assert.True(deer.IsDie);
        // With the default aim the deer is hit in the Lung. At least one round has left the
        // magazine, which a reload fills to 5, and the kill is counted.
        Assert.Equal("Lung", deer.GetLastShotInfo(false).bodyData.BodyName);
        Assert.True(player.CurrentWeapon.MagazineBulletNum < 5);
        Assert.Equal(1, GameManger.Instance.LevelManager.MaxKills);

        // The bolt is worked out of the sight, then the player is back in it and may reload.
        EngineHost.Run(3f);
        Assert.True(player.IsInSight);
        // The reload runs for 4 s and must leave 5 rounds in the magazine.
        ui.ClickLoadButton();
        EngineHost.Run(4f);
        Assert.Equal(5, player.CurrentWeapon.MagazineBulletNum);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L2_AHeartShotCountsForAHeartGoalAndALungShotDoesNot()
    {
        // Hunt4: two Deer with a Heart shot. The organs fill the middle half of the deer's height, in
        // thirds from the top: Brain, Lung, Heart.
        StartHunt(3);
        ui.ClickSightButton();
        EngineHost.Run(1f);
        Animal deer = Target();
        // Passing a third to ShootDown places the hit in the Heart band, and that kill counts. The
        // second deer, shot with the default, is hit in the Lung and MaxKills stays 1.
        ShootDown(deer, ui, 1f / 3f);
        Assert.Equal("Heart", deer.GetLastShotInfo(false).bodyData.BodyName);
        Assert.Equal(1, GameManger.Instance.LevelManager.MaxKills);
        deer = Target();
        ShootDown(deer, ui);
        Assert.Equal("Lung", deer.GetLastShotInfo(false).bodyData.BodyName);
        Assert.Equal(1, GameManger.Instance.LevelManager.MaxKills);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L3_AnimalsWalkThenShotAtRunOffTheMap()
    {
        StartHunt(0);
        // Each idle clip's end gives a one-in-four chance to walk off.
        EngineHost.Run(15f);
        Assert.Contains(ListedUnity<Animal>.List, a => a.HasWalked);

        // A touch delta of (0, 400) turns the view before the shot. Whether the shot hits anything
        // is not checked.
        PlayerCamera.Instance.OnTouchInput(new Vector2(0f, 400f));
        EngineHost.Run(0.5f);
        ui.ClickShotButton();
        // Each animal's state types are gathered every frame for 750 frames. Every animal must
        // have been in both Vigilance and Flee. Afterwards no live target may remain, and the
        // level must end as Lost.
        Dictionary<Animal, HashSet<System.Type>> seen = ListedUnity<Animal>.List.ToDictionary(a => a, a => new HashSet<System.Type>());
        for (int i = 0; i < 25 * 30; i++)
        {
            EngineHost.Frame();
            foreach (Animal a in ListedUnity<Animal>.List)
            {
                seen[a].Add(a.CurrentState.GetType());
            }
        }
        Assert.All(seen.Values, states => Assert.Equal(new[] { typeof(Vigilance), typeof(Flee) }, states.Intersect(new[] { typeof(Vigilance), typeof(Flee) })));
        Assert.Empty(ListedUnity<Animal>.List.Where(a => a.IsLiveTarget));
        Assert.Equal(LevelManager.LevelState.Lost, GameManger.Instance.LevelManager.CurrentLeveState);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L4_TheResultShowsEachRewardPartPaidOnceAndNextOpensTheRegionsNextMission()
    {
        StartHunt(0);
        // Cash before the hunt, so the payout can be checked as a difference.
        int cash = PlayerDataManager.GetCoinsOne();
        // Each deer followed until it falls: a first shot that misses does not cost the win.
        ui.ClickSightButton();
        EngineHost.Run(1f);
        ShootDown(Target(), ui);
        ShootDown(Target(), ui);
        EngineHost.Run(3f);
        Assert.Equal(GameInUIManager.State.GameOverState, GameInUIManager.Instance.CurrentState);
        GameInOver over = GameInUIManager.Instance.gameInOver.GetComponent<GameInOver>();
        Assert.Equal("Mission complete", over.TitleLabel.text);
        Assert.Equal("1000", over.LevelRewardLabel.text);
        // The five reward parts are summed from their labels. The sum must exceed the 1000 level
        // reward alone and must match the total label.
        int total = new[] { over.LevelRewardLabel, over.QualityRewardLabel, over.HeartRewardLabel, over.LungRewardLabel, over.BrainRewardLabel }.Sum(l => int.Parse(l.text));
        Assert.True(total > 1000);
        Assert.Equal(total.ToString(), over.TotalRewardLabel.text);
        // The parts once, and 200 for reaching level 2.
        Assert.Equal(cash + total + 200, PlayerDataManager.GetCoinsOne());
        // Winning the first mission sets Region1's level-mode progress to 1.
        Assert.Equal(1, PlayerDataManager.GetRegionLevelProgress("Region1LevelMode"));

        Assert.True(over.NextButton.activeInHierarchy);
        // Next makes Tutorial2 the current mission and the tap leads to Main. The cash is
        // unchanged on the way, so the reward was not paid a second time.
        over.ClickNext();
        EngineHost.Run(0.5f);
        Assert.Equal("Tutorial2", GameManger.Instance.LevelManager.CurrentLevelData.LevelName);
        Tap();
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal(cash + total + 200, PlayerDataManager.GetCoinsOne());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L4_ALostLessonsTipsCloseOnTheBackKeyToTheResultWhoseRetryPlaysItAgain()
    {
        StartHunt(0);
        // With no kill, 59 s of play ends the mission as Lost. The lesson's tips come up in the
        // help-over state before the result.
        EngineHost.Run(59f);
        Assert.Equal(LevelManager.LevelState.Lost, GameManger.Instance.LevelManager.CurrentLeveState);
        Assert.Equal(GameInUIManager.State.GameHelpOverState, GameInUIManager.Instance.CurrentState);
        // The back key closes the tips and shows the failed result. It has no Next button, and no
        // progress is recorded.
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal(GameInUIManager.State.GameOverState, GameInUIManager.Instance.CurrentState);
        GameInOver over = GameInUIManager.Instance.gameInOver.GetComponent<GameInOver>();
        Assert.Equal("Mission failed", over.TitleLabel.text);
        Assert.False(over.NextButton.activeInHierarchy);
        Assert.Equal(0, PlayerDataManager.GetRegionLevelProgress("Region1LevelMode"));

        int energy = PlayerDataManager.GetPlayerEnergy();
        // Retry within 2 s of the end, before the end's own unload is due.
        over.ClickRetry();
        EngineHost.Run(0.5f);
        Tap();
        EngineHost.Run(2f);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.NotNull(GameManger.Instance.Player);
        Assert.Equal("Tutorial1", GameManger.Instance.LevelManager.CurrentLevelData.LevelName);
        // The retry costs one energy and reloads Level1 with Tutorial1 and a player present.
        Assert.Equal(energy - 1, PlayerDataManager.GetPlayerEnergy());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L4_AKillShortOfTheGoalOffersContinueWhichKeepsTheKillAndGiveUpShowsTheFailure()
    {
        // The same helper state Boot sets to take the player past the tutorial.
        PlayerDataManager.SetGameHelper(GameHelperManager.HelpState.THERMAL_STATE);
        StartHunt(0, LevelData.MissionMode.CampaignMode);
        ui.ClickSightButton();
        EngineHost.Run(1f);
        ShootDown(Target(), ui);
        // After one kill and 40 s with the goal unmet, the UI enters the pre-over state and shows
        // the offer.
        EngineHost.Run(40f);
        Assert.Equal(1, GameManger.Instance.LevelManager.MaxKills);
        Assert.Equal(GameInUIManager.State.GamePreOverState, GameInUIManager.Instance.CurrentState);
        PreOverDialog offer = SingletonUnity<UITopMenu>.Instance.PreOverDialog.GetComponent<PreOverDialog>();
        Assert.True(offer.gameObject.activeInHierarchy);

        int energy = PlayerDataManager.GetPlayerEnergy();
        // Continue reloads Level1 through the scene between. After the new start the kill is kept,
        // 58 s show again and no energy is spent.
        offer.ClickContinue();
        EngineHost.Run(0.5f);
        Tap();
        Assert.Equal("Level1", Application.loadedLevelName);
        GameInUIManager.Instance.ClickStartGame();
        EngineHost.Run(2f);
        Assert.Equal(1, GameManger.Instance.LevelManager.MaxKills);
        Assert.Equal(58f, GameManger.Instance.LevelManager.LeftTime, 0);
        Assert.Equal(energy, PlayerDataManager.GetPlayerEnergy());

        // Letting the time run out again brings the offer back. Giving up shows the failed result
        // and pays its total at once.
        EngineHost.Run(60f);
        offer = SingletonUnity<UITopMenu>.Instance.PreOverDialog.GetComponent<PreOverDialog>();
        Assert.True(offer.gameObject.activeInHierarchy);
        int cash = PlayerDataManager.GetCoinsOne();
        offer.ClickGiveUp();
        EngineHost.Frame();
        Assert.Equal(GameInUIManager.State.GameOverState, GameInUIManager.Instance.CurrentState);
        GameInOver over = GameInUIManager.Instance.gameInOver.GetComponent<GameInOver>();
        Assert.Equal("Mission failed", over.TitleLabel.text);
        // A fifth of the bonus for a lost mission with a kill.
        Assert.Equal("200", over.LevelRewardLabel.text);
        Assert.Equal(cash + int.Parse(over.TotalRewardLabel.text), PlayerDataManager.GetCoinsOne());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L5_PauseStopsTimeResumeGoesOnExitLeaves()
    {
        StartHunt(0);
        // The left time read right after the pause must be unchanged 2 s later. After resuming,
        // more than 0.9 s must run off in 1 s.
        ui.ClickPauseButton();
        float left = GameManger.Instance.LevelManager.LeftTime;
        EngineHost.Run(2f);
        Assert.Equal(GameInUIManager.State.GamePauseState, GameInUIManager.Instance.CurrentState);
        Assert.Equal(left, GameManger.Instance.LevelManager.LeftTime);

        GameInUIManager.Instance.ReturnPause();
        EngineHost.Run(1f);
        Assert.Equal(GameInUIManager.State.GamePlayState, GameInUIManager.Instance.CurrentState);
        Assert.True(GameManger.Instance.LevelManager.LeftTime < left - 0.9f);

        // The back key during play also pauses. Exiting from the pause restores a time scale of 1
        // and leaves through Empty to Main.
        Input.FeedKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal(GameInUIManager.State.GamePauseState, GameInUIManager.Instance.CurrentState);
        GameInUIManager.Instance.GameInPauseExit();
        EngineHost.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Empty", Application.loadedLevelName);
        Tap();
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L2_AWallStopsEveryPelletOfASpreadShotAndHoldsItsEffectPoint()
    {
        // Owning the shotgun and making it current gives a spread shot.
        PlayerDataManager.SaveWeaponState("Shotgun01", 1L);
        PlayerPrefs.SetString("CurrentWeapon", "Shotgun01");
        StartHunt(2);
        Animal deer = Target();
        // Every other animal is pushed 40 units further out along its line from the target deer.
        // Only the wall is then left to stop the pellets.
        foreach (Animal other in ListedUnity<Animal>.List.Where(a => a != deer))
        {
            other.Position += (other.Position - deer.Position).normalized * 40f;
        }
        Aim(deer);
        Vector3 eye = PlayerCamera.Instance.transform.position;
        GameObject wall = new GameObject("Wall");
        wall.layer = 9;
        // The wall is a 6-unit cube on layer 9, halfway between the eye and the deer's middle
        // point.
        wall.transform.position = Vector3.Lerp(eye, deer.MiddlePoint, 0.5f);
        wall.AddComponent<BoxCollider>().size = Vector3.one * 6f;
        Vector3 effect = Vector3.zero;
        // Captures the point reported by Messager.WeaponEffect. No pellet may reach the deer, and
        // that point must lie nearer the eye than the deer does.
        System.Action<Weapon, bool, Vector3> seen = (w, b, point) => effect = point;
        Messager.WeaponEffect += seen;
        ui.ClickShotButton();
        EngineHost.Frame();
        // Removed after the one frame so the handler does not stay on the event after this test.
        Messager.WeaponEffect -= seen;
        Assert.Null(deer.GetLastShotInfo(false));
        Assert.True(Vector3.Distance(eye, effect) < Vector3.Distance(eye, deer.MiddlePoint));

        // The finer test: a ray from past the deer that leads away from it does not meet it.
        Vector3 away = (deer.MiddlePoint - eye).normalized;
        List<Animal.HitResult> hits;
        Assert.True(deer.DoMoreDetect(new Ray(eye, away), out hits));
        // A ray from the eye toward the deer is detected. A ray started 5 units past its middle
        // point and leading further away is not.
        Assert.False(deer.DoMoreDetect(new Ray(deer.MiddlePoint + away * 5f, away), out hits));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L3_AStunWithArgumentsEndsAndAWoundedAnimalSentFleeingLimps()
    {
        StartHunt(2);
        Animal deer = Target();
        // Stun is entered with an argument of 0. After StunSeconds × 1.2 plus 1 s it must have
        // ended; a StunSeconds of 10, for example, gives 13 s.
        deer.CurrentState.SetState((int)Animal.AnimalState.Stun, 0);
        EngineHost.Run(PlayerDataManager.StunSeconds * 1.2f + 1f);
        Assert.IsNotType<Stun>(deer.CurrentState);

        deer.TestNotifyHitWalk();
        // After the hit notice, a flight must play WoundWalk at no more than walking speed.
        deer.Flee(0, VectorXZ.zero);
        EngineHost.Run(1f);
        Assert.Equal(AnimationType.WoundWalk, deer.AnimType);
        Assert.True(deer.CurrentSpeed <= deer.walkSpeed);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L3_PastANodeAnAnimalGoesRoundTheNextObstacleTowardTheNextNode()
    {
        StartHunt(2);
        Animal deer = Target();
        Node[] path = new[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 14f), new Vector3(30f, 0f, 36f) }.Select(p =>
        {
            Node node = new GameObject().AddComponent<Node>();
            node.transform.position = p;
            return node;
        }).ToArray();
        // The first obstacle stands between the first two nodes, the second between the second
        // node's far side and the third node.
        foreach (Vector3[] box in new[] { new[] { new Vector3(0f, 0f, 7f), new Vector3(10f, 10f, 2f) }, new[] { new Vector3(20f, 0f, 30f), new Vector3(2f, 10f, 10f) } })
        {
            GameObject obstacle = new GameObject();
            obstacle.layer = 10;
            obstacle.transform.position = box[0];
            obstacle.AddComponent<BoxCollider>().size = box[1];
        }
        // The navigation is built with the deer on the first node, then the deer is moved to (8,
        // 30), past the second node. The straight line to the third node (30, 36) meets the second
        // box's near face x = 19 at z = 33 and its far face x = 21 at about z = 33.5. Both lie
        // inside the box's z span of 25 to 35, so the line is blocked.
        deer.Position = Vector3.zero;
        NodeNavigation way = new NodeNavigation(deer, path, path[2], VectorXZ.zero);
        deer.Position = new Vector3(8f, 0f, 30f);
        way.CalculateDirection(deer);
        // The corner on the third node's side, not on the second's.
        Assert.True(way.CalculateDirection(deer).z > 0f);
    }

    [Fact]
    public void L6_AThrownGrenadeFliesFreeAndAWeaponChangeBeforeOneIsHeldIsSafe()
    {
        StartHunt(2);
        Player player = GameManger.Instance.Player;
        player.UseStunGrenade();
        // Frames run until the weapon reaches the throw state, for at most 30 frames.
        for (int i = 0; i < 30 && player.CurrentWeapon.CurrentStateId != Weapon.THROW_GRENADE_STATE; i++)
        {
            EngineHost.Frame();
        }
        // A weapon change on the throw's first frame, before the pool's grenade is in the hand.
        player.ChangeWeapon(0.2f);
        // After the change settles, a second throw must leave the grenade with no parent 1 s
        // later.
        EngineHost.Run(1f);
        player.UseStunGrenade();
        EngineHost.Run(1f);
        Assert.Null(Object.FindObjectOfType<StungrenadeControl>().transform.parent);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L9_AWaveLevelWithNoNodeToRiseFromSpawnsNothingAndGoesOn()
    {
        // Tutorial3's deer in waves: region 0 of Level1 has no InState node.
        StartHunt(2, gameMode: LevelData.GameMode.Wave_Mode);
        // After 10 s nothing has spawned, yet the clock has kept running below 50 s.
        EngineHost.Run(10f);
        Assert.Empty(ListedUnity<Animal>.List);
        Assert.True(GameManger.Instance.LevelManager.LeftTime < 50f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void L4_WithTooFewMissionsFittingRandomSlotsStayEmptyAndAWonMissionKeepsItsSlot()
    {
        Assert.True(EngineHost.Start("Main"));
        EngineHost.Run(1f);
        LevelManager levels = GameManger.Instance.LevelManager;
        // Three picks for Region1, drawn at the starting player level.
        List<LevelData> picks = levels.UpdateRandomMission("Region1");
        // Past every mission's level range, nothing fits.
        PlayerPrefs.SetInt("PlayerLevel", 100);
        // With the won mission passed, the list comes back equal to the earlier picks. Without it,
        // all three slots are null and no random mission is current.
        Assert.Equal(picks, levels.UpdateRandomMission("Region1", picks[2]));
        Assert.Equal(new LevelData[3], levels.UpdateRandomMission("Region1"));
        Assert.Null(levels.GetCurrentMissionByMode("Region1", LevelData.MissionMode.RandomMode));
        // allRandomMission is static, so it is cleared to keep these picks out of later tests.
        LevelManager.allRandomMission.Clear();
    }
}
