using System;
using UnityEngine;

public class UIShopMenu : MonoBehaviour
{
	public GameObject RifleButtonGameObject;

	public GameObject TvGButtonGameObject;

	private bool flag;

	private void Awake()
	{
		SingletonUnity<MenuUIManager>.Prop_0.ExitState += new Action<MenuUIManager.UIState, int>(this.ExitState);
		SingletonUnity<MenuUIManager>.Prop_0.EnterFourParmState += new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState1);
	}

	/// <summary>
	/// Picks the tutorial hint for the shop. The shooting tutorial points back at the top menu when
	/// returning from a weapon page, otherwise at the rifle button.
	/// </summary>
	private void CheckGameHelper(MenuUIManager.UIState previousState)
	{
		if (SingletonUnity<GameHelperManager>.Prop_0.GetHelperState(GameHelperManager.HelpState.SHOT_STATE))
		{
			if (previousState == MenuUIManager.UIState.ShopShowWeaponState)
			{
				SingletonUnity<GameHelperManager>.Prop_0.AddPanel(SingletonUnity<UITopMenu>.Prop_0.gameObject_1, 14);
				SingletonUnity<GameHelperManager>.Prop_0.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_RETURN_2_STATE);
				SingletonUnity<UITopMenu>.Prop_0.int_5 = 1;
			}
			else
			{
				SingletonUnity<GameHelperManager>.Prop_0.AddPanel(this.RifleButtonGameObject, 14);
				SingletonUnity<GameHelperManager>.Prop_0.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_SELECT_TYPE_STATE);
				SingletonUnity<UITopMenu>.Prop_0.int_5 = 2;
			}
		}
		else if (PlayerDataManager.bool_1)
		{
			// A one-time flag, cleared so the thermal hint is shown only once.
			PlayerDataManager.bool_1 = false;
			SingletonUnity<UITopMenu>.Prop_0.int_5 = 2;
			SingletonUnity<GameHelperManager>.Prop_0.AddPanel(this.TvGButtonGameObject, 14);
			SingletonUnity<GameHelperManager>.Prop_0.ShowHelpState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_GO_TVG_STATE);
		}
		// While the thermal tutorial is still active the TvG button stays hidden.
		if (SingletonUnity<GameHelperManager>.Prop_0.GetHelperState(GameHelperManager.HelpState.THERMAL_STATE))
		{
			NGUITools.SetActive(this.TvGButtonGameObject, false);
		}
	}

	public void ClickWeaponClassA()
	{
		SingletonUnity<MenuUIManager>.Prop_0.SetState1(MenuUIManager.UIState.ShopShowWeaponState, MenuUIManager.UIState.MainMenuState, 0);
	}

	public void ClickWeaponClassB()
	{
		SingletonUnity<MenuUIManager>.Prop_0.SetState1(MenuUIManager.UIState.ShopShowWeaponState, 1, 0);
	}

	public void ClickWeaponClassC()
	{
		SingletonUnity<MenuUIManager>.Prop_0.SetState1(MenuUIManager.UIState.ShopShowWeaponState, 2, 0);
	}

	public void ClickWeaponClassD()
	{
		SingletonUnity<MenuUIManager>.Prop_0.SetState1(MenuUIManager.UIState.ShopShowWeaponState, 3, 0);
	}

	public void ClickWeaponClassE()
	{
		SingletonUnity<MenuUIManager>.Prop_0.SetState1(MenuUIManager.UIState.ShopShowWeaponState, 6, 0);
	}

	public void ClickWeaponClassF()
	{
		SingletonUnity<MenuUIManager>.Prop_0.SetState1(MenuUIManager.UIState.ShopShowWeaponState, 4, 0);
		// Tapping the TvG category finishes the thermal hint step: the pointer, dialog and hand
		// are removed.
		if (SingletonUnity<GameHelperManager>.Prop_0.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_GO_TVG_STATE))
		{
			SingletonUnity<UITopMenu>.Prop_0.int_5 = 0;
			SingletonUnity<GameHelperManager>.Prop_0.RemovePanel(this.TvGButtonGameObject, 10);
			SingletonUnity<GameHelperManager>.Prop_0.SetDialogEnable(false);
			SingletonUnity<GameHelperManager>.Prop_0.SetHandEnable(false);
		}
	}

	public void ClickWeaponClassG()
	{
		SingletonUnity<MenuUIManager>.Prop_0.SetState1(MenuUIManager.UIState.ShopShowWeaponState, 5, 0);
	}

	private void EnterState1(MenuUIManager.UIState newState, MenuUIManager.UIState previousState, object param1, object param2)
	{
		if (newState == MenuUIManager.UIState.ShopMenuState)
		{
			SingletonUnity<UITopMenu>.Prop_0.SetEnableOptions(false);
			this.CheckGameHelper(previousState);
		}
	}

	private void ExitState(MenuUIManager.UIState state, int value)
	{
	}

	private void OnDestroy()
	{
		if (SingletonUnity<MenuUIManager>.Boolean_0)
		{
			SingletonUnity<MenuUIManager>.Prop_0.ExitState -= new Action<MenuUIManager.UIState, int>(this.ExitState);
			SingletonUnity<MenuUIManager>.Prop_0.EnterFourParmState -= new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState1);
		}
	}
}
