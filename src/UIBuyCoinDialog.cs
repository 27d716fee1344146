/*
 * Shows a top-up offer when the player lacks cash (mode 0) or diamonds (any other mode).
 * OpenDialog picks the smallest of six price tiers whose amount exceeds the shortfall, fills the
 * icon, amount and price labels from that tier, and stores the mode and tier in fields.
 * ClickEnough and ClickBiggerDiscount read those fields to call GameManger.Purchase, where ids 0–5
 * are the cash tiers and 6–11 the same tiers for diamonds. OpenDialog must run before either
 * click, since until then the fields hold only their defaults.
 */
using UnityEngine;


public class UIBuyCoinDialog : MonoBehaviour
{
    /// <summary>
    /// 0 selects the cash products and icons; any other value selects diamonds, which shifts the
    /// purchase id by 6.
    /// </summary>
    private int mMoneyOrDimond = 0;
    public UILabel buyNameLabel;
    /// <summary>
    /// Tier index 0–5 into the price tables. 5, the last tier, is also the fallback when no tier
    /// covers the shortfall.
    /// </summary>
    private int mBuyCoinsType = 5;
    private int mBiggerCoinsType = 5;

    private string[] mMoneyIcon = {"moneyshop_shuijing_1", "moneyshop_shuijing_2", "moneyshop_shuijing_3"
        , "moneyshop_shuijing_4", "moneyshop_shuijing_5", "moneyshop_shuijing_6"};
    private string[] mCoinIcon = {"moneyshop_papaermoney_1", "moneyshop_papaermoney_2", "moneyshop_papaermoney_3"
        , "moneyshop_papaermoney_4", "moneyshop_papaermoney_5", "moneyshop_papaermoney_6"};
    /// <summary>
    /// Price text for each tier, indexed the same way as the icon arrays and the PlayerDataManager
    /// price levels.
    /// </summary>
    private string[] mPriceStr = { "$1.99 BUY", "$4.99 BUY", "$9.99 BUY", "$19.99 BUY", "$49.99 BUY", "$99.99 BUY" };
    public UILabel enoughLabel;

    public UISprite enoughIconSprite;

    public UILabel enoughCountLabel;

    public UILabel enoughDollarlabel;

    /// <summary>
    /// Buys the biggest pack (tier mBiggerCoinsType) of the same kind, with the ids of ClickEnough.
    /// </summary>
    public void ClickBiggerDiscount()
    {
        if (mMoneyOrDimond == 0)
            SingletonDontDestoryUnity<GameManger>.Instance.Purchase(mBiggerCoinsType);
        else
            SingletonDontDestoryUnity<GameManger>.Instance.Purchase(mBiggerCoinsType + 6);
    }

    /// <summary>
    /// Buys the tier chosen in OpenDialog; for example, diamond mode with tier 2 purchases id 8.
    /// </summary>
    public void ClickEnough()
    {
        if (mMoneyOrDimond == 0) 
            SingletonDontDestoryUnity<GameManger>.Instance.Purchase(mBuyCoinsType);
        else
            SingletonDontDestoryUnity<GameManger>.Instance.Purchase(mBuyCoinsType + 6);
    }

    public void CloseDialog()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void OpenDialog(int moneyOrDimond, int lackPrice)
    {
        NGUITools.SetActive(gameObject, true);
        mMoneyOrDimond = moneyOrDimond;
        // Reset on every open, so a smaller shortfall after a larger one does not keep the old
        // tier.
        mBuyCoinsType = 5;
        mBiggerCoinsType = 5;
        if (moneyOrDimond == 0)
        {
            // Linear search for the first tier whose amount is strictly greater than lackPrice, so
            // a shortfall equal to a tier's amount takes the next tier. If no tier is greater, the
            // tier stays 5.
            for(int i = 0; i < 6; i++)
            {
                if (PlayerDataManager.CoinPriceLevel[i] > lackPrice)
                {
                    mBuyCoinsType = i;
                    break;
                }
            }
            enoughIconSprite.spriteName = mCoinIcon[mBuyCoinsType];
            // Sizes the sprite to its atlas frame so that icons of different sizes are not
            // stretched.
            UISpriteData data = enoughIconSprite.GetAtlasSprite();
            enoughIconSprite.width = data.width;
            enoughIconSprite.height = data.height;
            enoughCountLabel.text = PlayerDataManager.CoinPriceLevel[mBuyCoinsType].ToString();
            enoughDollarlabel.text = mPriceStr[mBuyCoinsType];
            buyNameLabel.text = "You need more CASH";
        }
        else
        {
            for (int i = 0; i < 6; i++)
            {
                if (PlayerDataManager.DiamondPriceLevel[i] > lackPrice)
                {
                    mBuyCoinsType = i;
                    break;
                }
            }
            enoughIconSprite.spriteName = mMoneyIcon[mBuyCoinsType];
            UISpriteData data = enoughIconSprite.GetAtlasSprite();
            enoughIconSprite.width = data.width;
            enoughIconSprite.height = data.height;
            buyNameLabel.text = "You need more DIAMOND";
            enoughCountLabel.text = PlayerDataManager.DiamondPriceLevel[mBuyCoinsType].ToString();
            enoughDollarlabel.text = mPriceStr[mBuyCoinsType];
        }

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
