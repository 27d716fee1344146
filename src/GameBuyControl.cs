using System;
using UnityEngine;

public class GameBuyControl : MonoBehaviour
{
    private int buyIndex;

    /// <summary>
    /// BuyValue picks the shop page: 0 opens drinks and any other value opens batteries.
    /// </summary>
    private void EnterState(GameInUIManager.State state)
    {
        if (state == GameInUIManager.State.GameBuyState)
        {
            this.buyIndex = SingletonUnity<GameInUIManager>.Prop_0.BuyValue;
            SingletonUnity<UITopMenu>.Prop_0.SetEnableOptions(false);
            if (this.buyIndex == 0)
            {
                SingletonUnity<UITopMenu>.Prop_0.ClickGameInBuyDrink();
            }
            else
            {
                SingletonUnity<UITopMenu>.Prop_0.ClickGameInBuyBattery();
            }
        }
    }

    private void OnDisable()
    {
        // Delegate.Remove matches by target and method, so the new delegate removes the one added
        // in OnEnable.
        if (SingletonUnity<GameInUIManager>.Boolean_0)
        {
            SingletonUnity<GameInUIManager>.Prop_0.onStateEnterEvent = (Action<GameInUIManager.State>) Delegate.Remove(SingletonUnity<GameInUIManager>.Prop_0.onStateEnterEvent, new Action<GameInUIManager.State>(this.EnterState));
        }
    }

    private void OnEnable()
    {
        // If the manager is missing at enable time, this component never subscribes.
        if (SingletonUnity<GameInUIManager>.Boolean_0)
        {
            SingletonUnity<GameInUIManager>.Prop_0.onStateEnterEvent = (Action<GameInUIManager.State>) Delegate.Combine(SingletonUnity<GameInUIManager>.Prop_0.onStateEnterEvent, new Action<GameInUIManager.State>(this.EnterState));
        }
    }

    private void Update()
    {
    }
}
