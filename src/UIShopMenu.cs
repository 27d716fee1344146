/*
 * Shop category menu: each ClickWeaponClass button opens the weapon list for one class through
 * MenuUIManager. Entering ShopMenuState disables the top-menu options and runs CheckGameHelper to
 * place the tutorial highlight. Event handlers are attached in Awake and removed in OnDestroy when
 * the manager still exists.
 */
using System;
using UnityEngine;

public class UIShopMenu : MonoBehaviour
{
	public GameObject RifleButtonGameObject;

	public GameObject TvGButtonGameObject;

	private bool flag;

	private void Awake()
	{
		SingletonUnity<MenuUIManager>.Instance.ExitState += new Action<MenuUIManager.UIState, int>(this.ExitState);
		SingletonUnity<MenuUIManager>.Instance.EnterFourParmState += new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
	}

	private void CheckGameHelper(MenuUIManager.UIState previousState)
	{
		// While the shooting tutorial is active, coming back from the weapon view highlights
		// UITopMenu.gameObject_1 for the return step. Arriving any other way highlights the rifle
		// button for the select-type step.
		if (SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.SHOT_STATE))
		{
			if (previousState == MenuUIManager.UIState.ShopShowWeaponState)
			{
				SingletonUnity<GameHelperManager>.Instance.AddPanel(SingletonUnity<UITopMenu>.Instance.gameObject_1, 14);
				SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_RETURN_2_STATE);
				SingletonUnity<UITopMenu>.Instance.int_5 = 1;
			}
			else
			{
				SingletonUnity<GameHelperManager>.Instance.AddPanel(this.RifleButtonGameObject, 14);
				SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_SELECT_TYPE_STATE);
				SingletonUnity<UITopMenu>.Instance.int_5 = 2;
			}
		}
		else if (PlayerDataManager.ShowThermalHint)
		{
			// The thermal hint is cleared before it is shown, so it appears on one shop entry
			// only.
			PlayerDataManager.ShowThermalHint = false;
			SingletonUnity<UITopMenu>.Instance.int_5 = 2;
			SingletonUnity<GameHelperManager>.Instance.AddPanel(this.TvGButtonGameObject, 14);
			SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_GO_TVG_STATE);
		}
		// This is checked apart from the branches above: while THERMAL_STATE is set, the TvG
		// button is hidden.
		if (SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.THERMAL_STATE))
		{
			NGUITools.SetActive(this.TvGButtonGameObject, false);
		}
	}

	public void ClickWeaponClassA()
	{
		// Class A passes MainMenuState as its second argument, where the other buttons pass a
		// class number.
		SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, MenuUIManager.UIState.MainMenuState, 0);
	}

	public void ClickWeaponClassB()
	{
		// Buttons B to G pass their class number second; E, F and G map to classes 6, 4 and 5, not
		// in letter order.
		SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, 1, 0);
	}

	public void ClickWeaponClassC()
	{
		SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, 2, 0);
	}

	public void ClickWeaponClassD()
	{
		SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, 3, 0);
	}

	public void ClickWeaponClassE()
	{
		SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, 6, 0);
	}

	public void ClickWeaponClassF()
	{
		SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, 4, 0);
		// If the tutorial was waiting on the TvG step, opening this class ends that step. int_5 is
		// reset to 0, the TvG highlight is removed, and the dialog and hand are hidden.
		if (SingletonUnity<GameHelperManager>.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_GO_TVG_STATE))
		{
			SingletonUnity<UITopMenu>.Instance.int_5 = 0;
			SingletonUnity<GameHelperManager>.Instance.RemovePanel(this.TvGButtonGameObject, 10);
			SingletonUnity<GameHelperManager>.Instance.SetDialogEnable(false);
			SingletonUnity<GameHelperManager>.Instance.SetHandEnable(false);
		}
	}

	public void ClickWeaponClassG()
	{
		SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, 5, 0);
	}

	private void EnterState(MenuUIManager.UIState newState, MenuUIManager.UIState previousState, object param1, object param2)
	{
		if (newState == MenuUIManager.UIState.ShopMenuState)
		{
			SingletonUnity<UITopMenu>.Instance.SetEnableOptions(false);
			this.CheckGameHelper(previousState);
		}
	}

	private void ExitState(MenuUIManager.UIState state, int value)
	{
	}

	private void OnDestroy()
	{
		if (SingletonUnity<MenuUIManager>.Exists)
		{
			SingletonUnity<MenuUIManager>.Instance.ExitState -= new Action<MenuUIManager.UIState, int>(this.ExitState);
			SingletonUnity<MenuUIManager>.Instance.EnterFourParmState -= new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
		}
	}
}
