/*
 * Drives the tutorial overlays: one help dialog and one pointing-hand sprite, loaded from
 * Resources on first use and parented under this singleton. A caller picks a step through
 * ShowHelpState, which sets up the dialog, the hand and an internal sub-state for that step, then
 * stores the step. Each frame, Update first runs UpdateStep, which advances that sub-state through
 * delay countdowns and taps. Update then handles a separate set of numbered tap-to-dismiss steps
 * chosen by mType. AddPanel and RemovePanel raise or restore the NGUI panel depth of the object
 * the hand points at, the Wait coroutine hides both overlays after a delay, and pending-lesson
 * flags come from PlayerDataManager.
 */
using UnityEngine;
using System.Collections;

public class GameHelperManager : SingletonUnity<GameHelperManager>
{

    /// <summary>
    /// Lesson groups used as keys for PlayerDataManager's pending flags, read through
    /// GetHelperState.
    /// </summary>
    public enum HelpState
    {
        TRUCK_STATE,
        SHOT_STATE,
        THERMAL_STATE,
    }

    /// <summary>
    /// Sub-state inside the current step. WAIT_SHOW_DIALOG_STATE counts showDelay down before
    /// showing content, and SHOW_DIALOG_STATE waits for a tap. SHOW_HAND is where most steps end up
    /// after that tap. IsHelpIndexState treats both WAIT values as not yet shown.
    /// </summary>
    public enum INTERNALSTATE
    {
        WAIT_SHOW_DIALOG_STATE,
        WAIT_SHOW_HAND_STATE,
        SHOW_DIALOG_STATE,
        SHOW_HAND,
    }

    /// <summary>
    /// Tutorial steps. ShowHelpState switches on each value and passes it to HelpDialog.InitDialog,
    /// together with the replayFade flag.
    /// </summary>
    public enum HELPINDEXSTATE
    {
        TRUCK_START_SHOW_STATE,
        TRUCK_SHOW_CASE_STATE,
        TRUCK_LOOK_TURN_STATE,
        TRUCK_SHOT_STATE,		//用卡车射击引导
        TRUCK_SHOT_NEXT_STATE,
        TRUCK_SHOT_WON_STATE,
        TRUCK_SHOT_FAIL_STATE,
        SHOT_STATE_CLICK_STATE,
        SHOT_STATE_RETURN_MAIN_HUNTING_MENU_STATE,
        SHOT_STATE_GO_WEAPON_STORE_STATE,
        SHOT_STATE_SELECT_TYPE_STATE,
        SHOT_STATE_BUY_WEAPON_STATE,
        SHOT_STATE_EQUIP_WEAPON_STATE,
        SHOT_STATE_EQUIP_WEAPON_RETURN_STATE,
        SHOT_STATE_EQUIP_WEAPON_RETURN_2_STATE,
        SHOT_STATE_EQUIP_WEAPON_GO_HUNTING_STATE,
        SHOT_STATE_SELECT_MISSSION_STATE,
        SHOT_STATE_OPEN_SIGHT_STATE,
        SHOT_STATE_SHOT_STATE,
        SHOT_STATE_OK_STATE,
        CHANGE_MISSION_TIPS_STATE,

        THERMAL_STATE_GIVE_TIPS,
        THERMAL_STATE_CLICK_THERMAL,
        THERMAL_STATE_OPEN_SIGHT_STATE,
        THERMAL_STATE_SHOT_STATE,
        THERMAL_STATE_GO_WEAPON_STATE,
        THERMAL_STATE_GO_TVG_STATE,

        STUN_GRENADE_STATE,

        BATTERY_USE_TIPS,

        ATTACK_HELP_TIPS,

        UPGRADE_HELP_TIPS_ONE,
        UPGRADE_HELP_TIPS_TWO,

    }

    public enum GameState
    {
        BASE_STATE,
        BUY_WEAPON_STATE,
        USE_THERMAL_STATE,

    }

    /// <summary>
    /// Selects which numbered step Update handles. Outside callers set it directly, because it is a
    /// public field. At -1, the value Awake sets, it matches no case, so that part of Update does
    /// nothing.
    /// </summary>
    public  int mType = -1;

    /// <summary>
    /// True while the numbered-step progress is 0 or 2. A first tap in Update's cases moves 0 to 1,
    /// which makes this false.
    /// </summary>
    public bool IsWaitingForTap
    {
        get { return mIsShowStep_0_1_2 == 0 || mIsShowStep_0_1_2 == 2; }
    }
    /// <summary>
    /// Created lazily by ShowAttack or ShowHelpState. SetDialogEnable does nothing until then, but
    /// OnlyShowHelpBg and ShowTipsNext expect it to exist, so one of the creating methods must run
    /// first.
    /// </summary>
    Transform helpDialog;
    HelpDialog helpDialog_Script;

    Transform uiHelpHand;

