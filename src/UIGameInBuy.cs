/*
 * In-game purchase dialog for a missing tool. OpenDialog sets the tool (0 for the stun grenade,
 * any other value for coolant) along with its icon, texts and price. ClickBuy spends that price
 * through UseCoinsOne. On success it closes the dialog, adds one item, asks GameInUIManager to use
 * it at once and logs the purchase with the level name. On a shortfall it opens the coin dialog in
 * cash mode.
 */
using UnityEngine;

public class UIGameInBuy : MonoBehaviour {
    public UISprite iconSprite;
    public UILabel showInfoLable;

    public UILabel showInfoDetailInfoLabel;
    public UILabel priceLabel;
    /// <summary>
    /// 0 selects the grenade, whose purchase adds a drink; any other value selects coolant, whose
    /// purchase adds a battery.
    /// </summary>
    private int mGameInToolType = 0;
    private int mPriceValue = 0;
    public void ClickBuy()
    {
        // A negative result is treated as the shortfall and passed on as a positive amount.
        int lackPrice = PlayerDataManager.UseCoinsOne(mPriceValue);
        if (lackPrice < 0)
        {
            SingletonUnity<UITopMenu>.Instance.OpenBuyCoinDialog(0, -lackPrice);
        }
        else
        {
            // Read before the dialog closes; its LevelName tags the analytics event.
            LevelData curData = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData;
            SingletonUnity<UITopMenu>.Instance.CloseDialog();
            if (mGameInToolType == 0)
            {
                PlayerDataManager.AddDrink(1);
                // The message uses the item just added right away.
                SingletonUnity<GameInUIManager>.Instance.SendGameInUIMessage("ClickUseDrink");
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_PROP_USE_EVENTS, GameManger.FLURRY_DRINK_BUY, curData.LevelName);
            }
            else
            {
                PlayerDataManager.AddBattery(1);
                SingletonUnity<GameInUIManager>.Instance.SendGameInUIMessage("ClickUseBattery");
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_PROP_USE_EVENTS, GameManger.FLURRY_BATTERY_BUY, curData.LevelName);
            }
        }
    }

    public void ClickNo()
    {
        SingletonUnity<UITopMenu>.Instance.CloseDialog();
    }

    /// <summary>
    /// The hunt goes on once the dialog is gone: the buy state's frozen time runs again.
    /// </summary>
    public void CloseDialog()
    {
        NGUITools.SetActive(gameObject, false);
        Time.timeScale = 1;
        SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GamePlayState);
    }

    public void OpenDialog(int tool)
    {
        mGameInToolType = tool;
        NGUITools.SetActive(gameObject, true);
        if (mGameInToolType == 0)
        {
            iconSprite.spriteName = "icon_boom";
            // The label shows the price just set: 2000 for grenades, 1000 for coolant.
            mPriceValue = 2000;
            priceLabel.text = mPriceValue.ToString() + " BUY";
            showInfoLable.text = "You don't have any Stun Grenades left.";
            showInfoDetailInfoLabel.text = "Stun Grenade is designed to make a loud noise to make animals dizzy.";
        }
        else
        {
            iconSprite.spriteName = "icon_coolant";
            mPriceValue = 1000;
            priceLabel.text = mPriceValue.ToString() + " BUY";
            showInfoLable.text = "You don't have any Efficient Coolant left.";
            showInfoDetailInfoLabel.text = "Efficient Coolant can instantly cool your overheated TVG and make Thermal Vision available immediately.";
        }
        // The icon is resized to its atlas frame so each sprite shows at its own size.
        UISpriteData data =  iconSprite.GetAtlasSprite();
        iconSprite.width = data.width;
        iconSprite.height = data.height;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
