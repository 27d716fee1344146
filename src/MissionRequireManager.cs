/*
 * Builds the mission requirement panel for one level and sends its buttons on to the shop.
 * UpdateShowMissionSpecial asks LevelRequireManager for a weapon bitmask and an "other" bitmask,
 * fills up to two requirement slots (weapon first), records a per-slot shop page value in
 * UpgradeState and switches between the all-met and not-met objects. It stores levelData,
 * levelCallBack and levelControl, which the click handlers read later. When the weapon-change bit
 * is set, those handlers try to equip a better owned weapon; otherwise they open the weapon
 * upgrade shop. It also shows a first-time upgrade help tip, which ClickGunButton dismisses.
 */
using UnityEngine;
using System;

public class MissionRequireManager : MonoBehaviour
{
    /// <summary>
    /// kWeaponChangeFlag is tested against levelControl; the other three bits are tested against
    /// the mask from UpdateOtherState.
    /// </summary>
    private const int kWeaponChangeFlag = 32;
    private const int kGogglesUpgradeFlag = 16;
    private const int kJeepChangeFlag = 128;
    private const int kJeepDriverFlag = 256;

    /// <summary>
    /// ClickGunButton and ClickOtherButton add 1 to a slot's value to pick the shop page; for
    /// example, weapon in slot 0 and goggles in slot 1 gives 0 and 1, so the buttons open pages 1
    /// and 2.
    /// </summary>
    private int[] UpgradeState = new int[4];                //0 weaponUgrade,1 other (goggle,four wheel drive,shop),None:-1,

    public bool isMainHuntingUI = false;

    string _levelName = string.Empty;



    public Action<int> ClickShowSpecial;


    bool isMainState = false;
    /// <summary>
    /// Weapon bitmask from the last UpdateShowMissionSpecial call; 0 means no weapon requirement
    /// slot is shown.
    /// </summary>
    int levelControl;
    /// <summary>
    /// Number of requirement slots shown (0 to 2); while the slots are being filled it is also the
    /// index of the next free slot.
    /// </summary>
    int numRequired = 0;

    string _missionNameKey;
    string _UpgradeText = string.Empty;

    int _currentForShowGun;

    //for the main quest Upgrade

    System.Action<LevelData> levelCallBack;
    /// <summary>
    /// UIRequireObject, UIRequireshowLabel and UIRequireIcon are parallel arrays indexed by slot,
    /// and filled slots always come first.
    /// </summary>
    public GameObject[] UIRequireObject;
    public UILabel[] UIRequireshowLabel;
    public UISprite[] UIRequireIcon;

    //all required met
    public GameObject RequireOKObject;
    //some required are not met, please upgrade to improve your hunt.
    public GameObject RequireNoOkObject;

    /// <summary>
    /// Set together with levelCallBack by UpdateShowMissionSpecial; the click handlers pass it to
    /// the shop and to the weapon check, so that call must run before them.
    /// </summary>
    LevelData levelData;


    #region OP