    /// <summary>
    /// Used by SetHandEnable to offset the hand from the target by fractions of the sprite's width
    /// and height.
    /// </summary>
    UISprite handSprite;

    /// <summary>
    /// The object the hand points at, and the object whose panel AddPanel last raised. AddPanel
    /// drops the previous one back before replacing it.
    /// </summary>
    GameObject targetObject;
    GameObject mObjWeaponStore;
    GameObject mObjScope;
    GameObject mObjMainBtn;

    /// <summary>
    /// Progress within the current mType step: 0 waits for a tap and 1 means the tap has been
    /// taken.
    /// </summary>
    int mIsShowStep_0_1_2 = 0;
    /// <summary>
    /// Cases 7, 12 and 21 of Update ignore input on the frame whose Time.frameCount equals this
    /// value.
    /// </summary>
    int mFrameCount = 0;

    /// <summary>
    /// Seconds left before a delayed step shows its content. UpdateStep subtracts Time.deltaTime
    /// each frame while in WAIT_SHOW_DIALOG_STATE.
    /// </summary>
    float showDelay = 0;

    /// <summary>
    /// A Time.time value. SHOW_DIALOG branches ignore taps until it has passed, so taps in the
    /// first second after a dialog opens do not dismiss it.
    /// </summary>
    float showTime;

    /// <summary>
    /// Horizontal factor for the sweeping hand, kept between 0.2 and -0.2 and multiplied by 500 to
    /// give the local x position.
    /// </summary>
    float showX = 0;
    private INTERNALSTATE internalState;
    private HELPINDEXSTATE state;
    /// <summary>
    /// One-shot callback. UpdateStep calls it when the THERMAL_STATE_GIVE_TIPS dialog is dismissed,
    /// then clears it.
    /// </summary>
    System.Action<HELPINDEXSTATE> action;

    protected override void Awake()
    {
        base.Awake();
        // Reset after base.Awake, so Update's numbered-step switch stays idle until a caller
        // assigns a step.
        mType = -1;
    }

    /// <summary>
    /// Hides the dialog and the hand: after time seconds through the Wait coroutine, or at once
    /// when time is zero or negative.
    /// </summary>
    public void CloseAttack(float time)
    {
        if (time > 0)
        {
            StartCoroutine(Wait(time));
        }
        else
        {
            SetDialogEnable(false);
            SetHandEnable(false);
        }
    }

    public bool GetAttackState()
    {
        return PlayerDataManager.GetHelpAttackState();
    }
    /// <summary>
    /// Returns the persistent pending flag for a lesson group. NeedStopLevelTime reads it for
    /// SHOT_STATE and THERMAL_STATE.
    /// </summary>
    public bool GetHelperState(GameHelperManager.HelpState state)
    {
        return PlayerDataManager.GetGameHelper(state);
    }
    public int GetHelperStateIndex()
    {
        return PlayerDataManager.GetGameHelper();
    }

    public bool GetUseBattery()
    {
        return PlayerDataManager.GetHelpUseBattery();
    }

    public bool GetUseenergyState()
    {
        return PlayerDataManager.GetHelpUseEnergy();
    }

    /// <summary>
    /// True only when the given step is the current one and its sub-state is no longer a WAIT
    /// value. Example: right after ShowHelpState(SHOT_STATE_OK_STATE, 2, 0, false) this returns
    /// false for that step, and it turns true once UpdateStep's two-second countdown ends.
    /// </summary>
    public bool IsHelpIndexState(HELPINDEXSTATE state)
    {
        bool good = (state == this.state), good2 = (this.internalState != INTERNALSTATE.WAIT_SHOW_DIALOG_STATE && this.internalState != INTERNALSTATE.WAIT_SHOW_HAND_STATE);
        return good && good2;
    }

