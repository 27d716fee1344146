/*
 * Fills a scrolling grid with one item per special-offer package while the menu is in
 * SpecialOfferState. Awake subscribes to the menu manager's enter and exit events, and OnDestroy
 * removes the same handlers. Entering the state disables the top menu options and builds the
 * items. Leaving it destroys every item in activeItems.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISpecialOffers : MonoBehaviour
{
	public UIGrid uiGrid;

	public UIScrollView uiScrollView;

	private List<GameObject> activeItems = new List<GameObject>();

	private List<PackageData> packages;

	private void Awake()
	{
		if (SingletonUnity<MenuUIManager>.Exists)
		{
			MenuUIManager manager = SingletonUnity<MenuUIManager>.Instance;
			manager.ExitState += new Action<MenuUIManager.UIState, int>(this.ExitState);

			manager.EnterFourParmState += new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
		}
	}

	public void ClickBuy(GameObject item)
	{
		
	}

	public void ClickShow(GameObject item)
	{
		
	}

	private void EnterState(MenuUIManager.UIState state, MenuUIManager.UIState otherState, object arg1, object arg2)
	{
		if (state == MenuUIManager.UIState.SpecialOfferState)
		{
			SingletonUnity<UITopMenu>.Instance.SetEnableOptions(false);
			this.InitItem();
		}
	}

	private void ExitState(MenuUIManager.UIState state, int value)
	{
		if (state == MenuUIManager.UIState.SpecialOfferState)
		{
			for (int i = 0; i < this.activeItems.Count; i++)
			{
				// Entries already destroyed elsewhere compare equal to null in Unity and are
				// skipped.
				if (this.activeItems[i] != null)
				{
					UnityEngine.Object.Destroy(this.activeItems[i]);
				}
			}
			this.activeItems.Clear();
		}
	}

	private void InitItem()
	{
		this.packages = DataManager.GetPackageDataList();
		int count = this.packages.Count;
		this.activeItems.Clear();
		// The prefab is loaded once and then cloned for each package as a child of the grid.
		UnityEngine.Object original = Resources.Load("Item") as GameObject;
		for (int i = 0; i < count; i++)
		{
			GameObject gameObject = NGUITools.AddChild(this.uiGrid.gameObject, original as GameObject);
			// Items are named by index, e.g. Item0, Item1, and each gets its package through
			// ItemClick.
			gameObject.name = "Item" + i;
			this.activeItems.Add(gameObject);
			PackageData pd = this.packages[i];
			gameObject.GetComponent<ItemClick>().InitItem(pd);
		}
		// Lays the new children out first, so the scroll view resets against their final
		// positions.
		this.uiGrid.Reposition();
		this.uiScrollView.ResetPosition();
	}

	private void OnDestroy()
	{
		if (SingletonUnity<MenuUIManager>.Exists)
		{
			MenuUIManager manager = SingletonUnity<MenuUIManager>.Instance;
			// A new delegate with the same target and method equals the one added in Awake, so
			// this removes it.
			manager.ExitState -= new Action<MenuUIManager.UIState, int>(this.ExitState);
			manager.EnterFourParmState -= new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
		}
	}
}
