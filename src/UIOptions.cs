/*
 * Options panel with four toggles: music, sound and two notification settings. Each click flips
 * the value stored through PlayerDataManager, then UpdateState redraws every label, so the panel
 * always shows what is stored rather than tracking state of its own. The music toggle also starts
 * or stops the background track to match.
 */
using UnityEngine;

public class UIOptions : MonoBehaviour
{
    public void ClickCredits()
    {
        object[] msg = new object[] { 10 };
        SingletonUnity<MenuUIManager>.Instance.OpenDialog(null, null, msg);
    }

    public void ClickMusic()
    {
        // The stored value is read again after saving, so the background track follows whatever
        // the save left in place.
        PlayerDataManager.SaveMusic(!PlayerDataManager.ReadMusic());
        this.UpdateState();
        if (!PlayerDataManager.ReadMusic())
        {
            SingletonDontDestoryUnity<AudioManager>.Instance.Stop(AudioManager.Const_BackMusic_Key);
        }
        else
        {
            SingletonDontDestoryUnity<AudioManager>.Instance.PlayMusic(AudioManager.Const_BackMusic_Key, true, 1f);
        }
    }

    public void ClickNotify()
    {
        // Indexes 0 and 1 pick the two notification settings, drawn by the first and second
        // notification labels.
        PlayerDataManager.SaveNotification(0, !PlayerDataManager.ReadNotification(0));
        this.UpdateState();
    }

    public void ClickNotify2()
    {
        PlayerDataManager.SaveNotification(1, !PlayerDataManager.ReadNotification(1));
        this.UpdateState();
    }

    public void ClickSound()
    {
        // Only the stored flag changes here; no sound is started or stopped.
        PlayerDataManager.SaveSound(!PlayerDataManager.ReadSound());
        this.UpdateState();
    }

    public void CloseDialog()
    {
        NGUITools.SetActive(base.gameObject, false);
    }

    public void OpenDialog()
    {
        // The panel is activated before UpdateState, so the labels are refreshed each time it
        // opens.
        NGUITools.SetActive(base.gameObject, true);
        this.UpdateState();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void UpdateState()
    {
        // Each label reads ON or OFF from the stored value. Both branches set the same sprite name
        // and black color, so only the text tells the states apart.
        if (PlayerDataManager.ReadMusic())
        {
            this.MusicSprite.spriteName = "btn_whrite";
            this.MusicLabel.text = "ON";
            this.MusicLabel.color = Color.black;
        }
        else
        {
            this.MusicSprite.spriteName = "btn_whrite";
            this.MusicLabel.text = "OFF";
            this.MusicLabel.color = Color.black;
        }
        if (PlayerDataManager.ReadSound())
        {
            this.SoundSprite.spriteName = "btn_whrite";
            this.SoundLabel.text = "ON";
            this.SoundLabel.color = Color.black;
        }
        else
        {
            this.SoundSprite.spriteName = "btn_whrite";
            this.SoundLabel.text = "OFF";
            this.SoundLabel.color = Color.black;
        }
        if (PlayerDataManager.ReadNotification(0))
        {
            this.NotificationSprite.spriteName = "btn_whrite";
            this.NotificationLabel.text = "ON";
            this.NotificationLabel.color = Color.black;
        }
        else
        {
            this.NotificationSprite.spriteName = "btn_whrite";
            this.NotificationLabel.text = "OFF";
            this.NotificationLabel.color = Color.black;
        }
        if (PlayerDataManager.ReadNotification(1))
        {
            this.NotificationSprite2.spriteName = "btn_whrite";
            this.NotificationLabel2.text = "ON";
            this.NotificationLabel2.color = Color.black;
        }
        else
        {
            this.NotificationSprite2.spriteName = "btn_whrite";
            this.NotificationLabel2.text = "OFF";
            this.NotificationLabel2.color = Color.black;
        }
    }

    public UILabel MusicLabel;
    public UISprite MusicSprite;
    public UILabel NotificationLabel;
    public UISprite NotificationSprite;
    public UILabel NotificationLabel2;
    public UISprite NotificationSprite2;
    public UILabel SoundLabel;
    public UISprite SoundSprite;
}
