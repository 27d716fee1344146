/*
 * Drives the main menu scene by listening to MenuUIManager state changes. On entering the
 * main-menu state it resets the camera tour, shows at most one of the tutorial step, the seven-day
 * bonus or the special-offer tips, and refreshes the badge and offer widgets. Each frame Update
 * reads drag input and ticks the special-offer countdown, then LateUpdate refreshes the video
 * cooldown label and moves the camera along cameraPath. The automatic tour and drag input share
 * count, camPosition and tourType: modes 0 and 1 sweep count between 0 and 1, and a drag switches
 * to mode 3, where count eases toward camPosition.
 */
using System;
using System.Text;
using UnityEngine;

public class UIMainMenu : SingletonUnity<UIMainMenu>
{
    protected override void Awake()
    {
        // OnDestroy removes these same two handlers, so a destroyed menu stops receiving state
        // events.
        MenuUIManager instance = SingletonUnity<MenuUIManager>.Instance;
        instance.ExitState += new Action<MenuUIManager.UIState, int>(this.ExitState);
        instance.EnterFourParmState += new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
        UnityAdsHelper.ShowBanner(UnityAdsHelper.AD_POS_BOTM, UnityAdsHelper.AD_TYPE_BANNER);
    }

    /// <summary>
    /// Returns true when the truck or shot tutorial step is active. In that case the tutorial panel
    /// is shown and the caller skips the seven-day bonus dialog so the two do not overlap.
    /// </summary>
    private bool CheckHelper()
    {
        if (SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.TRUCK_STATE))
        {
            SingletonUnity<UITopMenu>.Instance.frameCount = 2;
            SingletonUnity<GameHelperManager>.Instance.AddPanel(this.GoWeapon, 13);
            SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.TRUCK_START_SHOW_STATE, true);
            return true;
        }
        // The shot lesson: from the mission list to the store, else on to the mission list.
        if (SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.SHOT_STATE))
        {
            if (SingletonUnity<GameHelperManager>.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_RETURN_MAIN_HUNTING_MENU_STATE))
            {
                SingletonUnity<GameHelperManager>.Instance.AddPanel(this.ShopButton, 14);
                SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_GO_WEAPON_STORE_STATE);
            }
            else
            {
                SingletonUnity<GameHelperManager>.Instance.AddPanel(this.GoWeapon, 13);
                SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_CLICK_STATE);
            }
            return true;
        }
        return false;
    }

    public void ClickAchievement()
    {
        SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.AchievementState, null, null);
    }

    private void UpdateCDTime()
    {
        // Called from every LateUpdate, so the video button shows a live countdown until the
        // cooldown is over, then the fixed text FREE.
        if (UnityAdsHelper.IsCoolingDownOver())
        {
            this.label_video_time.text = "FREE";
        }
        else
        {
            this.label_video_time.text = UnityAdsHelper.GetCoolingDownTime();
        }
    }

    public void ClickBouns()
    {
        int sevenDayReward = PlayerDataManager.GetSevenDayReward();
        // Reward values below -1 show the offline toast. Values of -1 and above open the bonus
        // dialog with the value as the second message entry, whereas ShowSevenDayBouns opens it
        // only for values above -1.
        if (sevenDayReward < -1)
        {
            SingletonUnity<MenuUIManager>.Instance.Toast("You're currently offline.Please check your connection to claim your bonus.", 2f);
        }
        else
        {
            object[] msg = new object[] { 5, sevenDayReward };
            SingletonUnity<MenuUIManager>.Instance.OpenDialog(null, null, msg);
        }
    }

    public void ClickMoreGame()
    {
        // showMoreGameTips runs after SetMoreGameTips, so the badge reflects whatever
        // GetMoreGameTips returns after that write. Then the player is redirected and a FlurrySend
        // event is logged.
        PlayerDataManager.SetMoreGameTips();
        this.showMoreGameTips();
        SingletonDontDestoryUnity<GameManger>.Instance.DirectToMoreGame();
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_MORE_GAME_CLICK);
    }

    public void ClickOpenSpecialOffer()
    {
        UnityAdsHelper.ToastText("Coming Soon,Please Wait !");
    }

    public void ClickOpenSpecialOfferWeapon()
    {
        // The message id moves up by one for each week since first start: week 0 gives 11 and week
        // 2 gives 13. The same week count is saved before the state changes.
        int messageID = 11 + PlayerDataManager.GetWeeksFromFirstStartGame();
        PlayerDataManager.SaveCurrentSpecialOfferState(PlayerDataManager.GetWeeksFromFirstStartGame());
        SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.SpecialOfferWeaponState, messageID, null);
    }

    public void ClickPlayButton()
    {
        // During the truck tutorial the mission list is skipped, and the current level-mode
        // mission of the current region is loaded straight away. Otherwise the mission list opens.
        if (SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.TRUCK_STATE))
        {
            LevelData currentMissionByMode = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.GetCurrentMissionByMode(PlayerDataManager.GetCurrentRegionName(), LevelData.MissionMode.LevelMode);
            SingletonDontDestoryUnity<GameManger>.Instance.SetLevel(currentMissionByMode, 0.001f);
        }
        else
        {
            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShowMissionState, null, null);
        }
    }

    public void ClickRate()
    {
        // GetFreeCoin is passed as the callback, so the reward is granted only when UnityAdsHelper
        // invokes it.
        UnityAdsHelper.ShowVideoAd(new Action(this.GetFreeCoin));
    }

    private void EnterState(MenuUIManager.UIState state, MenuUIManager.UIState preState, object param, object param2)
    {
        // Only MainMenuState is handled. The tour restarts in the middle of the path (count and
        // camPosition 0.5, forward mode) and any tracked finger is dropped. Pop-ups are picked by
        // short-circuit order: the tutorial step first, then the seven-day bonus, and the
        // special-offer tips only when neither of those showed.
        if (state == MenuUIManager.UIState.MainMenuState)
        {
            this.tourType = 0;
            this.count = 0.5f;
            this.camPosition = 0.5f;
            this.lastTourType = 0;
            this.curTouchIndex = -1;
            SingletonUnity<UITopMenu>.Instance.SetEnableOptions(true);
            if (!this.CheckHelper() && !this.ShowSevenDayBouns())
            {
                this.ShowSpecialOfferTips();
            }
            // InitSpecialOffer only ever lowers x_specialOffer toward an earlier deadline, so it
            // is first reset to a point far in the future. Any running deadline found after that
            // is earlier and replaces it.
            this.x_specialOffer = DateTime.UtcNow.AddDays(1024.0);
            this.InitSpecialOffer();
            this.InitAchievement();
            this.showMoreGameTips();
            this.InitSpecialWeapon();
            // On devices ranked below Medium, the light object and all its children are switched
            // off.
            if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() < PerformanceManager.PerformanceLevel.Medium)
            {
                this.LightGo.SetActiveRecursively(false);
            }
        }
    }

    private void ExitState(MenuUIManager.UIState state, int value)
    {
    }

    private void GetFreeCoin()
    {
        // Runs as the video ad callback. The watch time is stored, 2000 is added through
        // AddCoinsOne and 20 through AddConisTwo, and a single Save then persists them.
        UnityAdsHelper.SetLastWatchTime();
        PlayerDataManager.AddCoinsOne(2000);
        PlayerDataManager.AddConisTwo(20);
        PlayerDataManager.Save();
    }

    private void InitAchievement()
    {
        // Badge rules: 0 or below hides the badge, 1 to 9 shows the number, and anything above 9
        // shows "!". For example, 12 shows "!" and 4 shows "4".
        int achievementState = Singleton<AchievementManager>.Instance.GetAchievementState();
        if (achievementState <= 0)
        {
            this.AchievementRedTipsContainer.SetActiveRecursively(false);
        }
        else if (achievementState > 9)
        {
            this.AchievementRedTipsContainer.SetActiveRecursively(true);
            this.RedTipsAchievementLabel.text = "!";
        }
        else
        {
            this.AchievementRedTipsContainer.SetActiveRecursively(true);
            this.RedTipsAchievementLabel.text = achievementState.ToString();
        }
    }

    /// <summary>
    /// Keeps the earliest deadline not yet passed among packages that have a limitTime and turns on
    /// the per-frame countdown. If none has a limit still running, the label is fixed text. If the
    /// list is empty, the container is hidden.
    /// </summary>
    private void InitSpecialOffer()
    {
        this.needUpdateSpecialOfferTime = false;
        System.Collections.Generic.List<PackageData> packageDataList = DataManager.GetPackageDataList();
        if (packageDataList.Count == 0)
        {
            this.SpecialOfferContainer.SetActiveRecursively(false);
        }
        else
        {
            for (int i = 0; i < packageDataList.Count; i++)
            {
                // Only packages with a positive limitTime count. Each deadline comes from
                // GetFirstStartGameTime with that limitTime and must still be later than the
                // current UTC time.
                if (packageDataList[i].limitTime > 0 && PlayerDataManager.GetFirstStartGameTime((float)packageDataList[i].limitTime) > DateTime.UtcNow)
                {
                    this.needUpdateSpecialOfferTime = true;
                    DateTime time = PlayerDataManager.GetFirstStartGameTime((float)packageDataList[i].limitTime);
                    if (time < this.x_specialOffer)
                    {
                        this.x_specialOffer = time;
                    }
                }
            }
            // If no deadline is running, the countdown flag stays false, so Update leaves this
            // fixed text alone.
            if (!this.needUpdateSpecialOfferTime)
            {
                this.label_specialOffer.text = "Special Offer";
            }
        }
    }

    private void InitSpecialWeapon()
    {
        // The offer-weapon button is hidden when NeedChangeSpecialOfferState is false, and nothing
        // in this class shows it again.
        if (!PlayerDataManager.NeedChangeSpecialOfferState())
        {
            this.SpecialOfferWeaponContainer.SetActiveRecursively(false);
        }
    }

    private void LateUpdate()
    {
        // The tour step per second is tourSpeed * timeLine. With a path length of 10, timeLine is
        // 0.2 / 10 = 0.02, so count moves 0.01 per second and the sweep from 0.5 to 1 takes 50
        // seconds. At each end count is clamped, the direction flips, and lastTourType records the
        // new direction so a finished drag resumes the tour that way.
        this.UpdateCDTime();
        switch (this.tourType)
        {
            case 0:
                this.count += ((this.tourSpeed * this.timeLine) * Time.deltaTime);
                if (this.count >= 1f)
                {
                    this.count = 1f;
                    this.tourType = 1;
                    this.lastTourType = 1;
                }
                // Keeping camPosition equal to count during the tour makes a drag start from where
                // the camera already is, so entering mode 3 causes no jump.
                this.camPosition = this.count;
                break;

            case 1:
                this.count -= ((this.tourSpeed * this.timeLine) * Time.deltaTime);
                if (this.count <= 0f)
                {
                    this.count = 0f;
                    this.tourType = 0;
                    this.lastTourType = 0;
                }
                this.camPosition = this.count;
                break;

            case 3:
                // In drag mode count eases toward the drag target. At 60 frames per second, each
                // frame closes about a sixth (10/60) of the remaining gap.
                this.count = Mathf.Lerp(this.count, this.camPosition, Time.deltaTime * 10f);
                break;
        }
        // Runs for every tourType. A value with no case, such as the initial -1, leaves count
        // where it is.
        this.UpdateLookConstraints(this.count);
    }

    private void LoadWeapon()
    {
        WeaponTableData weaponTableData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());
        // Spawns the model of the weapon in use at the fixed weaponPosition and weaponRotate pose.
        SingletonUnity<MenuUIManager>.Instance.CreateWeapon(weaponTableData, this.weaponPosition, this.weaponRotate, 1f);
    }

    protected override void OnDestroy()
    {
        if (SingletonUnity<MenuUIManager>.Exists)
        {
            // Removal needs delegates built on the same target and method as the ones added in
            // Awake. Delegate equality compares both, so these new objects remove the originals.
            MenuUIManager instance = SingletonUnity<MenuUIManager>.Instance;
            instance.ExitState -= new Action<MenuUIManager.UIState, int>(this.ExitState);
            instance.EnterFourParmState -= new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
        }
    }

    private void showMoreGameTips()
    {
        bool activeRecursively = false;
        // The badge shows only after more than one game start, while GetMoreGameTips is true and
        // the server time is above zero. In every other case it is hidden.
        if (((PlayerDataManager.GetGameTimes() > 1) && PlayerDataManager.GetMoreGameTips()) && (SingletonDontDestoryUnity<GameManger>.Instance.GetServerTime() > 0L))
        {
            activeRecursively = true;
        }
        this.BounsTipsContainer.SetActiveRecursively(activeRecursively);
    }

    private bool ShowSevenDayBouns()
    {
        if (!UIMainMenu.sevenDayBonusChecked)
        {
            int sevenDayReward = PlayerDataManager.GetSevenDayReward();
            // The static flag is set before the reward is checked. The bonus is therefore offered
            // at most once while the static keeps its value, even across menu instances and even
            // when no reward is due.
            UIMainMenu.sevenDayBonusChecked = true;
            if (sevenDayReward > -1)
            {
                object[] msg = new object[] { 5, sevenDayReward };
                SingletonUnity<MenuUIManager>.Instance.OpenDialog(null, null, msg);
                return true;
            }
        }
        return false;
    }

    private void ShowSpecialOfferTips()
    {
        if (PlayerDataManager.GetSpecialOfferTips())
        {
            // List.Find returns null when no package has isDialogTips set, and that null is what
            // the dialog receives. The tips flag is saved right after the dialog opens.
            object[] msg = new object[] { 7, DataManager.GetPackageDataList().Find(package => package.isDialogTips) };
            SingletonUnity<MenuUIManager>.Instance.OpenDialog(null, null, msg);
            PlayerDataManager.SaveSpecialOfferTips();
        }
    }

    private void Start()
    {
        SingletonUnity<UITopMenu>.Instance.SetEnableOptions(true);
        this.cameraPath.InitCurve(false);
        // Dividing by the path length makes the tour step per second shrink as the path gets
        // longer, so tourSpeed is not tied to one path size.
        this.timeLine = this.cameraPath_timeCosntant / this.cameraPath.PathLength;
    }

    private void TouchEvent()
    {
        // On Android, the first touch that UICamera.UseTouch does not claim is tracked through
        // curTouchIndex, and other fingers are ignored until it ends. On other platforms the left
        // mouse button drags, and a startMovingPoint equal to Vector2.zero means no drag has
        // started.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (!UICamera.UseTouch(touch.fingerId))
                    {
                        if (this.curTouchIndex == -1)
                        {
                            this.curTouchIndex = touch.fingerId;
                            this.startMovingPoint = touch.position;
                            this.tourType = 3;
                        }
                        else if (this.curTouchIndex == touch.fingerId)
                        {
                            this.delta_movingpoint = touch.position - this.startMovingPoint;
                            this.startMovingPoint = touch.position;
                            // Horizontal movement is turned into inches through the screen DPI,
                            // then scaled by 0.245. For example, a 160-pixel swipe right at 320
                            // DPI is 0.5 inch and lowers camPosition by 0.1225. Clamp01 keeps the
                            // result inside the path.
                            this.camPosition -= ((this.delta_movingpoint.x / MyGlobalDefine.GetScreenDPI()) * 2.45f) * 0.1f;
                            this.camPosition = Mathf.Clamp01(this.camPosition);
                            // On release or cancel the finger is freed and the tour resumes in the
                            // direction it last had.
                            if ((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled))
                            {
                                this.curTouchIndex = -1;
                                this.startMovingPoint = Vector2.zero;
                                this.tourType = this.lastTourType;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no touches at all, tracking is cleared and the tour resumes.
                this.curTouchIndex = -1;
                this.startMovingPoint = Vector2.zero;
                this.tourType = this.lastTourType;
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                // The first held frame only records the start point. Movement is applied from the
                // second frame on.
                if (this.startMovingPoint == Vector2.zero)
                {
                    this.startMovingPoint = Input.mousePosition;
                    this.tourType = 3;
                }
                else
                {
                    this.delta_movingpoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - this.startMovingPoint;
                    this.startMovingPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    this.camPosition -= ((this.delta_movingpoint.x / MyGlobalDefine.GetScreenDPI()) * 2.45f) * 0.1f;
                    this.camPosition = Mathf.Clamp01(this.camPosition);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                this.startMovingPoint = Vector2.zero;
                this.tourType = this.lastTourType;
            }
        }
    }

    private void Update()
    {
        this.TouchEvent();
        // The countdown shows whole hours, so days are folded in: 1 day, 2 h, 3 min and 4 s show
        // as 26:02:04. Once the deadline passes, the far-future value is restored and
        // InitSpecialOffer looks for the next running deadline or falls back to the fixed label.
        if (this.needUpdateSpecialOfferTime)
        {
            TimeSpan span = TimeSpan.Zero;
            if (this.x_specialOffer >= DateTime.UtcNow)
            {
                span = this.x_specialOffer - DateTime.UtcNow;
                // Setting Length to 0 empties the shared builder, so this frame's text is not
                // appended to the last one.
                this.stringBuilder.Length = 0;
                this.label_specialOffer.text = this.stringBuilder.AppendFormat(this.MT_FORMAT_STRING, span.Hours + (span.Days * 24), span.Minutes, span.Seconds).ToString();
            }
            else
            {
                this.x_specialOffer = DateTime.UtcNow.AddDays(1024.0);
                this.InitSpecialOffer();
            }
        }
    }

    private void UpdateLookConstraints(float percentage)
    {
        // Does nothing when no cameraPath is assigned. Otherwise the camera takes the position and
        // rotation evaluated at that fraction of the path.
        if (this.cameraPath != null)
        {
            Vector3 position = Vector3.zero;
            Quaternion quaternion = Quaternion.identity;
            this.cameraPath.Evaluate(percentage, ref position, ref quaternion);
            this.cameraTransform.transform.position = position;
            this.cameraTransform.transform.rotation = quaternion;
        }
    }

    public CameraPath cameraPath;
    public Transform cameraTransform;
    public GameObject GoWeapon;
    public GameObject ShopButton;
    public GameObject SpecialOfferContainer;
    public GameObject BounsTipsContainer;
    public GameObject LightGo;
    public UILabel RedTipsAchievementLabel;
    public GameObject AchievementRedTipsContainer;
    public GameObject SpecialOfferWeaponContainer;
    public UILabel label_specialOffer;
    public UILabel label_video_time;
    private bool needUpdateSpecialOfferTime;
    private float timeLine;
    private float camPosition;
    /// <summary>
    /// Static, so it is shared by every UIMainMenu and survives the menu being destroyed and
    /// rebuilt.
    /// </summary>
    public static bool sevenDayBonusChecked;
    private Vector2 delta_movingpoint;
    /// <summary>
    /// 0 sweeps forward, 1 sweeps backward and 3 follows a drag.
    /// </summary>
    private int tourType;
    /// <summary>
    /// A far-future start value, so the first running deadline found is always earlier than it.
    /// </summary>
    private DateTime x_specialOffer = DateTime.UtcNow.AddDays(1024.0);
    private float tourSpeed = 0.5f;
    private float count = 0.5f;
    private float cameraPath_timeCosntant = 0.2f;
    private Vector3 weaponRotate = new Vector3(359.9283f, 222.3534f, 88.88901f);
    private StringBuilder stringBuilder = new StringBuilder(512);
    /// <summary>
    /// -1 means no finger is being tracked.
    /// </summary>
    private int curTouchIndex = -1;
    private string MT_FORMAT_STRING = "{0:D2}:{1:D2}:{2:D2}";
    /// <summary>
    /// Holds -1 until EnterState sets it to 0.
    /// </summary>
    private int lastTourType = -1;
    private Vector2 startMovingPoint = Vector2.zero;
    private Vector3 weaponPosition = new Vector3(-3.155223f, 0.7630245f, 1.417437f);
}
