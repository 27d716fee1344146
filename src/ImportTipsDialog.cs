/*
 * Countdown dialog that offers to finish a wait for coins. OpenDialog stores the title, starting
 * cost, seconds left and callbacks. Update then ticks the countdown, shows it as hours, minutes
 * and seconds, lowers the cost as time passes, and calls ClickYes itself when time runs out.
 * ClickYes spends the cost, or opens the coin shop with the shortfall when coins are short.
 * CloseDialog reports a cancel unless a purchase went through.
 */
using System;
using System.Text;
using UnityEngine;

public class ImportTipsDialog : MonoBehaviour
{
    private Action<object> onConfirm;

    private Action<object> onCancel;

    private bool confirmed = false;

    public UILabel CostLabel;
    private float remainingTime;
    private int cost;
    private int newCost = -1;
    public UILabel LabelTitlel;
    public UILabel ShowTimeLable;
    private StringBuilder builder = new StringBuilder(256);
    private void Update()
    {
        if (this.ShowTimeLable != null && this.remainingTime >= 0f)
        {
            this.remainingTime -= Time.deltaTime;
            if (this.remainingTime >= 0f)
            {
                // For 3725 seconds: 1 hour, (3725 - 3600) / 60 = 2 minutes, and 3725 % 60 = 5
                // seconds, shown as 01:02:05.
                int hours = Mathf.FloorToInt(this.remainingTime / 3600f);
                int minutes = Mathf.FloorToInt((this.remainingTime - hours * 3600) / 60f);
                int seconds = Mathf.FloorToInt(this.remainingTime) % 60;
                this.builder.Length = 0;
                this.ShowTimeLable.text = this.builder.AppendFormat("ARRIVES IN {0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds).ToString();
                this.UpdateCoins();
            }
            else
            {
                // Runs on the single frame the time first drops below zero; after that, the outer
                // check keeps Update from doing anything.
                this.ClickYes();
            }
        }
    }

    public void ClickWaiting()
    {
        SingletonUnity<UITopMenu>.Instance.CloseDialog();//关闭本窗口
        SingletonUnity<UITopMenu>.Instance.ShowNotifyTips(1);

    }

    public void ClickYes()
    {
        int result = PlayerDataManager.UseCoinsTwo(cost);
        if (result < 0)
        {
            SingletonUnity<UITopMenu>.Instance.OpenBuyCoinDialog(1, -result);
        }
        else
        {
            if (this.onConfirm != null)
            {
                this.onConfirm(result);
            }
            this.confirmed = true;
            SingletonUnity<UITopMenu>.Instance.CloseDialog();
        }
    }

    public void CloseDialog()
    {
        if (!this.confirmed && this.onCancel != null)
        {
            this.onCancel(0);
        }
        NGUITools.SetActive(this.gameObject, false);
    }

    public void OpenDialog(Action<object> onYes, Action<object> onNo, params object[] args)
    {
        this.confirmed = false;
        NGUITools.SetActive(this.gameObject, true);
        this.LabelTitlel.text = (string)args[0];
        this.cost = (int)args[1];
        this.CostLabel.text = this.cost.ToString();
        // args[1] and args[2] must both be boxed ints; the seconds are then kept as a float for
        // per-frame countdown.
        this.remainingTime = (int)args[2];
        this.onConfirm = onYes;
        this.onCancel = onNo;
    }

    public void UpdateCoins()
    {
        // Whole minutes left plus one, by integer division: 125 seconds give 185 / 60 = 3, 59
        // seconds give 119 / 60 = 1, and 0 seconds give 1.
        this.newCost = (Mathf.FloorToInt(this.remainingTime) + 60) / 60;
        if (this.newCost != this.cost)
        {
            this.cost = this.newCost;
            this.builder.Length = 0;
            this.CostLabel.text = this.builder.AppendFormat("{0}", this.cost).ToString();
        }
    }
}