    /// <summary>
    /// Decides whether the level timer should pause for a tutorial, using the current level data
    /// from GameManger's LevelManager.
    /// </summary>
    public bool NeedStopLevelTime()
    {
        LevelData lvlData = GameManger.Instance.LevelManager.CurrentLevelData;
        bool levelNormal = (lvlData.missionMode == LevelData.MissionMode.LevelMode);
        // The progress key is the region name joined with the string form of the mission mode
        // enum.
        int regionProgress = PlayerDataManager.GetRegionLevelProgress(lvlData.RegionName + lvlData.missionMode);
        var level = Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel();
        // The thermal lesson pauses the timer only if its helper flag is set, the region progress
        // equals PlayerDataManager.nThermal, and the performance level is not Low. It also needs
        // LevelMode (checked on the next line). A pending shot lesson pauses the timer in any
        // mission mode.
        bool needThemeral = SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.THERMAL_STATE) && (regionProgress == PlayerDataManager.nThermal && level != PerformanceManager.PerformanceLevel.Low);
        bool needShot = SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.SHOT_STATE);
        return (levelNormal && needThemeral) || needShot;
    }


    /// <summary>
    /// Gives obj its own UIPanel at the given depth, adding the component when it is missing, and
    /// makes obj the hand target. If a different object was the target, its panel first drops back
    /// to depth 12 through RemovePanel. Example: AddPanel(A, 14) then AddPanel(B, 14) leaves A at
    /// 12 and B at 14. Calling it again with the same object only reapplies the depth.
    /// </summary>
    public void AddPanel(GameObject obj, int depth)
    {
        if (obj != targetObject && targetObject != null)
        {
            RemovePanel(targetObject);
        }
        targetObject = obj;
        UIPanel panel = obj.GetComponent<UIPanel>();
        if (panel == null)
        {
            panel = obj.AddComponent<UIPanel>();
        }
        panel.depth = depth;
        // The depth change is marked dirty and the parent change is announced, so NGUI redraws
        // obj's widgets under the new panel.
        panel.SetDirty();
        NGUITools.MarkParentAsChanged(obj);
    }

    /// <summary>
    /// Leaves the UIPanel component in place and only sets its depth to 12, the value AddPanel
    /// restores the previous target to. An object without a panel is left untouched.
    /// </summary>
    public void RemovePanel(GameObject obj)
    {
        UIPanel panel = obj.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = 12;
            NGUITools.MarkParentAsChanged(obj);
        }
    }

    /// <summary>
    /// Same as the overload above, but with a depth chosen by the caller.
    /// </summary>
    public void RemovePanel(GameObject obj, int depth)
    {
        UIPanel panel = obj.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = depth;
            NGUITools.MarkParentAsChanged(obj);
        }
    }

    /// <summary>
    /// Replaces any earlier callback, because only one is held at a time.
    /// </summary>
    public void SetCallBack(System.Action<HELPINDEXSTATE> action)
    {
        this.action = action;
    }

    public void SetDialogEnable(bool set)
    {
        if (helpDialog != null)
        {
            helpDialog.gameObject.SetActive(set);
        }
    }

    /// <summary>
    /// Activates the dialog root but deactivates each of its direct children, then turns only
    /// helpBg back on. The result is a backdrop with no text. It needs helpDialog to exist already.
    /// </summary>
    public void OnlyShowHelpBg()
    {
        SetDialogEnable(true);
        for (int i = 0; i < helpDialog.childCount; i++)
        {
            helpDialog.GetChild(i).gameObject.SetActive(false);
        }
        if (helpDialog_Script.helpBg != null)
        {
            helpDialog_Script.helpBg.SetActive(true);
        }
    }
    /// <summary>
    /// When showing with a target, converts the target's world position into the hand parent's
    /// local space, then shifts it right by a quarter of the sprite width and down by half its
    /// height. Example: a 100 by 80 sprite over a target at local (0, 0) is placed at (25, -40).
    /// Without a target, the hand keeps its last position.
    /// </summary>
    public void SetHandEnable(bool set)
    {
        if (uiHelpHand != null)
        {
            if (set && targetObject != null)
            {
                Vector3 ObjPos = uiHelpHand.parent.InverseTransformPoint(targetObject.transform.position);

                uiHelpHand.localPosition = new Vector3(ObjPos.x + handSprite.width / 4f, ObjPos.y - handSprite.height / 2f, ObjPos.z);
            }

            uiHelpHand.gameObject.SetActive(set);
        }
    }

    /// <summary>
    /// Unlike AddPanel, this changes no panel depth and does not restore the previous target's
    /// panel.
    /// </summary>
    public void SetTargetObject(GameObject go)
    {
        targetObject = go;
    }
    /// <summary>
    /// Stores the two objects that SHOT_STATE_SHOT_STATE, THERMAL_STATE_SHOT_STATE and mType case
    /// 21 activate. Those steps need this to have been called first.
    /// </summary>
    public void SetShotButton(GameObject objWeapon, GameObject obj)
    {
        mObjWeaponStore = objWeapon; mObjScope = obj;
    }

    /// <summary>
    /// Builds the overlays the same way ShowHelpState does. It then shows the hand at the target
    /// and fills the dialog for ATTACK_HELP_TIPS without touching state or internalState, so
    /// UpdateStep keeps running whatever step was current.
    /// </summary>
    public void ShowAttack(Vector3 pos)
    {
        if (helpDialog == null)
        {
            helpDialog = (Instantiate(Resources.Load("HelpDialog")) as GameObject).transform;
            helpDialog_Script = helpDialog.GetComponent<HelpDialog>();
            helpDialog.parent = transform;
            helpDialog.localScale = Vector3.one;
        }
         
        if (uiHelpHand == null)
        {
            uiHelpHand = (Instantiate(Resources.Load("UIHand")) as GameObject).transform;
            uiHelpHand.parent = transform;
            uiHelpHand.localScale = Vector3.one;
            handSprite = uiHelpHand.GetComponentInChildren<UISprite>();
        }

        SetHandEnable(true);
        helpDialog_Script.InitDialog(HELPINDEXSTATE.ATTACK_HELP_TIPS, false, false);
    }

    /// <summary>
    /// Shortcut with zero delays. A delayed step given zero shows its content after UpdateStep's
    /// first countdown frame.
    /// </summary>
    public void ShowHelpState(HELPINDEXSTATE state)
    {
        ShowHelpState(state, 0, 0, false);
    }
    public void ShowHelpState(HELPINDEXSTATE state, bool replayFade)
    {
        ShowHelpState(state, 0, 0, replayFade);
    }

    /// <summary>
    /// Sets up one tutorial step. Immediate steps call InitDialog now and enter SHOW_DIALOG_STATE
    /// or SHOW_HAND. Delayed steps set showDelay from xtime and enter WAIT_SHOW_DIALOG_STATE, and
    /// UpdateStep finishes them later. The hand is enabled before InitDialog in each case, so it is
    /// positioned at whatever target is current at that moment.
    /// </summary>
    public void ShowHelpState(HELPINDEXSTATE state, float xtime, float time2, bool replayFade)
    {
        if (helpDialog == null)
        {
            helpDialog = (Instantiate(Resources.Load("HelpDialog")) as GameObject).transform;
            helpDialog_Script = helpDialog.GetComponent<HelpDialog>();
            helpDialog.transform.parent = transform;
            helpDialog.transform.localScale = Vector3.one;
        }

        if (uiHelpHand == null)
        {
            uiHelpHand = (Instantiate(Resources.Load("UIHand")) as GameObject).transform;
            uiHelpHand.parent = transform;
            uiHelpHand.localScale = Vector3.one;
            handSprite = uiHelpHand.GetComponentInChildren<UISprite>();
        }

        switch (state)
        {
            case HELPINDEXSTATE.TRUCK_START_SHOW_STATE:
                xtime = 0;
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.TRUCK_SHOW_CASE_STATE:
                // UpdateStep ignores taps for this step until one second has passed.
                showTime = Time.time + 1f;
                SetHandEnable(false);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.TRUCK_LOOK_TURN_STATE:
                // xtime is the delay in seconds before the dialog appears. UpdateStep counts
                // showDelay down to zero.
                showDelay = xtime;
                // The sweep starts at the right end: 0.2 times 500 gives 100 local units.
                showX = 0.2f;
                SetHandEnable(false);
                SetDialogEnable(false);
                internalState = INTERNALSTATE.WAIT_SHOW_DIALOG_STATE;
                break;
            case HELPINDEXSTATE.TRUCK_SHOT_STATE:
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_HAND;
                helpDialog_Script.InitDialog(state, replayFade, false);
                break;
            case HELPINDEXSTATE.TRUCK_SHOT_NEXT_STATE:
                SetHandEnable(false);
                helpDialog_Script.InitDialog(state, replayFade, false);
                // The dialog and hand are hidden two seconds later by Wait. internalState is left
                // unchanged, and UpdateStep has no branch for this step.
                StartCoroutine(Wait(2f));
                break;
            // Won and lost share this setup, and UpdateStep reveals the matching dialog after
            // xtime seconds. The showTime set here is replaced when that countdown ends.
            case HELPINDEXSTATE.TRUCK_SHOT_WON_STATE:
            case HELPINDEXSTATE.TRUCK_SHOT_FAIL_STATE:
                showDelay = xtime;
                showTime = Time.time + 1f;
                internalState = INTERNALSTATE.WAIT_SHOW_DIALOG_STATE;
                SetHandEnable(false);
                SetDialogEnable(false);
                break;
            case HELPINDEXSTATE.SHOT_STATE_CLICK_STATE:
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_HAND;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.SHOT_STATE_RETURN_MAIN_HUNTING_MENU_STATE:
                showTime = Time.time + 1f;
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.SHOT_STATE_GO_WEAPON_STORE_STATE:
                // Drops the tutorial panel back to depth 12 from the 14 that Update case 7 and
                // SHOT_STATE_SELECT_MISSSION_STATE give it.
                RemovePanel(SingletonUnity<UITopMenu>.Instance.TutorialPanel);
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;

            case HELPINDEXSTATE.SHOT_STATE_SELECT_TYPE_STATE:
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.SHOT_STATE_BUY_WEAPON_STATE:
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_STATE:
                SetHandEnable(true);
                showTime = Time.time + 1f;
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_RETURN_STATE:
                // Shows only the backdrop and raises gameObject_1 to depth 14, making it the hand
                // target. The hand is enabled after AddPanel, so it points at that object rather
                // than at the old target.
                OnlyShowHelpBg();
                AddPanel(SingletonUnity<UITopMenu>.Instance.gameObject_1, 14);
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                break;
            case HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_RETURN_2_STATE:
                // Same setup as the previous step, with no dialog text and no follow-up in
                // UpdateStep.
                OnlyShowHelpBg();
                AddPanel(SingletonUnity<UITopMenu>.Instance.gameObject_1, 14);
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                break;
            case HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_GO_HUNTING_STATE:
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.SHOT_STATE_SELECT_MISSSION_STATE:
                SetHandEnable(false);
                showTime = Time.time + 1f;
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.SHOT_STATE_OPEN_SIGHT_STATE:
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, false);
                break;
            case HELPINDEXSTATE.SHOT_STATE_SHOT_STATE:
                SetHandEnable(true);
                // Both objects must have been stored by SetShotButton beforehand.
                mObjWeaponStore.SetActive(true);
                mObjScope.SetActive(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, false);
                break;
            case HELPINDEXSTATE.SHOT_STATE_OK_STATE:
                // Unlike the other delayed steps, the dialog is not hidden here. Its content is
                // refreshed when the countdown in UpdateStep ends.
                SetHandEnable(false);
                showDelay = xtime;
                internalState = INTERNALSTATE.WAIT_SHOW_DIALOG_STATE;
                break;
            case HELPINDEXSTATE.CHANGE_MISSION_TIPS_STATE:
                SetHandEnable(false);
                showTime = Time.time + 1f;
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.THERMAL_STATE_GIVE_TIPS:
                SetHandEnable(false);
                showTime = Time.time + 1f;
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                
                break;
            case HELPINDEXSTATE.THERMAL_STATE_CLICK_THERMAL:
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, false);
                break;
            case HELPINDEXSTATE.THERMAL_STATE_OPEN_SIGHT_STATE:
                // When the countdown ends, UpdateStep fills the dialog, turns the hand on and
                // hides the dialog again, so only the hand ends up visible.
                showDelay = xtime;
                SetDialogEnable(false);
                SetHandEnable(false);
                internalState = INTERNALSTATE.WAIT_SHOW_DIALOG_STATE;
                break;
            case HELPINDEXSTATE.THERMAL_STATE_SHOT_STATE:
                showDelay = xtime;
                SetHandEnable(false);
                internalState = INTERNALSTATE.WAIT_SHOW_DIALOG_STATE;
                // The dialog is filled in now but hidden straight after. It becomes visible only
                // once the showDelay countdown in UpdateStep runs out.
                helpDialog_Script.InitDialog(state, replayFade, true);
                SetDialogEnable(false);
                break;
            case HELPINDEXSTATE.THERMAL_STATE_GO_WEAPON_STATE:
                showDelay = xtime;
                // The background is shown at once. The text and hand follow after the xtime
                // countdown in UpdateStep.
                OnlyShowHelpBg();

                internalState = INTERNALSTATE.WAIT_SHOW_DIALOG_STATE;
                break;
            case HELPINDEXSTATE.THERMAL_STATE_GO_TVG_STATE:
                // Backdrop and hand with no dialog text. UpdateStep has no branch for this step,
                // so it stays until another step replaces it.
                OnlyShowHelpBg();
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                break;
            case HELPINDEXSTATE.STUN_GRENADE_STATE:
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.BATTERY_USE_TIPS:
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, false);
                // The dialog and hand hide themselves after two seconds through Wait.
                StartCoroutine(Wait(2f));
                break;
            case HELPINDEXSTATE.UPGRADE_HELP_TIPS_ONE:
                SetHandEnable(true);
                // This fixed local position overrides the target-based placement that
                // SetHandEnable made on the previous line.
                uiHelpHand.localPosition = new Vector3(290, -190f, 0);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
            case HELPINDEXSTATE.UPGRADE_HELP_TIPS_TWO:
                SetHandEnable(true);
                internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                helpDialog_Script.InitDialog(state, replayFade, true);
                break;
        }
        // The step is stored only after the switch. UpdateStep then picks it up next frame, with the
        // internalState each case set.
        this.state = state;
    }

    /// <summary>
    /// Shows the dialog through the integer overload of InitDialog with the hand hidden, then hides
    /// both after two seconds. It needs helpDialog to exist already.
    /// </summary>
    public void ShowTipsNext()
    {
        SetDialogEnable(true);
        SetHandEnable(false);
        helpDialog_Script.InitDialog(30);
        StartCoroutine(Wait(2f));
    }

    // Update is called once per frame
    void Update()
    {
        // The step machine runs before the numbered steps, so both can react to the same tap
        // within one frame.
        UpdateStep();
        #region 新手中断部分================================
        switch (mType)
        {
            case 0: //点击摇杆 background
                {
                    if (mIsShowStep_0_1_2 == 0)
                    {
                        // A touch counts on every frame it is held, including one that began
                        // earlier, while the mouse counts only on the frame the button is pressed.
                        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                        {
                            SetDialogEnable(false);
                            mIsShowStep_0_1_2 = 1;
                        }
                    }
                    break;
                }

            case 1: //点击摇杆 reach   摇杆（左）
                {
                    if (mIsShowStep_0_1_2 == 0)
                    {
                        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                        {
                            SetDialogEnable(false);
                            mIsShowStep_0_1_2 = 1;
                        }
                    }
                    break;
                }

            case 2: //提示第三步  迷你地图上的雷达
                {
                    // Same one-second sweep as in UpdateStep: showX runs from 0.2 down to -0.2, and x
                    // runs from 100 to -100. Both loops share showX, so if both are active in a
                    // frame it decreases twice as fast.
                    showX -= Time.deltaTime * 0.4f;
                    if (showX <= -0.2f)
                    {
                        showX = 0.2f;
                    }
                    // Only x changes, so the hand slides horizontally along the local origin line
                    // of its parent.
                    uiHelpHand.localPosition = new Vector3(showX * 500, 0, 0);
                    break;
                }

            case 4: //第五步 点击武器图标
                {
                    if (mIsShowStep_0_1_2 == 0)
                    {
                        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                        {
                            SetDialogEnable(false);
                            mIsShowStep_0_1_2 = 1;
                        }
                    }
                    break;
                }

            case 5: //第六步 点击瞄准按钮
                {
                    if (mIsShowStep_0_1_2 == 0)
                    {
                        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                        {
                            SetDialogEnable(false);
                            mIsShowStep_0_1_2 = 1;
                        }
                    }
                    break;
                }

            case 6: //射击
                {
                    if (mIsShowStep_0_1_2 == 0)
                    {
                        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                        {
                            SetDialogEnable(false);
                            mIsShowStep_0_1_2 = 1;
                        }
                    }
                    break;
                }

            case 7: //开始游戏引导  第二步 点击TRUCK图标
                {
                    // Besides hiding the dialog, this sets UITopMenu's newbie step to 1 and raises
                    // the tutorial panel to depth 14, making it the hand target.
                    if (mIsShowStep_0_1_2 == 0 && mFrameCount != Time.frameCount)
                    {
                        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                        {
                            SingletonUnity<UITopMenu>.Instance.nNewbieStep = 1;
                            SetDialogEnable(false);
                            AddPanel(SingletonUnity<UITopMenu>.Instance.TutorialPanel, 14);
                            mIsShowStep_0_1_2 = 1;
                        }
                    }
                    break;
                }

            case 12: //开始游戏引导  第二步 点击TRUCK图标
                {
                    if (mIsShowStep_0_1_2 == 0 && mFrameCount != Time.frameCount)
                    {
                        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                        {
                            // Only hides the dialog and records the tap; no panel or newbie step
                            // changes.
                            SetDialogEnable(false);
                            mIsShowStep_0_1_2 = 1;
                        }
                    }
                    break;
                }

            case 21: //GO
                {
                    if (mIsShowStep_0_1_2 == 0 && mFrameCount != Time.frameCount)
                    {
                        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                        {
                            SetDialogEnable(false);
                            // mObjScope is activated so its UIAnchor can be edited, its vertical
                            // relative offset is set to 0.35, and it is deactivated again. In
                            // between, the weapon store object is raised to depth 14 and becomes
                            // the hand target.
                            NGUITools.SetActive(mObjScope, true);
                            AddPanel(mObjWeaponStore, 14);
                            UIAnchor a = mObjScope.GetComponent<UIAnchor>();
                            Vector2 b = a.relativeOffset;
                            b.y = 0.35f;
                            a.relativeOffset = b;
                            NGUITools.SetActive(mObjScope, false);
                            mIsShowStep_0_1_2 = 1;
                        }
                    }
                    break;
                }
        }
        #endregion
    }


    /// <summary>
    /// Advances the current step's sub-state once per frame. WAIT branches subtract deltaTime from
    /// showDelay and, at zero or below, reveal content, usually setting showTime one second ahead.
    /// SHOW_DIALOG branches wait until showTime has passed and a tap arrives, then hide the text
    /// and mostly move to SHOW_HAND, where they idle. Steps without a case here do nothing each
    /// frame.
    /// </summary>
    void UpdateStep()
    {
        switch (state)
        {
            //卡车引导开始
            case HELPINDEXSTATE.TRUCK_SHOW_CASE_STATE:

                switch (internalState)
                {
                    case INTERNALSTATE.SHOW_DIALOG_STATE:
                        // The hand stays hidden here, as ShowHelpState turned it off for this
                        // step.
                        if (Time.time > showTime)
                        {
                            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                            {
                                SetDialogEnable(false);
                                internalState = INTERNALSTATE.SHOW_HAND;
                            }
                        }
                        break;
                }

                break;

            case HELPINDEXSTATE.TRUCK_LOOK_TURN_STATE:
                switch (internalState)
                {
                    case INTERNALSTATE.WAIT_SHOW_DIALOG_STATE:
                        // Example: with xtime 1.5 at 60 frames per second, showDelay reaches zero
                        // after about 90 frames, and the frame after that shows the content.
                        showDelay -= Time.deltaTime;
                        if (showDelay <= 0)
                        {
                            internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                        }
                        break;
                    // Runs for a single frame only, because it moves straight on to SHOW_HAND.
                    case INTERNALSTATE.SHOW_DIALOG_STATE:
                        SetHandEnable(true);
                        SetDialogEnable(true);
                        helpDialog_Script.InitDialog(HELPINDEXSTATE.TRUCK_LOOK_TURN_STATE,false, true);
                        internalState = INTERNALSTATE.SHOW_HAND;
                        showX = 0.2f;
                        uiHelpHand.localPosition = new Vector3(showX * 500, 0, 0);
                        break;

                    case INTERNALSTATE.SHOW_HAND:
                        {
                            // The reset to 0.2 makes the hand jump back to the right end instead
                            // of reversing, so the motion repeats as a one-way swipe.
                            showX -= Time.deltaTime * 0.4f;
                            if (showX <= -0.2f)
                            {
                                showX = 0.2f;
                            }
                            uiHelpHand.localPosition = new Vector3(showX * 500, 0, 0);

                            break;

                        }

                }
                break;

            case HELPINDEXSTATE.TRUCK_SHOT_WON_STATE:
                switch (internalState)
                {
                    case INTERNALSTATE.WAIT_SHOW_DIALOG_STATE:

                        showDelay -= Time.deltaTime;
                        if (showDelay <= 0)
                        {
                            // showTime is set at reveal, so the one-second tap guard counts from
                            // the moment the dialog appears rather than from the ShowHelpState
                            // call.
                            showTime = Time.time + 1f;
                            internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                            SetHandEnable(true);
                            helpDialog_Script.InitDialog(HELPINDEXSTATE.TRUCK_SHOT_WON_STATE,false,true);
                        }

                        break;

                    case INTERNALSTATE.SHOW_DIALOG_STATE:
                        if (Time.time > showTime)
                        {
                            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                            {
                                // After the tap only the backdrop remains, and the step idles in
                                // SHOW_HAND until the next ShowHelpState call.
                                OnlyShowHelpBg();
                                internalState = INTERNALSTATE.SHOW_HAND;
                            }
                        }
                        break;

                }

                break;

            case HELPINDEXSTATE.TRUCK_SHOT_FAIL_STATE:
                // Mirrors the won branch above, but with the fail dialog.
                switch (internalState)
                {
                    case INTERNALSTATE.WAIT_SHOW_DIALOG_STATE:

                        showDelay -= Time.deltaTime;
                        if (showDelay <= 0)
                        {
                            showTime = Time.time + 1f;
                            internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                            SetHandEnable(true);
                            helpDialog_Script.InitDialog(HELPINDEXSTATE.TRUCK_SHOT_FAIL_STATE,false, true);
                        }

                        break;

                    case INTERNALSTATE.SHOW_DIALOG_STATE:
                        if (Time.time > showTime)
                        {
                            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                            {
                                OnlyShowHelpBg();
                                internalState = INTERNALSTATE.SHOW_HAND;
                            }
                        }
                        break;
                }

                break;

            //随意射击   
            case HELPINDEXSTATE.SHOT_STATE_CLICK_STATE:
                switch (internalState)
                {
                    case INTERNALSTATE.SHOW_DIALOG_STATE:
                        if (Time.time > showTime)
                        {
                            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                            {
                                OnlyShowHelpBg();

                                SetHandEnable(true);
                                internalState = INTERNALSTATE.SHOW_HAND;
                            }
                        }
                        break;

                }

                break;

            //任务结束后回到大厅
            case HELPINDEXSTATE.SHOT_STATE_RETURN_MAIN_HUNTING_MENU_STATE:
                switch (internalState)
                {
                    case INTERNALSTATE.SHOW_DIALOG_STATE:

                        if (Time.time > showTime)
                        {
                            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                            {
                                // Only hides the dialog. internalState stays SHOW_DIALOG, so later
                                // taps keep hiding it, and the hand is left as it was.
                                SetDialogEnable(false);
                            }
                        }
                        break;
                }
                break;

            //进武器店
            case HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_STATE:
                switch (internalState)
                {
                    case INTERNALSTATE.SHOW_DIALOG_STATE:

                        if (Time.time > showTime)
                        {
                            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                            {
                                SetDialogEnable(false);
                            }
                        }
                        break;
                }

                break;

            case HELPINDEXSTATE.SHOT_STATE_SELECT_MISSSION_STATE:
                switch (internalState)
                {
                    case INTERNALSTATE.SHOW_DIALOG_STATE:

                        if (Time.time > showTime)
                        {
                            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                            {
                                // Same tutorial-panel raise as Update case 7. The hand is enabled
                                // after AddPanel, so it points at the raised panel.
                                SingletonUnity<UITopMenu>.Instance.nNewbieStep = 1;
                                OnlyShowHelpBg();
                                AddPanel(SingletonUnity<UITopMenu>.Instance.TutorialPanel, 14);
                                SetHandEnable(true);
                                internalState = INTERNALSTATE.SHOW_HAND;
                            }
                        }
                        break;
                }

                break;

            case HELPINDEXSTATE.SHOT_STATE_OK_STATE:
                switch (internalState)
                {
                    case INTERNALSTATE.WAIT_SHOW_DIALOG_STATE:
                        showDelay -= Time.deltaTime;
                        if (showDelay <= 0)
                        {
                            // Only a WAIT branch exists for this step, so once revealed the dialog
                            // stays until another step or a Wait call hides it.
                            showTime = Time.time + 1f;
                            internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                            SetHandEnable(true);
                            helpDialog_Script.InitDialog(HELPINDEXSTATE.SHOT_STATE_OK_STATE, false, true);
                        }
                        break;
                }
                break;

            case HELPINDEXSTATE.CHANGE_MISSION_TIPS_STATE:
                switch (internalState)
                {
                    case INTERNALSTATE.SHOW_DIALOG_STATE:

                        if (Time.time > showTime)
                        {
                            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                            {
                                SetDialogEnable(false);
                                SetHandEnable(false);
                                // Clears the newbie step on UITopMenu that
                                // SHOT_STATE_SELECT_MISSSION_STATE and Update case 7 set to 1.
                                SingletonUnity<UITopMenu>.Instance.nNewbieStep = 0;
                                internalState = INTERNALSTATE.SHOW_HAND;
                            }
                        }
                        break;
                }

                break;

            //热成像来袭
            case HELPINDEXSTATE.THERMAL_STATE_GIVE_TIPS:
                switch (internalState)
                {
                    case INTERNALSTATE.SHOW_DIALOG_STATE:

                        if (Time.time > showTime)
                        {
                            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                            {
                                SetDialogEnable(false);
                                SetHandEnable(false);
                                internalState = INTERNALSTATE.SHOW_HAND;
                                // The callback is cleared after its first call, so it fires once
                                // per SetCallBack. internalState also leaves SHOW_DIALOG, so later
                                // taps are not handled here.
                                if (action != null)
                                    action(HELPINDEXSTATE.THERMAL_STATE_GIVE_TIPS);
                                action = null;
                            }
                        }
                        break;
                }
                break;

            case HELPINDEXSTATE.THERMAL_STATE_OPEN_SIGHT_STATE:
                switch (internalState)
                {
                    case INTERNALSTATE.WAIT_SHOW_DIALOG_STATE:
                        showDelay -= Time.deltaTime;
                        if (showDelay <= 0)
                        {
                            internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                            SetHandEnable(true);
                            helpDialog_Script.InitDialog(HELPINDEXSTATE.THERMAL_STATE_OPEN_SIGHT_STATE,false, true);
                            // The dialog is filled and then hidden in the same frame, so after the
                            // delay only the hand appears.
                            SetDialogEnable(false);
                        }
                        break;
                }
                break;

            case HELPINDEXSTATE.THERMAL_STATE_SHOT_STATE:
                switch (internalState)
                {
                    case INTERNALSTATE.WAIT_SHOW_DIALOG_STATE:
                        showDelay -= Time.deltaTime;
                        if (showDelay <= 0)
                        {
                            SetHandEnable(true);
                            // Both stored buttons are activated before the dialog is filled, which
                            // needs SetShotButton to have run.
                            NGUITools.SetActive(mObjScope, true);
                            NGUITools.SetActive(mObjWeaponStore, true);
                            internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                            helpDialog_Script.InitDialog(HELPINDEXSTATE.THERMAL_STATE_SHOT_STATE,false, false);
                        }
                        break;
                }
                break;

            case HELPINDEXSTATE.THERMAL_STATE_GO_WEAPON_STATE: //点击武器店
                switch (internalState)
                {
                    case INTERNALSTATE.WAIT_SHOW_DIALOG_STATE:
                        showDelay -= Time.deltaTime;
                        if (showDelay <= 0)
                        {
                            showTime = Time.time + 1f;
                            internalState = INTERNALSTATE.SHOW_DIALOG_STATE;
                            SetHandEnable(true);
                            helpDialog_Script.InitDialog(HELPINDEXSTATE.THERMAL_STATE_GO_WEAPON_STATE, false, true);
                        }
                        break;

                    case INTERNALSTATE.SHOW_DIALOG_STATE:
                        if (Time.time > showTime)
                        {
                            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                            {
                                // The backdrop stays without text after the tap, and the step
                                // idles in SHOW_HAND.
                                OnlyShowHelpBg();
                                internalState = INTERNALSTATE.SHOW_HAND;
                            }
                        }
                        break;
                }

                break;

        }
    }

    /// <summary>
    /// Hides both overlays once time seconds have passed. Each call starts its own coroutine, and
    /// none is stopped here, so a pending one still runs after later steps have been shown.
    /// </summary>
    IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        SetDialogEnable(false);
        SetHandEnable(false);
    }

}
