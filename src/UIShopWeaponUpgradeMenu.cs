using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parts of the weapon shown (the weapon, goggles or truck the menu built): a row for each part
/// the weapon table has, with its level and the next level's price. The camera frames a picked
/// part; its upgrade is applied at once, or, where the table gives a wait, runs as a timed upgrade
/// that gems finish now.
/// </summary>
public class UIShopWeaponUpgradeMenu : MonoBehaviour
{
    public UIGrid uiGrid;
    public UILabel WeaponLabel;
    public UILabel PartLabel;
    public GameObject UpgradeButton;

    private List<GameObject> listItem = new List<GameObject>();
    private List<int> listPart = new List<int>();
    private WeaponTableData tableData;
    private int part;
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
    /// The menu has built the weapon to show (param2 picks weapon, goggles or truck); its first
    /// part is picked.
    /// </summary>
    private void EnterState(MenuUIManager.UIState currentState, MenuUIManager.UIState previousState, object param1, object param2)
    {
        if (currentState != MenuUIManager.UIState.ShopWeaponUpgradeState)
        {
            return;
        }
        this.tableData = SingletonUnity<MenuUIManager>.Instance.CurrentWeaponData;
        this.ShowParts();
    }

    private void ExitState(MenuUIManager.UIState state, int nextState)
    {
        if (state == MenuUIManager.UIState.ShopWeaponUpgradeState)
        {
            this.itemPool.RecyleItem(this.listItem);
            this.listItem.Clear();
            this.listPart.Clear();
        }
    }

    /// <summary>
    /// A part's index is its WeaponDataType less one, as GetUpgrade and the weapon table count them.
    /// </summary>
    private void ShowParts()
    {
        for (int i = 0; i < (int)WeaponData.WeaponDataType.Count - 1; i++)
        {
            if (this.tableData.GetUpdateWeaponList(i).Count == 0)
            {
                continue;
            }
            GameObject item = NGUITools.AddMyChild(this.uiGrid.gameObject, this.itemPool.GetItem("PartItem"));
            item.name = ((WeaponData.WeaponDataType)(i + 1)).ToString();
            item.transform.FindChild("NameLabel").GetComponent<UILabel>().text = this.PartName(i);
            UIEventListener.Get(item).onClick = this.ClickItem;
            this.listItem.Add(item);
            this.listPart.Add(i);
        }
        this.uiGrid.Reposition();
        this.WeaponLabel.text = this.tableData.BaseData.weaponDisplayName;
        this.part = this.listPart[0];
        this.ShowLevels();
    }

    private void ShowLevels()
    {
        long weaponState = PlayerDataManager.GetWeaponState(this.tableData.BaseData.tableName);
        for (int i = 0; i < this.listItem.Count; i++)
        {
            int count = this.tableData.GetUpdateWeaponList(this.listPart[i]).Count;
            int level = PlayerDataManager.GetUpgrade(weaponState, this.listPart[i]);
            WeaponData next = this.NextLevel(this.listPart[i]);
            this.listItem[i].transform.FindChild("LevelLabel").GetComponent<UILabel>().text = "Level " + level + "/" + count;
            this.listItem[i].transform.FindChild("PriceLabel").GetComponent<UILabel>().text = next != null ? UIShopWeaponShowMenu.Price(next) : (level < count ? "Upgrading" : "Max");
        }
        this.ShowPart();
    }

    private void ShowPart()
    {
        this.PartLabel.text = this.PartName(this.part);
        NGUITools.SetActive(this.UpgradeButton, this.NextLevel(this.part) != null);
    }

    private string PartName(int part)
    {
        return ((WeaponData.WeaponDataType)(part + 1)).ToString().Replace("Upgrade", string.Empty);
    }

    /// <summary>
    /// The part's next level; none at its top level or while its timed upgrade runs.
    /// </summary>
    private WeaponData NextLevel(int part)
    {
        string tableName = this.tableData.BaseData.tableName;
        if (Singleton<ImportUpdateManager>.Instance.IsUpdating(tableName, part))
        {
            return null;
        }
        return this.tableData.GetUpdateWeaponData(part, PlayerDataManager.GetUpgrade(PlayerDataManager.GetWeaponState(tableName), part) + 1);
    }

    private void ClickItem(GameObject item)
    {
        this.part = this.listPart[this.listItem.IndexOf(item)];
        Vector3 partPosition;
        SingletonUnity<MenuUIManager>.Instance.MoveToWeaponPart(this.part, out partPosition);
        this.ShowPart();
    }

    /// <summary>
    /// Pays the next level in cash, or in gems when it has no cash price; a shortfall opens the
    /// buy-currency dialog and changes nothing. A level with a wait opens the import dialog: its
    /// gems finish the upgrade now, waiting (or closing it) starts the timed upgrade.
    /// </summary>
    public void ClickUpgrade()
    {
        WeaponData next = this.NextLevel(this.part);
        if (next == null)
        {
            return;
        }
        if (!UIShopWeaponShowMenu.Pay(next))
        {
            return;
        }
        int part = this.part;
        if (next.importTime <= 0)
        {
            this.Upgrade(part);
            return;
        }
        string tableName = this.tableData.BaseData.tableName;
        string title = this.tableData.BaseData.weaponDisplayName + " " + this.PartName(part);
        SingletonUnity<UITopMenu>.Instance.ImportTipsDialog.GetComponent<ImportTipsDialog>().OpenDialog(result => this.Upgrade(part), result =>
        {
            Singleton<ImportUpdateManager>.Instance.AddWeaponInfo(tableName, part, title, next.importTime);
            this.ShowLevels();
        }, title, next.importCost, next.importTime);
    }

    private void Upgrade(int part)
    {
        string tableName = this.tableData.BaseData.tableName;
        long weaponState = PlayerDataManager.GetWeaponState(tableName);
        PlayerDataManager.SaveWeaponState(tableName, PlayerDataManager.SetUpgrade(weaponState, part, PlayerDataManager.GetUpgrade(weaponState, part) + 1));
        SingletonUnity<MenuUIManager>.Instance.UpdatePart(tableName, true);
        Singleton<AchievementManager>.Instance.AddAchievementUpgradeWeapon(this.tableData);
        this.ShowLevels();
    }
}
