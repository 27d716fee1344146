using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission list: one row for each mission of the current region that the player's progress
/// has unlocked, one for each mission mode the region's data has. A row's tap opens its tips.
/// </summary>
public class ShowMissionManager : MonoBehaviour
{
    public UIGrid uiGrid;

    private List<GameObject> listItem = new List<GameObject>();
    private List<LevelData> listLevel = new List<LevelData>();
    private ItemPool itemPool = new ItemPool();

    private void Awake()
    {
        SingletonUnity<MenuUIManager>.Instance.ExitState += new Action<MenuUIManager.UIState, int>(this.ExitState);
        SingletonUnity<MenuUIManager>.Instance.EnterFourParmState += new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
    }

    private void OnDestroy()
    {
        if (SingletonUnity<MenuUIManager>.Exists)
        {
            SingletonUnity<MenuUIManager>.Instance.ExitState -= new Action<MenuUIManager.UIState, int>(this.ExitState);
            SingletonUnity<MenuUIManager>.Instance.EnterFourParmState -= new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
        }
    }

    private void EnterState(MenuUIManager.UIState currentState, MenuUIManager.UIState previousState, object param1, object param2)
    {
        if (currentState == MenuUIManager.UIState.ShowMissionState)
        {
            this.InitItem();
            this.CheckGameHelper();
        }
    }

    private void ExitState(MenuUIManager.UIState state, int nextState)
    {
        if (state == MenuUIManager.UIState.ShowMissionState)
        {
            this.itemPool.RecyleItem(this.listItem);
            this.listItem.Clear();
            this.listLevel.Clear();
        }
    }

    /// <summary>
    /// Modes share picks (special, challenge and campaign take the same random slot), so a mission
    /// is listed once; a finished level mode gives none.
    /// </summary>
    private void InitItem()
    {
        string regionName = PlayerDataManager.GetCurrentRegionName();
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager;
        foreach (LevelData.MissionMode mode in Enum.GetValues(typeof(LevelData.MissionMode)))
        {
            if (levelManager.GetCurrentLevelModeCount(regionName, mode) == 0)
            {
                continue;
            }
            LevelData levelData = levelManager.GetCurrentMissionByMode(regionName, mode);
            if (levelData == null || this.listLevel.Contains(levelData))
            {
                continue;
            }
            GameObject item = NGUITools.AddMyChild(this.uiGrid.gameObject, this.itemPool.GetItem("MissionItem"));
            item.name = levelData.LevelName;
            item.transform.FindChild("NameLabel").GetComponent<UILabel>().text = levelData.LevelName;
            item.transform.FindChild("InfoLabel").GetComponent<UILabel>().text = StringUtil.GetObjectInfoStr(levelData, DataManager.GetAnimData(levelData.target));
            UIEventListener.Get(item).onClick = this.ClickItem;
            this.listItem.Add(item);
            this.listLevel.Add(levelData);
        }
        this.uiGrid.Reposition();
    }

    /// <summary>
    /// The shot lesson: while the lesson's mission asks for a better rifle, back to the main menu
    /// and its store; with it, the mission to pick.
    /// </summary>
    private void CheckGameHelper()
    {
        GameHelperManager helper = SingletonUnity<GameHelperManager>.Instance;
        if (!helper.GetHelperState(GameHelperManager.HelpState.SHOT_STATE))
        {
            return;
        }
        LevelData levelData = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.GetCurrentMissionByMode(PlayerDataManager.GetCurrentRegionName(), LevelData.MissionMode.LevelMode);
        if (Singleton<LevelRequireManager>.Instance.UpdateLevelGunState(levelData) > 0)
        {
            helper.AddPanel(SingletonUnity<UITopMenu>.Instance.gameObject_1, 14);
            helper.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_RETURN_MAIN_HUNTING_MENU_STATE);
        }
        else
        {
            helper.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_SELECT_MISSSION_STATE);
        }
    }

    /// <summary>
    /// The tapped mission is kept as the menu's mission, whose requirements the weapon screen shows
    /// once the tips close.
    /// </summary>
    private void ClickItem(GameObject item)
    {
        LevelData levelData = this.listLevel[this.listItem.IndexOf(item)];
        SingletonUnity<MenuUIManager>.Instance.SelectedMission = levelData;
        SingletonUnity<UITopMenu>.Instance.MissionTipsDialog.GetComponent<UIMissionTips>().ShowTips(levelData, item.GetComponent<UIWidget>());
    }
}
