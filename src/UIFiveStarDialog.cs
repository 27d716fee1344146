/*
 * Rating prompt. OK closes it, stores show state 1, opens the market and logs an event; No only
 * closes it through UITopMenu.
 */
using UnityEngine;

public class UIFiveStarDialog : MonoBehaviour
{
    public void ClickNo()
    {
        SingletonUnity<UITopMenu>.Instance.CloseDialog();
    }

    public void ClickoK()
    {
        SingletonUnity<UITopMenu>.Instance.CloseDialog();
        PlayerDataManager.SetShowFiveStarState(1);
        SingletonDontDestoryUnity<GameManger>.Instance.DirectToMarket();
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_RATE_CLICK);
    }

    public void CloseDialog()
    {
        Destroy(gameObject);
    }
}
