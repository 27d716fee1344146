/*
 * A yes/no dialog. InitDialog stores the callbacks and a numeric type from args[0], shows the
 * object, and fills the title, message and button labels for types 0, 1, 11 and 12. Either button
 * destroys the dialog, passes the type to its callback, then asks MenuUIManager, if it exists, to
 * drop that type.
 */
using System;
using UnityEngine;

public class UiDialog : MonoBehaviour
{
    public UILabel LabelTitlel;
    public UILabel LabelContent;
    public UILabel OkLabel;
    public UILabel CancelLabel;
    private Action<object> yesCallback;
    private Action<object> noCallback;
    private int dialogType;

    public virtual void ClickNo()
    {
        // Object.Destroy takes effect at the end of the frame, so the callback and RemoveDialog
        // below still run.
        UnityEngine.Object.Destroy(base.gameObject);
        if (this.noCallback != null)
        {
            this.noCallback(this.dialogType);
        }
        if (SingletonUnity<MenuUIManager>.Exists)
        {
            SingletonUnity<MenuUIManager>.Instance.RemoveDialog(this.dialogType);
        }
    }

    public virtual void ClickYes()
    {
        UnityEngine.Object.Destroy(base.gameObject);
        if (this.yesCallback != null)
        {
            // The order is the same as in ClickNo: the destroy is deferred, so the yes callback
            // still fires.
            this.yesCallback(this.dialogType);
        }
        if (SingletonUnity<MenuUIManager>.Exists)
        {
            SingletonUnity<MenuUIManager>.Instance.RemoveDialog(this.dialogType);
        }
    }

    public virtual void InitDialog(Action<object> onYes, Action<object> onNo, params object[] args)
    {
        // Null arguments leave any previously stored callback in place rather than clearing it.
        if (onYes != null)
        {
            this.yesCallback = onYes;
        }
        if (onNo != null)
        {
            this.noCallback = onNo;
        }
        // args[0] must be a boxed int; empty args or another type throws before the dialog is
        // shown.
        this.dialogType = (int) args[0];
        NGUITools.SetActive(base.gameObject, true);
        // Any other type keeps whatever text the labels already had.
        switch (this.dialogType)
        {
            case 0:
                this.LabelTitlel.text = "Network Error";
                this.LabelContent.text = "Download failed due to network error.Please check your Internet connection and retry.";
                this.OkLabel.text = "Retry";
                this.CancelLabel.text = "Cancel";
                return;

            case 1:
                this.LabelTitlel.text = "New Missions Unlocked";
                this.LabelContent.text = "Congratulations! You've passed all the Trials of Hunter.Sharpen your skills in new missions now!";
                this.OkLabel.text = "OK";
                this.CancelLabel.text = "Cancel";
                return;

            case 11:
                this.LabelTitlel.text = "Notification";
                this.LabelContent.text = "Would you like to receive notification when your Hunting Pass is full?";
                this.OkLabel.text = "Yes";
                this.CancelLabel.text = "No";
                return;

            case 12:
                this.LabelTitlel.text = "Notification";
                this.LabelContent.text = "Would you like to receive notification when upgrade finished?";
                this.OkLabel.text = "Yes";
                this.CancelLabel.text = "No";
                return;
        }
    }
}
