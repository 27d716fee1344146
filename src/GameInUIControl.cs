/*
 * Drives the in-game HUD for one shooting level: it turns button clicks, screen drags and mouse
 * input into Player touch events and camera turns, and refreshes the ammo, drink, battery, timer
 * and target-name displays from game state every frame. Update is the hub: it applies the walk
 * toggles set by the left and right buttons, then calls the refresh, input, timer, target and
 * thermal methods, and finally enables or disables the fire, sight and reload controls from the
 * weapon state. When GameInUIManager enters the play state, EnterState resets the per-level caches
 * and SetGameHelper picks which tutorial, if any, to run and which controls to hide. Tutorial
 * steps then move forward from the click handlers, the drag code, ShowObjectInfo, InfraredUpdate
 * and timed callbacks through GameHelperManager. Start must run before Update, since the cached
 * player is set there.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class GameInUIControl : MonoBehaviour
{
    /// <summary>
    /// Cached from GameManger in Start; every per-frame method reads it, so nothing here works
    /// before Start has run.
    /// </summary>
    private Player player;
    public GameObject ScopeSight;
    public GameObject LeftGoGameObject;
    public GameObject RightGoGameObject;
    public GameObject ShotButtonGameObject;
    public GameObject SightButtonGameObject;
    public GameObject BulletInfoGameObject;
    public GameObject ShotButtonBgGameObject;
    public GameObject UIPauseGameObject;
    public GameObject UILoadGameObject;
    public GameObject UIDrinkGameObject;
    public GameObject UIInfraredGameObject;
    public GameObject UIBatteryGameObject;
    public Transform UIDrinkBgTrans;
    public UISprite InfraredIconTips;
    public UISprite InfraredBkTips;

    public UIButton GrenadeButton;
    public UIButton NightVisionButton;

    public UILabel UIMaxBulletLabel;
    public UILabel UICurrentBulletLabel;
    public UILabel UILabelshowObjectData;
    public UILabel UIDrinkLabel;

    public GameObject UIDrinkInfo;
    public TweenAlpha UIDrinkInfoAlpha;

    public UILabel UIBatteryLabel;
    public GameObject UIBatteryInfo;
    public TweenAlpha UIBatteryInfoAlpha;

    public ParticleSystem UIBatterySystem;
    public UISlider InfraredSlider;
    public UIButton UIDrinkButton;
    public UIButton UIReloadButton;
    public UIButton UIBatteryButton;
    public UILabel UIGameProggressTime;
    /// <summary>
    /// The cached counters start at -1 so that the first comparison with a real non-negative count
    /// differs and the matching label is filled on the first frame.
    /// </summary>
    private int currentBullet = -1;
    private int currentBattery = -1;
    private int currentDrink = -1;
    private int maxBullet = -1;
    private int shotCount = -1;
    /// <summary>
    /// Touch ids of the fingers that pressed the walk buttons, and of the finger that owns camera
    /// dragging; -1 means none.
    /// </summary>
    private int nLeftFingerId = -1;
    private int nRightFingerId = -1;
    private int nCameraFingerId = -1;

    private float gameTime;
    /// <summary>
    /// fMoveLeft and fMoveRight act as on/off toggles holding only 0 or 1; they are flipped by the
    /// walk button clicks and read at the top of Update.
    /// </summary>
    private float fInfraredDelayTime;
    private float fInfraredSliderTime;
    private float fMoveLeft;
    private float fMoveRight;

    private bool isLeftGoPressed = false;
    private bool InfraredState = false;
    /// <summary>
    /// Set by SetGameHelper for the stun-grenade tutorial level and cleared by UpdateGameProgress
    /// once it schedules StunGrenadeTips.
    /// </summary>
    private bool bHelpRightAction = false;
    /// <summary>
    /// Becomes true after a battery is used, so later play-state entries call
    /// ShowBatteryInfo(false) instead of showing the battery panel again.
    /// </summary>
    private bool bBatteryIsShow = false;
    private bool bIsShot = false;

    private Vector3 delta;
    /// <summary>
    /// Vector2.zero means there is no previous drag position, so the next input only records a
    /// position and turns no camera.
    /// </summary>
    private Vector2 mouseLastPostion = Vector2.zero;

    private UIButton buttonShotButton;
    private UIButton buttonLeftGoButton;
    private UIButton buttonRightGoButton;
    private UIButton buttonSightButton;

    /// <summary>
    /// Reused by UpdateGameProgress every frame, which avoids building a new builder each time.
    /// </summary>
    private StringBuilder stringBuilder = new StringBuilder(256);

    #region 准星瞄准人
    /// <summary>
    /// Last target whose name is on ShowAnimaNameLabel; the label is written only when
    /// GetNearAnimal returns a different animal.
    /// </summary>
    private Animal currentAnimal = null;
    public UILabel ShowAnimaNameLabel;
    #endregion

    #region Awake
    /// <summary>
    /// Caches the UIButton components of the four control objects for Update's per-frame enable
    /// checks, and clears any leftover horizontal camera velocity.
    /// </summary>
    void Awake()
    {
        buttonShotButton = this.ShotButtonGameObject.GetComponent<UIButton>();
        buttonLeftGoButton = this.LeftGoGameObject.GetComponent<UIButton>();
        buttonRightGoButton = this.RightGoGameObject.GetComponent<UIButton>();
        buttonSightButton = SightButtonGameObject.GetComponent<UIButton>();

        PlayerCamera.Instance.VelocityX = 0.0f;
    }
    #endregion

    #region
    /// <summary>
    /// Switches GameInUIManager to the pause state first, then asks UnityAdsHelper to show an
    /// interstitial.
    /// </summary>
    public void ClickPauseButton()
    {
        //改变游戏状态
        GameInUIManager.Instance.SetState(GameInUIManager.State.GamePauseState);
        UnityAdsHelper.ShowInterstitial();
    }
    #endregion

    #region
    /// <summary>
    /// Each click flips the right walk toggle: on, it remembers the touching finger; off, it clears
    /// the id. Update turns the toggle into MoveDirection 1.
    /// </summary>
    public void ClickRightGoButton()
    {

        if (fMoveRight == 0)
        {
            fMoveRight = 1.0f;
            nRightFingerId = UICamera.currentTouchID;
        }
        else
        {
            fMoveRight = 0.0f;
            nRightFingerId = -1;
        }
    }
    #endregion

    #region 
    /// <summary>
    /// Mirror of ClickRightGoButton for the left toggle, which Update turns into MoveDirection -1.
    /// </summary>
    public void ClickLeftGoButton()
    {
        if (fMoveLeft == 0)
        {
            fMoveLeft = 1.0f;
            nLeftFingerId = UICamera.currentTouchID;
        }
        else
        {
            fMoveLeft = 0.0f;
            nLeftFingerId = -1;
        }
    }
    #endregion

    #region ClickLoadButton
    public void ClickLoadButton()
    {
        // Reloading is left to the Player's Load touch event; this control only forwards it.
        GameManger.Instance.Player.SetTouchEvent(Player.TouchEvent.Load);

    }
    #endregion

    #region OnClickShotButton
    /// <summary>
    /// During the truck or shot tutorials, or on the thermal shot step, the pointing hand and
    /// dialog are hidden before the shot is forwarded, so the first real shot closes the hint.
    /// </summary>
    public void ClickShotButton()
    {
        if (GameHelperManager.Instance.GetHelperState(GameHelperManager.HelpState.TRUCK_STATE)
            || GameHelperManager.Instance.GetHelperState(GameHelperManager.HelpState.SHOT_STATE)
            || GameHelperManager.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_SHOT_STATE))
        {
            GameHelperManager.Instance.SetHandEnable(false);
            GameHelperManager.Instance.SetDialogEnable(false);
        }

        GameManger.Instance.Player.SetTouchEvent(Player.TouchEvent.Shoot);
    }
    #endregion

    #region OnClickSightButton
    public void ClickSightButton()
    {
        // While the shot tutorial runs, the sight only reacts on its open-sight step; outside that
        // tutorial it always goes through.
        if (!GameHelperManager.Instance.GetHelperState(GameHelperManager.HelpState.SHOT_STATE) ||
            GameHelperManager.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_OPEN_SIGHT_STATE))
        {
            GameManger.Instance.Player.SetTouchEvent(Player.TouchEvent.Sight);

            // In the shot lesson the sight brings up the shot button.
            if (GameHelperManager.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_OPEN_SIGHT_STATE))
            {
                GameHelperManager.Instance.SetTargetObject(ShotButtonGameObject);
                GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_SHOT_STATE);
            }
            else if (GameHelperManager.Instance.IsHelpIndexState(
                GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_OPEN_SIGHT_STATE))
            {
                GameHelperManager.Instance.SetTargetObject(ShotButtonGameObject);
                GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_SHOT_STATE, 0.6f, 0, false);
            }
        }

    }
    #endregion

    #region ClickUseBattery
    /// <summary>
    /// Uses a battery from PlayerDataManager, or opens the buy screen with BuyValue 1 when none can
    /// be used (drink uses 0).
    /// </summary>
    public void ClickUseBattery()
    {
        if (!PlayerDataManager.UseCurrentBattery())
        {
            GameInUIManager.Instance.BuyValue = 1;

            GameInUIManager.Instance.SetState(GameInUIManager.State.GameBuyState);
        }
        else
        {
            // Success path: plays the battery panel's fade, marks the sight as running on battery,
            // records that the panel has been shown, and disables the battery button, which
            // nothing in this class turns back on.
            UIBatteryInfoAlpha.enabled = true;


            UIBatteryInfoAlpha.PlayForward();

            player.Weapon.Sight.UserBatterLife = true;

            bBatteryIsShow = true;
            ShowBatteryInfo(false);

            UIBatteryButton.enabled = false;

            AchievementManager.Instance.AddAchievementBattery();

            // Reports the use with the current level's name through GameManger.FlurrySend.
            LevelData sLevelData = GameManger.Instance.LevelManager.CurrentLevelData;
            GameManger.Instance.FlurrySend(GameManger.FLURRY_PROP_USE_EVENTS, GameManger.FLURRY_BATTERY_USE, sLevelData.LevelName);
        }
    }
    #endregion

    #region ClickUseDrink
    public void ClickUseDrink()
    {
        // The stun-grenade tutorial pauses the game in StunGrenadeTips; tapping the drink there
        // restores time scale 1, closes the hint, shows the pause button again and calls
        // SetHelpUseEnergy.
        if (PlayerDataManager.GetHelpUseEnergy())
        {
            if (GameHelperManager.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.STUN_GRENADE_STATE))
            {
                Time.timeScale = 1.0f;
                GameHelperManager.Instance.SetDialogEnable(false);
                GameHelperManager.Instance.SetHandEnable(false);
                GameInUIManager.Instance.bTutorial = false;

                UIPauseGameObject.SetActive(true);

                PlayerDataManager.SetHelpUseEnergy();
            }
        }

        // The drink is used only when the player allows props; if none is left, the buy screen
        // opens with BuyValue 0.
        if (player.isCanUseProp())
        {
            if (!PlayerDataManager.UseCurrentDrink())
            {
                GameInUIManager.Instance.BuyValue = 0;

                GameInUIManager.Instance.SetState(GameInUIManager.State.GameBuyState);
            }
            else
            {
                // A drink fires the stun grenade; the camera's horizontal velocity is then zeroed,
                // as in Awake.
                player.UseStunGrenade();
                PlayerCamera.Instance.VelocityX = 0.0f;

                AchievementManager.Instance.AddAchievementDrink();

                LevelData sLevelData = GameManger.Instance.LevelManager.CurrentLevelData;
                GameManger.Instance.FlurrySend(GameManger.FLURRY_PROP_USE_EVENTS, GameManger.FLURRY_DRINK_USE, sLevelData.LevelName);
            }

        }

    }
    #endregion

    #region UIControlOnClickNightVisionButton
    /// <summary>
    /// Toggles night vision against the current view mode; props must be usable. Turning it on
    /// during the thermal click step reveals the sight button and moves the tutorial to the
    /// open-sight step.
    /// </summary>
    public void InfraredOnClick()
    {
        if (player.isCanUseProp())
        {
            if (ViewManager.Instance.CurrentViewMode == InfraredManager.ViewMode.Infrared)
            {
                player.UseNightVision(false);
            }
            else
            {
                player.UseNightVision(true);

                if (GameHelperManager.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_CLICK_THERMAL))
                {
                    SightButtonGameObject.SetActive(true);
                    GameHelperManager.Instance.AddPanel(SightButtonGameObject, 14);
                    GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_OPEN_SIGHT_STATE, 1.0f, 0f, false);
                }
            }
        }
    }
    #endregion

    #region enterstate
    /// <summary>
    /// Subscribed to GameInUIManager's state-enter event in OnEnable; only the play state is
    /// handled. bHelpRightAction is cleared here before SetGameHelper decides whether to set it
    /// again.
    /// </summary>
    void EnterState(GameInUIManager.State state)
    {
        if (state == GameInUIManager.State.GamePlayState)
        {
            maxBullet = -1;
            bHelpRightAction = false;

            UpdateDrinkInfo();
            // Before any battery use, passes true and shows the battery panel; after one, passes
            // false.
            ShowBatteryInfo(!bBatteryIsShow);
            ShowObjectInfo();

            mouseLastPostion = Vector2.zero;
            currentAnimal = null;
            SetGameHelper();
        }
    }
    #endregion

    #region SetGameHelper
    /// <summary>
    /// Chooses at most one tutorial setup for the level and hides the controls that tutorial should
    /// not offer yet; the branches are tested in order, so the truck tutorial wins over the shot
    /// tutorial, which wins over the level-mode checks.
    /// </summary>
    void SetGameHelper()
    {
        LevelData sLevelData = GameManger.Instance.LevelManager.CurrentLevelData;
        // Truck tutorial: every control except walking and looking is hidden. A large enough
        // camera drag in SetTouchEvent then brings back the shot button and ammo display.
        if (GameHelperManager.Instance.GetHelperState(GameHelperManager.HelpState.TRUCK_STATE))
        {
            GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.TRUCK_LOOK_TURN_STATE, 2.0f, 0f, false);

            GameInUIManager.Instance.bTutorial = true;

            UIInfraredGameObject.SetActive(false);
            UIBatteryGameObject.SetActive(false);
            SightButtonGameObject.SetActive(false);
            ShotButtonGameObject.SetActive(false);
            ShotButtonBgGameObject.SetActive(false);
            UIPauseGameObject.SetActive(false);
            UIDrinkGameObject.SetActive(false);
            UILoadGameObject.SetActive(false);
            BulletInfoGameObject.SetActive(false);
        }
        else if (GameHelperManager.Instance.GetHelperState(GameHelperManager.HelpState.SHOT_STATE))
        {
            UIInfraredGameObject.SetActive(false);
            UIBatteryGameObject.SetActive(false);
            GameInUIManager.Instance.bTutorial = true;

            ShotButtonGameObject.SetActive(false);
            ShotButtonBgGameObject.SetActive(false);
            UIPauseGameObject.SetActive(false);
            UIDrinkGameObject.SetActive(false);
            UILoadGameObject.SetActive(false);
            BulletInfoGameObject.SetActive(false);

            GameHelperManager.Instance.SetShotButton(ShotButtonGameObject, ShotButtonBgGameObject);

            GameHelperManager.Instance.SetTargetObject(SightButtonGameObject);
            GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_OPEN_SIGHT_STATE);
        }
        else if (LevelData.MissionMode.LevelMode == sLevelData.missionMode)
        {
            // The thermal tutorial needs the exact thermal progress level and a device above
            // Lowest, because the thermal controls are removed at low performance.
            if (GameHelperManager.Instance.GetHelperState(GameHelperManager.HelpState.THERMAL_STATE) &&
                PlayerDataManager.GetRegionLevelProgress(sLevelData.RegionName + sLevelData.missionMode) == PlayerDataManager.nThermal &&
                PerformanceManager.Instance.GetCurrentPerFormanceLevel() !=
                PerformanceManager.PerformanceLevel.Lowest)
            {
                SightButtonGameObject.SetActive(false);
                UIInfraredGameObject.SetActive(false);
                UIBatteryGameObject.SetActive(false);
                UIPauseGameObject.SetActive(false);
                ShotButtonGameObject.SetActive(false);
                ShotButtonBgGameObject.SetActive(false);
                UILoadGameObject.SetActive(false);
                BulletInfoGameObject.SetActive(false);
                UIDrinkGameObject.SetActive(false);


                GameHelperManager.Instance.SetShotButton(ShotButtonGameObject, ShotButtonBgGameObject);

                GameInUIManager.Instance.bTutorial = true;

                // ThermalGiveTips runs when the helper reports the give-tips step and reveals the
                // infrared button for the click step.
                GameHelperManager.Instance.SetCallBack(ThermalGiveTips);

                GameHelperManager.Instance.SetTargetObject(UIInfraredGameObject);
                GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_GIVE_TIPS);
            }
            else if (PlayerDataManager.GetHelpUseEnergy() &&
                     PlayerDataManager.GetRegionLevelProgress(sLevelData.RegionName + sLevelData.missionMode) == PlayerDataManager.nStunLevel)
            {
                bHelpRightAction = true;
                UIPauseGameObject.SetActive(false);
                UIDrinkGameObject.SetActive(false);
            }
            else if (GameHelperManager.Instance.GetHelperState(GameHelperManager.HelpState.THERMAL_STATE))
            {
                if (PerformanceManager.Instance.GetCurrentPerFormanceLevel() !=
                    PerformanceManager.PerformanceLevel.Lowest &&
                    PlayerDataManager.GetRegionLevelProgress(sLevelData.RegionName + sLevelData.missionMode) > PlayerDataManager.nThermal)
                {
                    PlayerDataManager.SetGameHelper(GameHelperManager.HelpState.THERMAL_STATE);
                }
                else
                {
                    UIInfraredGameObject.SetActive(false);
                    UIBatteryGameObject.SetActive(false);
                }

                if (PlayerDataManager.GetHelpUseEnergy())
                    UIDrinkGameObject.SetActive(false);
            }
            else if (PlayerDataManager.GetHelpUseEnergy())
            {
                if (PlayerDataManager.GetRegionLevelProgress(sLevelData.RegionName + sLevelData.missionMode) > PlayerDataManager.nStunLevel)
                    PlayerDataManager.SetHelpUseEnergy();
                else
                    UIDrinkGameObject.SetActive(false);
            }
        }
        else
        {
            // Outside level mode the progress key is built with LevelMode appended to the region
            // name, so the same level-mode progress decides whether the drink is shown.
            if (PlayerDataManager.GetHelpUseEnergy())
            {
                if (PlayerDataManager.GetRegionLevelProgress(sLevelData.RegionName + LevelData.MissionMode.LevelMode) > PlayerDataManager.nStunLevel)
                    PlayerDataManager.SetHelpUseEnergy();
                else
                    UIDrinkGameObject.SetActive(false);
            }
        }

        // Levels with animType None keep the drink button visible but not clickable.
        if (GameManger.Instance.LevelManager.CurrentLevelData.animType == LevelData.AnimType.None)
        {
            UIDrinkButton.enabled = false;

        }

        // The parent that holds both drink and battery is shown, then hidden again if neither
        // child is active, so an empty container never stays on screen.
        UIDrinkGameObject.transform.parent.gameObject.SetActive(true);


        if (!UIDrinkGameObject.activeSelf && !UIBatteryGameObject.activeSelf)
        {
            UIDrinkGameObject.transform.parent.gameObject.SetActive(false);
        }
    }
    #endregion

    #region OneDestory
    /// <summary>
    /// The Instance check guards against the manager being gone during shutdown. If it is missing
    /// at OnEnable time, EnterState is never subscribed.
    /// </summary>
    void OnDisable()
    {
        if (GameInUIManager.Instance)
        {
            GameInUIManager.Instance.onStateEnterEvent -= EnterState;
        }
    }
    void OnEnable()
    {
        if (GameInUIManager.Instance)
        {
            GameInUIManager.Instance.onStateEnterEvent += EnterState;
        }
    }
    #endregion

    #region SecondToMinute
    /// <summary>
    /// Subtracts 60 from the referenced seconds until under 60 and returns how many times that
    /// happened; for 125 it returns 2 and leaves second at 5.
    /// </summary>
    int SecondToMinute(ref int second)
    {
        int minute = 0;
        while (second >= 60)
        {
            minute++;
            second -= 60;
        }
        return minute;
    }
    #endregion

    #region UpdateDrinkInfo
    /// <summary>
    /// Rewrites the drink label only when the stored count changes; exactly zero shows "+" in place
    /// of a number.
    /// </summary>
    public void UpdateDrinkInfo()
    {
        if (currentDrink != PlayerDataManager.GetCurrentDrink())
        {
            currentDrink = PlayerDataManager.GetCurrentDrink();
            if (currentDrink == 0)
                UIDrinkLabel.text = "+";
            else
                UIDrinkLabel.text = currentDrink.ToString();
        }
    }
    #endregion

    #region UpdateBatteryInfo
    /// <summary>
    /// Same caching as UpdateDrinkInfo, except any count not above zero shows "+".
    /// </summary>
    public void UpdateBatteryInfo()
    {
        if (currentBattery != PlayerDataManager.GetCurrentBattery())
        {
            currentBattery = PlayerDataManager.GetCurrentBattery();
            if (currentBattery > 0)
                UIBatteryLabel.text = currentBattery.ToString();
            else
                UIBatteryLabel.text = "+";
        }
    }
    #endregion

    #region GetNearAnimal
    /// <summary>
    /// Casts a 1000-unit segment from the screen centre and returns the animal closest to it whose
    /// distance falls inside its own touchRange. With touchRange 2 the squared limit is 4, so an
    /// animal 1.5 units off the ray (2.25) qualifies.
    /// </summary>
    Animal GetNearAnimal()
    {
        // Outside the scope no name is shown; the hip reticle check runs instead and null is
        // returned.
        if (!player.IsInSight)
        {
            InSightChange();
            return null;
        }
        Camera cam = PlayerCamera.Instance.camera;
        Ray ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth / 2f, cam.pixelHeight / 2f, 0));

        Vector3 pointstart = ray.origin;//射线的起点
        Vector3 pointend = ray.origin + ray.direction * 1000f;

        float tempDis = float.MaxValue;
        Animal retAnimal = null;//近点
        List<Animal> lists = ListedUnity<Animal>.List;

        for (int i = 0; i < lists.Count; i++)
        {

            // Squared distances are compared against squared ranges, which avoids a square root
            // per animal.
            Vector3 nearpoint = GetNearPoint(pointstart, pointend, lists[i].Position);//三维空间点到线段的最近点

            Vector3 temp = nearpoint - lists[i].Position;

            float tempfloat = temp.sqrMagnitude;//求出距离

            if (tempfloat < tempDis && tempfloat < lists[i].touchRange * lists[i].touchRange)
            {
                tempDis = tempfloat;

                retAnimal = lists[i];//取离其最近的obj
            }

        }
        return retAnimal;
    }
    #endregion 

    #region GetNearPoint
    /// <summary>
    /// Projects point onto the segment and clamps the parameter to [0,1]. For start (0,0,0), end
    /// (10,0,0) and point (4,3,0): tempF 40, tempFSqrt 100, t 0.4, result (4,0,0); a point behind
    /// start returns start.
    /// </summary>
    Vector3 GetNearPoint(Vector3 pointstart, Vector3 pointend, Vector3 point)
    {
        Vector3 DirVector = pointend - pointstart;
        float tempF = Vector3.Dot(point - pointstart, DirVector);
        float tempFSqrt = Vector3.Dot(DirVector, DirVector);
        float t = tempF / tempFSqrt;
        if (t <= 0)
        {
            return pointstart;
        }
        else if (t >= 1)
        {
            return pointend;
        }
        else
        {
            return pointstart + t * DirVector;
        }

    }
    #endregion 

    #region InSightChange
    /// <summary>
    /// At the hip, tells the reticle whether any animal lies inside a cone around the centre ray.
    /// During the camera's last show the reticle length is zeroed and nothing is tested.
    /// </summary>
    void InSightChange()
    {
        if (player.IsAtHip)
        {
            if (PlayerCamera.Instance.IsDoingLastShow())
            {
                player.Weapon.SightReticle.CurrentLenght = 0;
                return;
            }
            Camera cam = PlayerCamera.Instance.camera;
            Ray ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth / 2f, cam.pixelHeight / 2f, 0));

            Vector3 pointstart = ray.origin;//射线的起点
            Vector3 pointend = ray.origin + ray.direction * 1000f;

            float tempDis = float.MaxValue;
            Animal retAnimal = null;//近点
            List<Animal> lists = ListedUnity<Animal>.List;

            for (int i = 0; i < lists.Count; i++)
            {
                Vector3 nearpoint = GetNearPoint(pointstart, pointend, lists[i].Position);//三维空间点到线段的最近点

                Vector3 temp = nearpoint - lists[i].Position;

                float tempfloat = temp.sqrMagnitude;//求出距离

                // The allowed radius grows with distance from the camera: distance times tan of
                // DiffusionAngle, which Mathf.Tan reads as radians. At 50 units and 0.1 rad that
                // is about 5.02, about 25.2 squared.
                Vector3 t = cam.transform.position - lists[i].Position;
                float tempRu = t.magnitude * Mathf.Tan(player.Weapon.SightReticle.DiffusionAngle);


                // tempDis is never lowered here, so only the cone test decides, and the loop stops
                // at the first animal that passes rather than the nearest.
                if (tempfloat < tempDis && tempfloat < tempRu * tempRu)
                {
                    retAnimal = lists[i];//取离其最近的obj
                    break;
                }

            }

            player.Weapon.SightReticle.TargetInSight(retAnimal != null);
        }
    }
    #endregion 

    #region ShowAnimaName
    /// <summary>
    /// Runs every frame, but the label text changes only when the aimed animal changes, including
    /// to empty when nothing is aimed at.
    /// </summary>
    void ShowAnimaName()
    {
        Animal tempAnimal = GetNearAnimal();

        if (tempAnimal != currentAnimal)
        {
            currentAnimal = tempAnimal;

            if (ShowAnimaNameLabel != null)
            {
                if (tempAnimal != null)
                {
                    ShowAnimaNameLabel.text = tempAnimal.AnimalData.GetDisplayName(1);
                }
                else
                {
                    ShowAnimaNameLabel.text = string.Empty;
                }
            }
        }
    }
    #endregion

    #region GiveTips
    /// <summary>
    /// Callback registered in SetGameHelper; it acts only on the give-tips step. It reveals the
    /// infrared button, sets the sight's battery flag, raises the button above the overlay and
    /// moves to the click-thermal step.
    /// </summary>
    void ThermalGiveTips(GameHelperManager.HELPINDEXSTATE helpState)
    {
        if (helpState == GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_GIVE_TIPS)
        {
            UIInfraredGameObject.SetActive(true);
            player.Weapon.Sight.UserBatterLife = true;

            GameHelperManager.Instance.AddPanel(UIInfraredGameObject, 14);
            GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_CLICK_THERMAL);
        }
    }
    #endregion

    #region updata
    /// <summary>
    /// Per-frame pass: walk direction first, then display refreshes and input, then walk-button
    /// visibility, and last the fire/sight/reload enabling from the weapon state.
    /// </summary>
    void Update()
    {
        if (PlayerCamera.Instance)
        { 
            // MoveDirection is reset every frame, so it is non-zero only while exactly one of the two
            // walk toggles is held; both held or neither held leaves the player still.
            player.MoveDirection = 0;
            if (fMoveLeft == 1.0f && fMoveRight == 1.0f)
            {
                player.MoveDirection = 0;
            }
            else if (fMoveLeft == 0.0f && fMoveRight == 1.0f)
            {
                player.MoveDirection = 1;

                player.SetTouchEvent(Player.TouchEvent.WalkOne);

            }
            else if (fMoveLeft == 1.0f && fMoveRight == 0.0f)
            {
                player.MoveDirection = -1;
                player.SetTouchEvent(Player.TouchEvent.WalkTwo);
            }
        }

        UpdateDrinkInfo();

        UpdateBatteryInfo();

        ShowBulletInfo();

        ShowObjectInfo();

        UpdateShotButton();

        SetTouchEvent();

        UpdateGameProgress();

        ShowAnimaName();

        InfraredUpdate();

        // Walk buttons appear only while the weapon is idle and reload/sight controls are hidden.
        // Hiding a button also clears its toggle, so walking stops from the next frame's
        // MoveDirection on.
        if (!player.Weapon.IsBusy && !player.isShowReloadAndSight)
        {
            if (player.CanMoveLeft)
            {
                if (!LeftGoGameObject.active)
                    LeftGoGameObject.active = true;
            }
            else
            {
                if (LeftGoGameObject.active)
                    LeftGoGameObject.active = false;
                fMoveLeft = 0;
            }
            if (player.CanMoveRight)
            {
                if (!RightGoGameObject.active)
                    RightGoGameObject.active = true;
            }
            else
            {
                if (RightGoGameObject.active)
                    RightGoGameObject.active = false;
                fMoveRight = 0;
            }
        }
        else
        {
            if (LeftGoGameObject.active)
                LeftGoGameObject.active = false;
            if (RightGoGameObject.active)
                RightGoGameObject.active = false;
            fMoveRight = 0;
            fMoveLeft = 0;
        }

        // These weapon states, a prop in use, or a locked camera turn off fire, sight and reload
        // together with the reticle. Walking is blocked only while the reload/sight controls are
        // hidden.
        if (player.Weapon.CurWeaponType == Weapon.LOAD_STATE
            || player.Weapon.CurWeaponType == Weapon.RECHAMBER_STATE
            || player.Weapon.CurWeaponType == Weapon.WEAPON_OUT_STATE
            || player.Weapon.CurWeaponType == Weapon.THROW_GRENADE_STATE
            || player.Weapon.CurWeaponType == Weapon.NIGHT_VISION_USE
            || (player.Weapon.CurWeaponType == Weapon.WEAPON_WALK_STATE && !player.isShowReloadAndSight)
            || player.Weapon.CurWeaponType == Weapon.WEAPON_IN_STATE
            || player.isUsingProp
            || !PlayerCamera.Instance.IsPlaying)
        {
            // While loading, the fire button is turned off only when the weapon uses an external
            // magazine; otherwise it keeps its current enabled state.
            if (player.Weapon.CurWeaponType == Weapon.LOAD_STATE)
            {
                if (player.Weapon.MagazineType == WeaponData.MagazineType.External
                    && buttonShotButton.enabled)
                    buttonShotButton.enabled = false;
            }
            else if (buttonShotButton.enabled)
                buttonShotButton.enabled = false;
            if (buttonSightButton.enabled)
                buttonSightButton.enabled = false;
            if (UIReloadButton.enabled)
                UIReloadButton.enabled = false;

            // The reticle is hidden together with the disabled controls and shown again when they
            // are re-enabled.
            player.Weapon.SightReticle.SetVisual(false);
        }
        else
        {
            if (!buttonShotButton.enabled)
                buttonShotButton.enabled = true;
            if (!buttonSightButton.enabled)
                buttonSightButton.enabled = true;
            if (!UIReloadButton.enabled)
                UIReloadButton.enabled = true;

            player.Weapon.SightReticle.SetVisual(true);
        }
    }
    #endregion

    #region UpdateShotButton
    /// <summary>
    /// While bIsShot is set and the weapon is automatic, a Shoot event is sent every frame.
    /// </summary>
    void UpdateShotButton()
    {
        if (bIsShot && player.Weapon.WeaponData.weaponAction == WeaponData.WeaponAction.Auto)
        {
             GameManger.Instance.Player.SetTouchEvent(Player.TouchEvent.Shoot);
        }
    }
    #endregion

    #region SetTouchEvent
    /// <summary>
    /// On Android one finger that no UI element uses owns camera dragging from its Began frame to
    /// its end. Other platforms drag with the left mouse button, and the A key fires.
    /// </summary>
    void SetTouchEvent()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                bool touchOk = false;
                Touch[] touchs = Input.touches;
                for (int i = 0; i < Input.touchCount; ++i)
                {
                    if (!UICamera.UseTouch(touchs[i].fingerId))
                    {
                        // A finger is claimed only on its Began frame and only when no finger owns
                        // the camera, so a touch sliding off a button cannot take over; the
                        // claiming frame only records the position.
                        if (nCameraFingerId == -1 && touchs[i].phase == TouchPhase.Began)//进入时必须是没有人滑动视野中且必须是屏幕点击开始时
                        {
                            touchOk = true;
                            nCameraFingerId = touchs[i].fingerId;
                            mouseLastPostion = touchs[i].position;
                        }
                        else
                            if (nCameraFingerId == touchs[i].fingerId)
                            {
                                touchOk = true;
                                delta = touchs[i].position - mouseLastPostion;
                                mouseLastPostion = touchs[i].position;

                                // Drops a frame's drag when it exceeds 9000 times deltaTime, about
                                // 150 pixels at 60 fps. The check is skipped when time scale is
                                // 0.5 or below.
                                if (Time.timeScale > 0.5f &&
                                    delta.magnitude > 9000f * Time.deltaTime)
                                {
                                    delta = Vector2.zero;
                                }
                                PlayerCamera.Instance.OnTouchInput(delta);
                                //指引移动 
                                if (GameHelperManager.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.TRUCK_LOOK_TURN_STATE) && delta.sqrMagnitude > 100.0f)
                                {
                                    GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.TRUCK_SHOT_STATE);

                                    ShotButtonGameObject.SetActive(true);
                                    BulletInfoGameObject.SetActive(true);
                                    ShotButtonBgGameObject.SetActive(true);
                                }

                                if (touchs[i].phase == TouchPhase.Canceled ||
                                    touchs[i].phase == TouchPhase.Ended)
                                {
                                    nCameraFingerId = -1;
                                    mouseLastPostion = Vector2.zero;
                                }
                            }

                    }
                }
                // If no unclaimed touch matched this frame, ownership is released so the next
                // Began can claim the camera.
                if (!touchOk)
                {
                    nCameraFingerId = -1;
                    mouseLastPostion = Vector2.zero;
                }

            }
            else
            {
                nCameraFingerId = -1;
                mouseLastPostion = Vector2.zero;
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                // Only presses above the bottom 20 percent of the screen turn the camera, which
                // leaves the lower strip to the on-screen buttons.
                if (Input.mousePosition.y > Screen.height * 0.2f)
                {
                    if (mouseLastPostion == Vector2.zero)
                    {
                        mouseLastPostion = Input.mousePosition;
                    }
                    else
                    {
                        delta = Input.mousePosition - (Vector3)mouseLastPostion;
                        mouseLastPostion = Input.mousePosition;

                        PlayerCamera.Instance.OnTouchInput(delta);
                        //指引移动 
                        if (GameHelperManager.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.TRUCK_LOOK_TURN_STATE) && delta.sqrMagnitude > 100.0f)
                        {
                            GameHelperManager.Instance.SetTargetObject(ShotButtonGameObject);
                            GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.TRUCK_SHOT_STATE);

                            ShotButtonGameObject.SetActive(true);
                            BulletInfoGameObject.SetActive(true);
                            ShotButtonBgGameObject.SetActive(true);
                        }
                    }
                }
            }

            // Releasing the button resets the sentinel so the next press starts a fresh drag
            // without a jump.
            if (Input.GetMouseButtonUp(0))
            {
                mouseLastPostion = Vector2.zero;
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                ClickShotButton();
            }
        }
    }
    #endregion

    #region UpdateGameProgress
    /// <summary>
    /// Timer text as mm:ss.hh from lvm.LeftTime in seconds. For 125.37, sec 125, hundreds 36 or 37
    /// depending on float rounding, min 2, so "02:05.37". Building into a reused StringBuilder and
    /// assigning only on change avoids a relabel every frame.
    /// </summary>
    void UpdateGameProgress()
    {
        LevelManager lvm = GameManger.Instance.LevelManager;

        stringBuilder.Length = 0;

        float fProcess = lvm.LeftTime;
        int sec = Mathf.FloorToInt(fProcess);
        int hundreds = Mathf.FloorToInt((fProcess - sec) * 100);
        int min = sec / 60;

        sec -= min * 60;
        stringBuilder.AppendFormat("{0}:{1}.{2}",
                                   min.ToString("D2"),
                                   sec.ToString("D2"),
                                   hundreds.ToString("D2"));

        string strPassTime = stringBuilder.ToString();

        if (UIGameProggressTime.text != strPassTime)
        {
            UIGameProggressTime.text = strPassTime;
        }


        // In the last five seconds, the clock sound plays at most once per real second. Reaching
        // zero sets gameTime to float.MaxValue, which makes the elapsed-time test fail from then
        // on.
        if (min <= 0 && sec <= 5 && Time.time - gameTime >= 1.0f)
        {
            gameTime = Time.time;

            AudioManager.Instance.PlaySound(AudioManager.AUDIO_CLOCK);

            if (sec <= 0)
            {
                gameTime = float.MaxValue;
            }
        }
        // The stun-grenade tutorial runs once, after the pass-time progress fills. The delay is
        // shorter on Lowest; the flag is cleared so Invoke is scheduled only once.
        if (lvm.Progress >= 1.0f && bHelpRightAction)
        {
            GameInUIManager.Instance.bTutorial = true;

            if (PerformanceManager.Instance.GetCurrentPerFormanceLevel() == PerformanceManager.PerformanceLevel.Lowest)
                Invoke("StunGrenadeTips", 2.5f);
            else
                Invoke("StunGrenadeTips", 4.5f);
            bHelpRightAction = false;
        }
    }
    #endregion

    #region StunGrenadeTips
    /// <summary>
    /// Called by name through Invoke from UpdateGameProgress. If the HUD object is still active it
    /// shows the drink, points the helper at it and freezes time until ClickUseDrink restores it.
    /// </summary>
    void StunGrenadeTips()
    {
        if (this.gameObject.active)
        {
            UIDrinkGameObject.SetActive(true);
            GameHelperManager.Instance.AddPanel(UIDrinkGameObject, 14);
            GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.STUN_GRENADE_STATE);
            Time.timeScale = 0.0f;
        }
    }
    #endregion

    #region ShowBulletInfo
    /// <summary>
    /// Rewrites both labels only when the magazine count changes, so a capacity change alone shows
    /// up only at the next count change.
    /// </summary>
    void ShowBulletInfo()
    {
        if (currentBullet != player.Weapon.MagazineBulletNum)
        {
            currentBullet = player.Weapon.MagazineBulletNum;
            UIMaxBulletLabel.text = player.Weapon.MagazineCapacity.ToString();
            UICurrentBulletLabel.text = player.Weapon.MagazineBulletNum.ToString();
        }
    }
    #endregion

    #region ShowObjectInfo
    /// <summary>
    /// Rebuilds the objective text only when the player's shot count changes; the first shot during
    /// the truck shot step moves that tutorial to its next step.
    /// </summary>
    public void ShowObjectInfo()
    {
        LevelManager levelmanager = GameManger.Instance.LevelManager;
        if (shotCount != levelmanager.PlayerShotCount)
        {
            UILabelshowObjectData.text = StringUtil.GetPlayingObjectInfoStr(levelmanager);
            shotCount = levelmanager.PlayerShotCount;

            if (shotCount == 1 && GameHelperManager.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.TRUCK_SHOT_STATE))
            {
                GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.TRUCK_SHOT_NEXT_STATE);
            }
        }
    }
    #endregion

    #region SetBatteryState
    /// <summary>
    /// InfraredState caches the last applied state, so sprites are swapped only on a change. It
    /// starts false, so a first call with false leaves the sprites as set in the scene.
    /// </summary>
    public void SetBatteryState(bool bBatteryUser)
    {
        if (InfraredState != bBatteryUser)
        {
            if (!bBatteryUser)
            {
                InfraredIconTips.spriteName = "UI_Game_infrared_noelectricity_icon";
                InfraredBkTips.spriteName = "UI_Game_infrared_noelectricity";
            }
            else
            {
                InfraredIconTips.spriteName = "UI_Game_infrared_electricity_icon";
                InfraredBkTips.spriteName = "UI_Game_infrared_electricity_1";
            }

            InfraredState = bBatteryUser;
        }
    }

    #endregion

    #region InfraredUpdate
    /// <summary>
    /// The slider shows used power, 1 minus SightPowerFull, so 0.25 power left reads 0.75. With the
    /// sight off and no battery life, sprites update only while bIsChaingetime is set.
    /// </summary>
    void InfraredUpdate()
    {
        Sight sight = player.Weapon.Sight;
        if(sight != null)
        {
            if (!sight.SightEnable && !sight.UserBatterLife)
            {
                InfraredSlider.value = 1.0f - sight.SightPowerFull;
                if (sight.bIsChaingetime)
                {
                    SetBatteryState(sight.SightPowerFull > 0.0f);
                }
            }
            else
            {
                InfraredSlider.value = 1.0f - sight.SightPowerFull;

                // At or below 35 percent power, with the battery help flag set, the battery hint
                // is shown and SetHelpUseBattery is called, the same pairing ClickUseDrink uses
                // for the energy flag.
                if (sight.SightPowerFull <= 0.35f && PlayerDataManager.GetHelpUseBattery())
                {
                    GameHelperManager.Instance.SetTargetObject(UIBatteryGameObject);
                    GameHelperManager.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.BATTERY_USE_TIPS);

                    PlayerDataManager.SetHelpUseBattery();
                }

                SetBatteryState(sight.SightPowerFull > 0.0f);
            }
        }
    }
    #endregion

    #region Start

    /// <summary>
    /// Caches the player and hands it the scope overlay object; Update and the click handlers rely
    /// on this.
    /// </summary>
    void Start()
    {
        player = GameManger.Instance.Player;
        player.SightObject = ScopeSight;
    }

    #endregion

    #region ShowBatteryInfo
    /// <summary>
    /// bInit true shows the battery panel with its particle emission off; false turns emission on.
    /// In both cases the label shows the count or "+".
    /// </summary>
    public void ShowBatteryInfo(bool bInit)
    {
        if (bInit)
        {
            UIBatteryInfo.SetActive(true);
            UIBatterySystem.enableEmission = false;
            if (PlayerDataManager.GetCurrentBattery() > 0)
                UIBatteryLabel.text = PlayerDataManager.GetCurrentBattery().ToString();
            else
                UIBatteryLabel.text = "+";
        }
        else
        {
            UIBatterySystem.enableEmission = true;
            if (PlayerDataManager.GetCurrentBattery() > 0)
                UIBatteryLabel.text = PlayerDataManager.GetCurrentBattery().ToString();
            else
                UIBatteryLabel.text = "+";
        }

        // On the performance level whose value is zero or below, the infrared and battery controls
        // are hidden whichever branch ran.
        if (PerformanceManager.Instance.GetCurrentPerFormanceLevel() <= 0)
        {
            NGUITools.SetActive(UIInfraredGameObject, false);
            NGUITools.SetActive(UIBatteryGameObject, false);
        }

    }
    #endregion

    #region UIIBatteryAnimFinish
    /// <summary>
    /// Hides the battery info panel that ClickUseBattery fades in.
    /// </summary>
    public void FinishBatterAnim()
    {
        UIBatteryInfo.SetActive(false);
    }
    #endregion

    #region UIDrinkAnimFinish

    /// <summary>
    /// Hides the drink info panel.
    /// </summary>
    public void FinishDrinkAnim()
    {
        UIDrinkInfo.SetActive(false);
    }
    #endregion

    #region bSightButtonEnable

    public void IsNeedCloseLeftButtonTips()
    {
    }
    #endregion

}