    public void ClickGunButton()
    {
        // Same test under which UpdateShowMissionSpecial showed the help tip; the tip is marked
        // done here and its panel, dialog and hand are removed before the normal action runs.
        if (numRequired > 0 && PlayerDataManager.GetUpgradeHelpTips() && PlayerDataManager.GetRegionLevelProgress(levelData.RegionName + levelData.missionMode) == 2)
        {
            PlayerDataManager.SetUpgradeHelpTips();
            SingletonUnity<UITopMenu>.Instance.int_5 = 0;
            SingletonUnity<GameHelperManager>.Instance.RemovePanel(UIRequireObject[0], 10);
            SingletonUnity<GameHelperManager>.Instance.SetDialogEnable(false);
            SingletonUnity<GameHelperManager>.Instance.SetHandEnable(false);
        }

        // A change requirement skips the upgrade page and tries to equip a suitable owned weapon
        // instead; otherwise page UpgradeState[0] + 1 opens.
        if ((levelControl & kWeaponChangeFlag) != 0)
        {
            DirectChangWeapon();
        }
        else
        {
            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, levelData, UpgradeState[0] + 1);
            SingletonUnity<MenuUIManager>.Instance.SetBackButtonEnable(true);
        }
    }


    public void ClickOtherButton()
    {
        // Uses slot 1's value. When only an "other" requirement exists it sits in slot 0, so slot
        // 1 keeps the 0 from the reset and page 1 opens.
        SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, levelData, UpgradeState[1] + 1);
        SingletonUnity<MenuUIManager>.Instance.SetBackButtonEnable(true);
    }

    //level upgrade
    public void ClickUpgradeA()
    {
        // ClickUpgradeB, C and D follow the same pattern and differ only in the fixed page index
        // (0 here, then 1, 2 and 3); a change requirement still takes priority over the page.
        if ((levelControl & kWeaponChangeFlag) != 0)
        {
            DirectChangWeapon();
        }
        else
        {
            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, levelData, 0);
            SingletonUnity<MenuUIManager>.Instance.SetBackButtonEnable(true);
        }
    }

    public void ClickUpgradeB()
    {
        if ((levelControl & kWeaponChangeFlag) != 0)
        {
            DirectChangWeapon();
        }
        else
        {

            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, levelData, 1);
            SingletonUnity<MenuUIManager>.Instance.SetBackButtonEnable(true);
        }
    }

    public void ClickUpgradeC()
    {
        if ((levelControl & kWeaponChangeFlag) != 0)
        {
            DirectChangWeapon();
        }
        else
        {
            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, levelData, 2);
            SingletonUnity<MenuUIManager>.Instance.SetBackButtonEnable(true);
        }
    }

    public void ClickUpgradeD()
    {
        if ((levelControl & kWeaponChangeFlag) != 0)
        {
            DirectChangWeapon();
        }
        else
        {
            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, levelData, 3);
            SingletonUnity<MenuUIManager>.Instance.SetBackButtonEnable(true);
        }
    }

    public void DirectChangWeapon()
    {
        // The check is made against the weapon now equipped. TableName, ShopClass and ShopIndex
        // are then read from the same singleton, so the check has to come first.
        WeaponTableData lastWeaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());

        Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeaponNoUpgrade(levelData, lastWeaponData);  //result cached for reuse

        string weaponType = Singleton<WeaponIntelligenceCheckManager>.Instance.TableName;

        bool needToUpgrade = true;

        // Equips only if the suggested table is owned (state above 0) and its asset can be loaded;
        // otherwise needToUpgrade stays true and the shop opens at the suggested item.
        if (!string.IsNullOrEmpty(weaponType) && PlayerDataManager.GetWeaponState(weaponType)>0)
        {
            string assetname = DataManager.GetWeaponTableData(weaponType).CurrentData.weaponName;

            if (SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(assetname))
            {
                PlayerDataManager.SetCurrentUseWeapon(weaponType);
                needToUpgrade = false;

                // Runs only after a successful equip, with the stored level; it may be null if no
                // action was passed.
                if (levelCallBack != null)
                {
                    levelCallBack(levelData);
                }
                
                SingletonUnity<MenuUIManager>.Instance.Toast("The most suitable weapon you own has been equipped.", 2.0f);
            }
        }

        if (needToUpgrade)
        {
            int itemId = Singleton<WeaponIntelligenceCheckManager>.Instance.ShopClass;
            int reachPoint = Singleton<WeaponIntelligenceCheckManager>.Instance.ShopIndex;

            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, itemId, reachPoint);
        }
    }
    #endregion

    /// <summary>
    /// Determines whether the specified weaponType is matching weaponData.weaponType.
    /// weaponType: 需求
    /// weaponData: 可以
    /// </summary>
    /// <returns>
    /// true 不需要切换
    /// </returns>
    /// <param name='weaponType'>
    /// The required weapon type.
    /// </param>
    /// <param name='weaponData'>
    /// The weapon data to check.
    /// </param>
    public bool isMatchingWeapon(WeaponData.WeaponType weaponType, WeaponData weaponData)
    {
        // Besides an exact match, a Special variant satisfies its base type, and either Special
        // type satisfies Other. For example, Rifle_Special meets a Rifle requirement, but Rifle
        // does not meet a Rifle_Special one.
        if (weaponType != weaponData.weaponType)
        {
            if (weaponType == WeaponData.WeaponType.AssaultRifles && weaponData.weaponType == WeaponData.WeaponType.AssaultRifles_Special)
            {
                return true;
            }
            if (weaponType == WeaponData.WeaponType.Rifle && weaponData.weaponType == WeaponData.WeaponType.Rifle_Special)
            {
                return true;
            }
            if (weaponType == WeaponData.WeaponType.Other && (weaponData.weaponType == WeaponData.WeaponType.AssaultRifles_Special || weaponData.weaponType == WeaponData.WeaponType.Rifle_Special))
            {
                return true;
            }

            return false;
        }

        return true;
    }

    public int UpdateShowMissionSpecial(LevelData ld, System.Action<LevelData> action)
    {
        // Passes 0 as onceDirectShow.
        return UpdateShowMissionSpecial(ld, action,0);
    }

    /// <summary>
    /// 战斗详细信息
    /// </summary>
    /// <param name='ld'>
    /// Ld.
    /// </param>
    /// <param name='action'>
    /// Action.
    /// </param>
    /// <param name='onceDirectShow'>
    /// 0: Show	1:Onlyhide 
    /// </param>
    public int UpdateShowMissionSpecial(LevelData ld, System.Action<LevelData> action, int onceDirectShow)
    {
        // Stored first because the click handlers and the help-tip checks below read levelData.
        levelCallBack = action;
        levelData = ld;

        // Starts in the "not met" state; it is hidden again below if no slot gets filled.
        NGUITools.SetActive(RequireNoOkObject, true);

        // Hides every slot and clears its page value so nothing from a previously shown level
        // remains.
        for (int i = 0; i < UIRequireObject.Length; i++)
        {
            NGUITools.SetActive(UIRequireObject[i], false);
            UpgradeState[i] = 0;
        }

        numRequired = 0;

        // Any nonzero mask adds the weapon slot at index 0; bit 32 chooses the Change label over
        // Upgrade, and both labels use the same icon.
        levelControl = Singleton<LevelRequireManager>.Instance.UpdateLevelGunState(ld);

        if (levelControl > 0)
        {
            NGUITools.SetActive(UIRequireObject[numRequired], true);

            if ((levelControl & kWeaponChangeFlag) != 0)
            {
                UIRequireshowLabel[numRequired].text = "Weapon Change";
            }
            else
            {
                UIRequireshowLabel[numRequired].text = "Weapon Upgrade";
            }
            UIRequireIcon[numRequired].spriteName = "icon_weaponup";

            UpgradeState[numRequired] = 0;
            numRequired++;
        }

        // The other requirement takes the next free slot, 0 or 1. Flags are checked in the order
        // goggles, truck change, truck driver; both truck bits give value 2 and the same label. A
        // mask with none of these bits still counts a slot, and its value stays 0.
        int otherState = Singleton<LevelRequireManager>.Instance.UpdateOtherState(ld);

        if (otherState > 0)
        {
            NGUITools.SetActive(UIRequireObject[numRequired], true);

            if ((otherState & kGogglesUpgradeFlag) != 0)
            {
                UpgradeState[numRequired] = 1;
                UIRequireshowLabel[numRequired].text = "Goggles Upgrade";
                UIRequireIcon[numRequired].spriteName = "icon_wangyuanj";
            }
            else if ((otherState & kJeepChangeFlag) != 0)
            {
                UpgradeState[numRequired] = 2;
                UIRequireshowLabel[numRequired].text = "Truck Upgrade";
                UIRequireIcon[numRequired].spriteName = "icon_jeep";
            }
            else if ((otherState & kJeepDriverFlag) != 0)  //新地图底下的按钮
            {
                UpgradeState[numRequired] = 2;
                UIRequireshowLabel[numRequired].text = "Truck Upgrade";
                UIRequireIcon[numRequired].spriteName = "icon_jeep";
            }

            numRequired++;
        }
 #region show the mission special show
        if (numRequired == 0)
        {
            NGUITools.SetActive(RequireNoOkObject, false);      //All required met
            NGUITools.SetActive(RequireOKObject, true);
        }
        else
        {
            NGUITools.SetActive(RequireOKObject, false);
        }
#endregion

		#region FirstUpgradeTypeHelp

        // First-time help is shown only while help tips are still set and this region and mode's
        // progress value is exactly 2; the tip points at slot 0.
        if (numRequired > 0 && PlayerDataManager.GetUpgradeHelpTips() && PlayerDataManager.GetRegionLevelProgress(levelData.RegionName + levelData.missionMode) == 2)
        {
            SingletonUnity<GameHelperManager>.Instance.AddPanel(UIRequireObject[0], 14);
            // isMainHuntingUI picks tip variant one, called with extra timing arguments, or tip
            // variant two.
            if (isMainHuntingUI)
            {
                SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.UPGRADE_HELP_TIPS_ONE, 1f, 0f, false);
            }
            else
            {
                SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.UPGRADE_HELP_TIPS_TWO);
            }
            SingletonUnity<UITopMenu>.Instance.int_5 = 2;
        }
        else
        {

            // Beyond progress 2 the tip is no longer shown, and the same SetUpgradeHelpTips call
            // that ClickGunButton makes is issued here instead.
            if (PlayerDataManager.GetRegionLevelProgress(levelData.RegionName + levelData.missionMode) >= 3 && PlayerDataManager.GetUpgradeHelpTips())
            {
                PlayerDataManager.SetUpgradeHelpTips();
            }
        }
        #endregion

        // Returns the weapon mask, so a result of 0 tells the caller there is no weapon
        // requirement.
        return levelControl;
    }

    /// <summary>
    /// HasErrorInfo and RequireResult read LevelRequireManager on every access instead of a copy
    /// kept here.
    /// </summary>
    public bool HasErrorInfo
    {
        get {
            return Singleton<LevelRequireManager>.Instance.hasErrorInfo;
        }
    }

    public int LevelControl {
        get {
            return levelControl;
        }
    }
    public LevelData CurrentLevelData {
        get {
            return levelData;
        }
    }
    public string MissionNameKey {
        get {
            return _missionNameKey;
        }
    }
    public string RequireResult {
        get {
            return Singleton<LevelRequireManager>.Instance.result;
        }
    }


    public void UpgradeWeaponNoDirectChange()
    {
        // Unlike DirectChangWeapon this never equips: with a change requirement it runs
        // CheckNeedChangeWeapon and always opens the shop at the suggested item; otherwise it
        // opens upgrade page 1.
        if ((levelControl & kWeaponChangeFlag) != 0)
        {
            WeaponTableData lastWeaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());

            Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeapon(levelData, lastWeaponData);  //result cached for reuse

            int itemId = Singleton<WeaponIntelligenceCheckManager>.Instance.ShopClass;
            int reachPoint = Singleton<WeaponIntelligenceCheckManager>.Instance.ShopIndex;

            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, itemId, reachPoint);
        }
        else
        {
            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, levelData, 1);
            SingletonUnity<MenuUIManager>.Instance.SetBackButtonEnable(true);
        }
    }
}
