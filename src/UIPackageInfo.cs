/*
 * Shows one package while the menu is in SpecilaPackageInfoState and handles its buy button.
 * Handlers hooked in Awake react to MenuUIManager: entering the state stores the package from
 * param1, then InitInfo fills the price labels and InitItem spawns one row per content; leaving
 * the state destroys those rows. ClickBuy chooses between viewing an owned package, making a
 * real-money purchase and spending diamonds. currentPackage is the shared state and must be set
 * before ClickBuy, InitInfo or InitItem run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPackageInfo : MonoBehaviour
{
	public UIGrid uiGrid;

	public UIScrollView uiScrollView;

	public UICenterOnChild uiCenterOnChild;

	public UILabel PackageNameLabel;

	public UILabel CostLabel;

	public UISprite DiamondIcon;

	public UILabel DiamondUILabel;

	public UISprite OrginalIcon;

	public UILabel OrginalPrice;

	private PackageData currentPackage;

	private List<GameObject> items = new List<GameObject>();

	/// <summary>
	/// Real-money price table indexed by PackageData.dollarCost; a dollarCost of -1 or less marks a
	/// diamond-priced package, so dollarCost 1 shows as "$9.99".
	/// </summary>
	private float[] dollarPrices = new float[]{4.99f, 9.99f, 19.99f, 29.99f};

	/// <summary>
	/// Grants each content of currentPackage whose count is positive, plus its weapon when a weapon
	/// name is set, through PlayerDataManager; it reads currentPackage, not the package argument.
	/// </summary>
	private void AddBuyPackage(PackageData package)
	{
		if (!string.IsNullOrEmpty(this.currentPackage.weaponName))
		{
			PlayerDataManager.SaveWeaponState(this.currentPackage.weaponName, 1L);
		}
		if (this.currentPackage.drinkCount > 0)
		{
			PlayerDataManager.AddDrink(this.currentPackage.drinkCount);
		}
		if (this.currentPackage.batteryCount > 0)
		{
			PlayerDataManager.AddBattery(this.currentPackage.batteryCount);
		}
		if (this.currentPackage.summonerCount > 0)
		{
			PlayerDataManager.AddSummoner(this.currentPackage.summonerCount);
		}
		if (this.currentPackage.diamondCount > 0)
		{
			PlayerDataManager.AddConisTwo(this.currentPackage.diamondCount);
		}
		if (this.currentPackage.CoinCount > 0)
		{
			PlayerDataManager.AddCoinsOne(this.currentPackage.CoinCount);
		}
	}

	private void Awake()
	{
		SingletonUnity<MenuUIManager>.Instance.ExitState += new Action<MenuUIManager.UIState, int>(this.ExitState);
		SingletonUnity<MenuUIManager>.Instance.EnterFourParmState += new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
	}

	public void ClickBuy()
	{
		// Owned packages open the weapon view for their weaponClass and pass the package along as
		// the extra argument.
		if (this.currentPackage.isHaveBuy)
		{
			int weaponClass = this.currentPackage.weaponClass;
			SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, MenuUIManager.UIState.UnknowState, weaponClass, this.currentPackage);
		}
		else if (!(this.currentPackage.dollarCost <= -1))
		{
			// Packages with "Newbie" in their name use purchase id 12; every other dollar package
			// uses 13.
			if (this.currentPackage.packageName.Contains("Newbie"))
			{
				SingletonDontDestoryUnity<GameManger>.Instance.Purchase(12);
			}
			else
			{
				SingletonDontDestoryUnity<GameManger>.Instance.Purchase(13);
			}
		}
		else
		{
			// A negative result is read as a shortfall: if UseTwoCoins returns -20, the buy-coin
			// dialog opens asking for 20. Otherwise the purchase is confirmed by package name, or
			// by weapon name when the package has none.
			int remaining = this.UseTwoCoins(this.currentPackage.diamondCost);
			if (remaining < 0)
			{
				SingletonUnity<UITopMenu>.Instance.OpenBuyCoinDialog(1, -remaining);
			}
			else if (!string.IsNullOrEmpty(this.currentPackage.packageName))
			{
				SingletonUnity<MenuUIManager>.Instance.PackageBuyOk(this.currentPackage.packageName);
			}
			else
			{
				SingletonUnity<MenuUIManager>.Instance.PackageBuyOk(this.currentPackage.weaponName);
			}
		}
	}

	private void EnterState(MenuUIManager.UIState newState, MenuUIManager.UIState previousState, object param1, object param2)
	{
		if (newState == MenuUIManager.UIState.SpecilaPackageInfoState)
		{
			// A null param1 keeps the package already shown, so re-entering the state without an
			// argument shows it again.
			if (param1 != null)
			{
				this.currentPackage = (PackageData)param1;
			}
			SingletonUnity<UITopMenu>.Instance.SetEnableOptions(false);
			this.InitInfo();
			this.InitItem();
		}
	}

	private void ExitState(MenuUIManager.UIState state, int value)
	{
		if (state == MenuUIManager.UIState.SpecilaPackageInfoState)
		{
			// InitItem only clears the list, so destroying the rows here is what empties the grid
			// before the next package is shown.
			for (int i = 0; i < this.items.Count; i++)
			{
				if (this.items[i] != null)
				{
					UnityEngine.Object.Destroy(this.items[i]);
				}
			}
			this.items.Clear();
		}
	}

	private void InitInfo()
	{
		// The diamond icon and cost label are both re-enabled first because each branch below
		// hides one of them for the current pricing mode.
		NGUITools.SetActive(this.DiamondIcon.gameObject, true);
		NGUITools.SetActive(this.CostLabel.gameObject, true);
		this.PackageNameLabel.text = this.currentPackage.packageName;
		if (this.currentPackage.isHaveBuy)
		{
			this.CostLabel.text = "View";
			if (!string.IsNullOrEmpty(this.currentPackage.weaponName))
			{
				NGUITools.SetActive(this.DiamondIcon.gameObject, false);
			}
		}
		else if (this.currentPackage.dollarCost > -1)
		{
			NGUITools.SetActive(this.DiamondIcon.gameObject, false);
			this.CostLabel.text = "$" + this.dollarPrices[this.currentPackage.dollarCost];
			this.OrginalPrice.text = "$ " + this.currentPackage.originalP;
			this.OrginalIcon.enabled = false;
		}
		else
		{
			NGUITools.SetActive(this.CostLabel.gameObject, false);
			this.DiamondUILabel.text = this.currentPackage.diamondCost.ToString();
			this.OrginalPrice.text = this.currentPackage.originalP.ToString();
			this.OrginalIcon.enabled = true;
		}
	}

	private void InitItem()
	{
		this.items.Clear();
		GameObject prefab = UnityEngine.Resources.Load("PackageInfoItem") as GameObject;
		int index = 0;
		// Rows are added for each content with a nonzero amount, in the order weapon, drink,
		// battery, summoner, diamond, coin, and are given types 0 to 5. Names count only the rows
		// created, so a package with a weapon and coins gets Item0 (type 0) and Item1 (type 5).
		if (!string.IsNullOrEmpty(this.currentPackage.weaponName))
		{
			GameObject weaponItem = NGUITools.AddChild(this.uiGrid.gameObject, prefab);
			weaponItem.name = "Item" + index++;
			this.items.Add(weaponItem);
			weaponItem.GetComponent<PackageInfoItem>().Init(this.currentPackage, 0);
		}
		if (this.currentPackage.drinkCount > 0)
		{
			GameObject drinkItem = NGUITools.AddChild(this.uiGrid.gameObject, prefab);
			drinkItem.name = "Item" + index++;
			this.items.Add(drinkItem);
			drinkItem.GetComponent<PackageInfoItem>().Init(this.currentPackage, 1);
		}
		if (this.currentPackage.batteryCount > 0)
		{
			GameObject batteryItem = NGUITools.AddChild(this.uiGrid.gameObject, prefab);
			batteryItem.name = "Item" + index++;
			this.items.Add(batteryItem);
			batteryItem.GetComponent<PackageInfoItem>().Init(this.currentPackage, 2);
		}
		if (this.currentPackage.summonerCount > 0)
		{
			GameObject summonerItem = NGUITools.AddChild(this.uiGrid.gameObject, prefab);
			summonerItem.name = "Item" + index++;
			this.items.Add(summonerItem);
			summonerItem.GetComponent<PackageInfoItem>().Init(this.currentPackage, 3);
		}
		if (this.currentPackage.diamondCount > 0)
		{
			GameObject diamondItem = NGUITools.AddChild(this.uiGrid.gameObject, prefab);
			diamondItem.name = "Item" + index++;
			this.items.Add(diamondItem);
			diamondItem.GetComponent<PackageInfoItem>().Init(this.currentPackage, 4);
		}
		if (this.currentPackage.CoinCount > 0)
		{
			GameObject coinItem = NGUITools.AddChild(this.uiGrid.gameObject, prefab);
			coinItem.name = "Item" + index++;
			this.items.Add(coinItem);
			coinItem.GetComponent<PackageInfoItem>().Init(this.currentPackage, 5);
		}
		// This runs after all rows are added, so the grid lays them out and the scroll view
		// returns to its start.
		this.uiGrid.Reposition();
		this.uiScrollView.ResetPosition();
	}

	private void OnDestroy()
	{
		if (SingletonUnity<MenuUIManager>.Exists)
		{
			SingletonUnity<MenuUIManager>.Instance.ExitState -= new Action<MenuUIManager.UIState, int>(this.ExitState);
			SingletonUnity<MenuUIManager>.Instance.EnterFourParmState -= new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
		}
	}

	public void UpdatePackInfo(PackageData package)
	{
		// Only the labels are refreshed, and only when the given package is the one on show; the
		// rows are not rebuilt.
		if (package == this.currentPackage)
		{
			this.InitInfo();
		}
	}

	public int UseTwoCoins(int amount)
	{
		return PlayerDataManager.UseCoinsTwo(amount);
	}
}
