/*
 * Handles the energy (Hunting Pass) dialog. OpenDialog shows either a full-energy notice or the
 * buy panel with a refill countdown. Update keeps the countdown text current and switches to the
 * full notice once energy refills. ClickBuyEnergy spends 15 through UseCoinsTwo for a full refill;
 * on a shortfall it opens the coin dialog in diamond mode with the missing amount. Each outcome
 * sends an analytics event tagged with the player level.
 */
using System;
using System.Text;
using UnityEngine;

public class UIBuyEnergy : MonoBehaviour {
    public GameObject buyEnergyDialog;
    public UISprite BuyIcon;
    /// <summary>
    /// 1 while the buy panel is shown and 0 while the full notice is shown; this lets Update switch
    /// to the full notice only once.
    /// </summary>
    private int mCurState = 0;
    /// <summary>
    /// Reused every frame for the countdown text and cleared by setting Length to 0, so no new
    /// builder is made per frame.
    /// </summary>
    private StringBuilder mStringBuilder = new StringBuilder(256);
    public UILabel labelInfo1;
    public UILabel labelInfo2;
    public UILabel labelInfo3;

    public void ClickBuyEnergy()
    {
        // flurry
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_ENERGY_EVENTS, GameManger.FLURRY_ENERGY_BUY_CLICK, PlayerDataManager.GetPlayerLevel().ToString());
        // A negative result is the shortfall; for example, -5 opens the coin dialog asking for 5
        // more.
        int lackPrice = PlayerDataManager.UseCoinsTwo(15);
        if (lackPrice < 0)
        {
            SingletonUnity<UITopMenu>.Instance.OpenBuyCoinDialog(1, -lackPrice);
            // flurry
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_ENERGY_EVENTS, GameManger.FLURRY_JUMP_ENERGY_BUY, PlayerDataManager.GetPlayerLevel().ToString());
        }
        else
        {
            PlayerDataManager.AddFullEnergy();
            SingletonUnity<UITopMenu>.Instance.CloseDialog();
            // flurry
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_ENERGY_EVENTS, GameManger.FLURRY_ENERGY_BUY_OK, PlayerDataManager.GetPlayerLevel().ToString());
        }
    }

    public void ClickCancel()
    {
        SingletonUnity<UITopMenu>.Instance.CloseDialog();
        // After a cancel with less than 2 energy, a notification tip is shown.
        if (PlayerDataManager.GetPlayerEnergy() < 2)
        {
            SingletonUnity<UITopMenu>.Instance.ShowNotifyTips(0);
        }
    }

    public void CloseDialog()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void OpenDialog()
    {
        NGUITools.SetActive(gameObject, true);
        if (PlayerDataManager.isFullEnergy())
        {
            NGUITools.SetActive(buyEnergyDialog, false);
            BuyIcon.enabled = false;
            labelInfo1.text = string.Empty;
            labelInfo3.text = string.Empty;
            labelInfo2.text = "Your Hunting Pass is full!";
            mCurState = 0;
        }
        else
        {
            NGUITools.SetActive(buyEnergyDialog, true);
            BuyIcon.enabled = true;
            labelInfo1.text = "Hunting requires Hunting Pass!";
            labelInfo3.text = string.Empty;
            labelInfo2.text = "You will receive one in:";
            mCurState = 1;
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (!PlayerDataManager.isFullEnergy())
        {
            // Remaining time in ticks. TimeSpan reads it as 100-nanosecond units, so
            // 36,000,000,000 shows as 01:00:00. Non-positive values leave the label unchanged.
            long time = PlayerDataManager.GetNexRecordTimeOk();
            if (time > 0)
            {
                TimeSpan timeSpan = new TimeSpan(time);
                mStringBuilder.Length = 0;
                mStringBuilder.AppendFormat("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                labelInfo3.text = mStringBuilder.ToString();
            }
        }
        else
        {
            if (mCurState == 1)
            {
                NGUITools.SetActive(buyEnergyDialog, false);
                BuyIcon.enabled = false;
                labelInfo1.text = string.Empty;
                labelInfo3.text = string.Empty;
                labelInfo2.text = "Your energy is full!";
                mCurState = 0;
            }
        }
	}
}
