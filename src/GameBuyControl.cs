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
            this.buyIndex = SingletonUnity<GameInUIManager>.Instance.BuyValue;
            SingletonUnity<UITopMenu>.Instance.SetEnableOptions(false);
            if (this.buyIndex == 0)
            {
                SingletonUnity<UITopMenu>.Instance.ClickGameInBuyDrink();
            }
            else
            {
                SingletonUnity<UITopMenu>.Instance.ClickGameInBuyBattery();
            }
        }
    }

    private void OnDisable()
    {
        // Removal matches by target and method, so the new delegate removes the one added in
        // OnEnable.
        if (SingletonUnity<GameInUIManager>.Exists)
        {
            SingletonUnity<GameInUIManager>.Instance.onStateEnterEvent -= this.EnterState;
        }
    }

    private void OnEnable()
    {
        // If the manager is missing at enable time, this component never subscribes.
        if (SingletonUnity<GameInUIManager>.Exists)
        {
            SingletonUnity<GameInUIManager>.Instance.onStateEnterEvent += this.EnterState;
        }
    }

    private void Update()
    {
    }
}
