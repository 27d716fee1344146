using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons of one shop class: a row for each, the picked one in 3D with its name, stats and
/// price, and its buy, equip, upgrade and 3D view buttons.
/// </summary>
public class UIShopWeaponShowMenu : MonoBehaviour
{
    public UIGrid uiGrid;
    public UILabel NameLabel;
    public UILabel StatsLabel;
    public UILabel PriceLabel;
    public GameObject BuyButton;
    public GameObject EquipButton;
    public GameObject UpgradeButton;
    public Vector3 weaponPosition = new Vector3(4f, 1.7f, 0.07f);
    public Vector3 weaponRotation = new Vector3(-15f, 0f, 0f);

    private List<GameObject> listItem = new List<GameObject>();
    private List<string> weaponList;
    private string tableName;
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

    /// <summary>
    /// param1 is the class; param2 the index of the weapon to show, or a package whose weapon is
    /// shown. Without either the first weapon not owned is shown. The return from the 3D view (no
    /// class) keeps the screen as it was.
    /// </summary>
    private void EnterState(MenuUIManager.UIState currentState, MenuUIManager.UIState previousState, object param1, object param2)
    {
        if (currentState != MenuUIManager.UIState.ShopShowWeaponState || param1 == null)
        {
            return;
        }
        this.weaponList = DataManager.GetWeaponTypeList((WeaponData.WeaponType)(int)param1);
        string show = this.weaponList.Find(name => PlayerDataManager.GetWeaponState(name) == 0) ?? this.weaponList[0];
        if (param2 is int)
        {
            show = this.weaponList[(int)param2];
        }
        else if (param2 is PackageData)
        {
            show = ((PackageData)param2).weaponName;
        }
        for (int i = 0; i < this.weaponList.Count; i++)
        {
            WeaponData weaponData = DataManager.GetWeaponTableData(this.weaponList[i]).BaseData;
            GameObject item = NGUITools.AddMyChild(this.uiGrid.gameObject, this.itemPool.GetItem("WeaponItem"));
            item.name = weaponData.tableName;
            item.transform.FindChild("NameLabel").GetComponent<UILabel>().text = weaponData.weaponDisplayName;
            item.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = Price(weaponData);
            UIEventListener.Get(item).onClick = this.ClickItem;
            this.listItem.Add(item);
        }
        this.uiGrid.Reposition();
        this.ShowWeapon(show);
        // The shot lesson goes on from the rifle class to the buy button.
        if (SingletonUnity<GameHelperManager>.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_SELECT_TYPE_STATE))
        {
            SingletonUnity<GameHelperManager>.Instance.AddPanel(this.BuyButton, 14);
            SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_BUY_WEAPON_STATE);
        }
    }

    private void ExitState(MenuUIManager.UIState state, int nextState)
    {
        if (state == MenuUIManager.UIState.ShopShowWeaponState)
        {
            this.itemPool.RecyleItem(this.listItem);
            this.listItem.Clear();
        }
    }

    /// <summary>
    /// A row's price: in cash, or in gems when it has no cash price (weapons and upgrade levels).
    /// </summary>
    public static string Price(WeaponData weaponData)
    {
        return weaponData.cost > 0 ? weaponData.cost + " cash" : weaponData.cost2 + " gems";
    }

    /// <summary>
    /// Pays the row's cash price, or its gem price when it has none; a shortfall opens the
    /// buy-currency dialog, pays nothing and answers false.
    /// </summary>
    public static bool Pay(WeaponData weaponData)
    {
        int left = weaponData.cost > 0 ? PlayerDataManager.UseCoinsOne(weaponData.cost) : PlayerDataManager.UseCoinsTwo(weaponData.cost2);
        if (left < 0)
        {
            SingletonUnity<UITopMenu>.Instance.OpenBuyCoinDialog(weaponData.cost > 0 ? 0 : 1, -left);
            return false;
        }
        return true;
    }

    private void ClickItem(GameObject item)
    {
        this.ShowWeapon(item.name);
    }

    private void ShowWeapon(string name)
    {
        this.tableName = name;
        WeaponTableData tableData = DataManager.GetWeaponTableData(name);
        WeaponData weaponData = tableData.CurrentData;
        // A model that is not here yet is fetched (as a weapon change does) and shown once it is.
        if (SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(weaponData.weaponName))
        {
            SingletonUnity<MenuUIManager>.Instance.ShopCreateWeapon(tableData, this.weaponPosition, this.weaponRotation, 1f);
            SingletonUnity<MenuUIManager>.Instance.InitWeapon3D(this.weaponRotation);
        }
        else
        {
            SingletonUnity<MenuUIManager>.Instance.DestroyWeapon();
        }
        this.NameLabel.text = weaponData.weaponDisplayName;
        this.StatsLabel.text = string.Format("Damage {0}  Stability {1}  Capacity {2}  Zoom {3}", weaponData.damage, 1f - weaponData.Shake, weaponData.magazineCapacity, weaponData.maxPower);
        bool owned = PlayerDataManager.GetWeaponState(name) > 0;
        bool inUse = name == PlayerDataManager.GetCurrentUseWeapon() || name == PlayerDataManager.GetCurrentUseVision() || name == PlayerDataManager.GetCurrentUseTruck();
        this.PriceLabel.text = inUse ? "In use" : (owned ? "Owned" : Price(weaponData));
        NGUITools.SetActive(this.BuyButton, !owned);
        NGUITools.SetActive(this.EquipButton, owned && !inUse);
        NGUITools.SetActive(this.UpgradeButton, owned);
    }

    /// <summary>
    /// A shortfall buys nothing.
    /// </summary>
    public void ClickBuy()
    {
        WeaponTableData tableData = DataManager.GetWeaponTableData(this.tableName);
        if (!Pay(tableData.BaseData))
        {
            return;
        }
        PlayerDataManager.SaveWeaponState(this.tableName, 1L);
        Singleton<AchievementManager>.Instance.AddAchievementBuyWeapon(tableData);
        this.ShowWeapon(this.tableName);
        if (SingletonUnity<GameHelperManager>.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_BUY_WEAPON_STATE))
        {
            SingletonUnity<GameHelperManager>.Instance.RemovePanel(this.BuyButton, 10);
            SingletonUnity<GameHelperManager>.Instance.AddPanel(this.EquipButton, 14);
            SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_STATE);
        }
    }

    /// <summary>
    /// A weapon that is not here yet is fetched first, as a weapon change does; it is equipped on a
    /// later tap.
    /// </summary>
    public void ClickEquip()
    {
        if (!SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(DataManager.GetWeaponTableData(this.tableName).BaseData.weaponName))
        {
            return;
        }
        PlayerDataManager.SetCurrentUseWeapon(this.tableName);
        this.ShowWeapon(this.tableName);
        // The shot lesson lets the player back to the shop's classes.
        if (SingletonUnity<GameHelperManager>.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_STATE))
        {
            SingletonUnity<UITopMenu>.Instance.int_5 = 1;
            SingletonUnity<GameHelperManager>.Instance.RemovePanel(this.EquipButton, 10);
            SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_RETURN_STATE);
        }
    }

    /// <summary>
    /// The upgrade screen takes the weapon shown; one still being fetched is not shown yet.
    /// </summary>
    public void ClickUpgrade()
    {
        if (SingletonUnity<MenuUIManager>.Instance.CurrentWeaponTableName == this.tableName)
        {
            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState);
        }
    }

    public void ClickView3D()
    {
        SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.Show3DWeaponTwoState);
    }
}
