using System;
using UnityEngine;

/// <summary>
/// The bar over every menu screen (money, diamonds, energy, options) and the dialogs it opens:
/// buy coins, notices, achievement toasts, the in-game buy and pre-over dialogs, and the rate
/// dialog on the main menu after a won mission.
/// </summary>
public class UITopMenu : SingletonUnity<UITopMenu>
{
    public UILabel MoneyLabel;
    public UILabel DiamondLabel;
    public UILabel EnergyLabel;
    public UILabel LevelLabel;

    public GameObject OptionsButton;

    /// <summary>
    /// The return button.
    /// </summary>
    public GameObject gameObject_1;

    /// <summary>
    /// The bar's part the tutorial raises over its overlay.
    /// </summary>
    [SerializeField]
    private GameObject gameObject_0;

    public GameObject OptionsDialog;
    public GameObject BuyEnergyDialog;
    public GameObject LevelUpDialog;
    public GameObject MissionTipsDialog;
    public GameObject ImportTipsDialog;
    public GameObject GameInBuyDialog;
    public GameObject PreOverDialog;
    public GameObject BuyCoinsDialog;
    public GameObject BuyCoinDialog;
    public GameObject ToastAchievementDialog;

    /// <summary>
    /// The tutorial's step on this bar.
    /// </summary>
    public int nNewbieStep;

    /// <summary>
    /// The tutorial's hold on the menu: the back key changes screens only up to 1, and a finished
    /// upgrade is shown only at 0.
    /// </summary>
    public int int_5;

    public int frameCount;

    /// <summary>
    /// The dialogs in drawing order: the last one showing is the one on top, which CloseDialog and
    /// the back key close.
    /// </summary>
    private GameObject[] dialogs;

    private int shownLevel;

    /// <summary>
    /// The rate dialog while it shows; it destroys itself on closing.
    /// </summary>
    private GameObject fiveStarDialog;

    /// <summary>
    /// The rate dialog is offered once a visit to the menu.
    /// </summary>
    private bool fiveStarAsked;

    public GameObject TutorialPanel
    {
        get { return this.gameObject_0; }
    }

    /// <summary>
    /// True while no dialog of the bar is open.
    /// </summary>
    public bool NoDialogOpen
    {
        get { return this.TopDialog() == null; }
    }

    /// <summary>
    /// True while the dialog on top is another than the continue offer, which the back key leaves
    /// open.
    /// </summary>
    public bool TopDialogClosable
    {
        get
        {
            GameObject top = this.TopDialog();
            return top != null && top != this.PreOverDialog;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.dialogs = new GameObject[] { this.OptionsDialog, this.BuyEnergyDialog, this.LevelUpDialog, this.MissionTipsDialog, this.ImportTipsDialog, this.GameInBuyDialog, this.PreOverDialog, this.BuyCoinsDialog, this.BuyCoinDialog };
    }

    /// <summary>
    /// In the menu, the bar hears of the screens entered (the menu manager is awake by now).
    /// </summary>
    private void Start()
    {
        if (SingletonUnity<MenuUIManager>.Exists)
        {
            SingletonUnity<MenuUIManager>.Instance.EnterFourParmState += new Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object>(this.EnterState);
        }
    }

    /// <summary>
    /// Entering the main menu after a won mission (back from a level, GameManger.NeedState is no
    /// longer the first start's loading state) asks for a rating until the player has given one;
    /// not while the lessons lead the player.
    /// </summary>
    private void EnterState(MenuUIManager.UIState state, MenuUIManager.UIState preState, object param, object param2)
    {
        GameManger game = SingletonDontDestoryUnity<GameManger>.Instance;
        if (state == MenuUIManager.UIState.MainMenuState && !this.fiveStarAsked && game.NeedState != MenuUIManager.UIState.LoadingState && game.LevelManager.CurrentLeveState == LevelManager.LevelState.Won && PlayerDataManager.GetShowFiveStarState() == 0
            && PlayerDataManager.GetGameHelper() > (int)GameHelperManager.HelpState.THERMAL_STATE)
        {
            this.fiveStarAsked = true;
            this.fiveStarDialog = UnityEngine.Object.Instantiate(Resources.Load("UIFiveStarDialog")) as GameObject;
            this.fiveStarDialog.transform.parent = base.transform;
            this.fiveStarDialog.transform.localScale = Vector3.one;
            game.FlurrySend(GameManger.FLURRY_RATE_TIPS);
        }
    }

    private GameObject TopDialog()
    {
        // The rate dialog, opened on entering the main menu, lies over the others.
        if (this.fiveStarDialog != null)
        {
            return this.fiveStarDialog;
        }
        for (int i = this.dialogs.Length - 1; i >= 0; i--)
        {
            if (this.dialogs[i] != null && this.dialogs[i].activeSelf)
            {
                return this.dialogs[i];
            }
        }
        return null;
    }

    public void SetEnableOptions(bool enable)
    {
        NGUITools.SetActive(this.OptionsButton, enable);
    }

    public void CloseDialog()
    {
        GameObject top = this.TopDialog();
        if (top != null)
        {
            top.SendMessage("CloseDialog", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ClickMoney()
    {
        this.BuyCoinsDialog.GetComponent<UIBuyCoins>().OpenDialog(0);
    }

    public void ClickDiamond()
    {
        this.BuyCoinsDialog.GetComponent<UIBuyCoins>().OpenDialog(1);
    }

    public void ClickEnergy()
    {
        this.BuyEnergyDialog.GetComponent<UIBuyEnergy>().OpenDialog();
    }

    public void ClickOptions()
    {
        this.OptionsDialog.GetComponent<UIOptions>().OpenDialog();
    }

    public void ClickReturn()
    {
        if (SingletonUnity<MenuUIManager>.Exists)
        {
            SingletonUnity<MenuUIManager>.Instance.BackPreState();
        }
        else
        {
            SingletonUnity<GameInUIManager>.Instance.ClickBackState();
        }
    }

    /// <summary>
    /// moneyOrDiamond is 0 for cash and 1 for diamonds; lackPrice is the shortfall.
    /// </summary>
    public void OpenBuyCoinDialog(int moneyOrDiamond, int lackPrice)
    {
        this.BuyCoinDialog.GetComponent<UIBuyCoinDialog>().OpenDialog(moneyOrDiamond, lackPrice);
    }

    /// <summary>
    /// Asks to turn on a notification that is off: 0 when the energy is full, 1 when an upgrade is
    /// finished (the two-button dialog's types 11 and 12).
    /// </summary>
    public void ShowNotifyTips(int tipsType)
    {
        if (!PlayerDataManager.ReadNotification(tipsType))
        {
            GameObject dialog = UnityEngine.Object.Instantiate(Resources.Load("UIDialog")) as GameObject;
            dialog.transform.parent = base.transform;
            dialog.transform.localScale = Vector3.one;
            dialog.GetComponent<UiDialog>().InitDialog(new Action<object>(this.TurnOnNotify), null, 11 + tipsType);
            if (SingletonUnity<MenuUIManager>.Exists)
            {
                SingletonUnity<MenuUIManager>.Instance.AddDialog(11 + tipsType);
            }
        }
    }

    private void TurnOnNotify(object dialogType)
    {
        PlayerDataManager.SaveNotification((int)dialogType - 11, true);
    }

    public void Toast(AchievementData achievementData, float stayTime)
    {
        this.ToastAchievementDialog.SetActiveRecursively(true);
        this.ToastAchievementDialog.GetComponent<ToastAchievementDialog>().Init(achievementData, stayTime);
    }

    public void ClickGameInBuyDrink()
    {
        this.GameInBuyDialog.GetComponent<UIGameInBuy>().OpenDialog(0);
    }

    public void ClickGameInBuyBattery()
    {
        this.GameInBuyDialog.GetComponent<UIGameInBuy>().OpenDialog(1);
    }

    public void ClikcPreOverDialog()
    {
        NGUITools.SetActive(this.PreOverDialog, true);
    }

    /// <summary>
    /// The bar follows the save data every frame. A level above the one shown opens the level-up
    /// dialog; the first level read only sets the label.
    /// </summary>
    private void Update()
    {
        this.MoneyLabel.text = PlayerDataManager.GetCoinsOne().ToString();
        this.DiamondLabel.text = PlayerDataManager.GetCoinsTwo().ToString();
        this.EnergyLabel.text = PlayerDataManager.GetPlayerEnergy().ToString();
        int level = PlayerDataManager.GetPlayerLevel();
        if (level != this.shownLevel)
        {
            if (this.shownLevel > 0 && level > this.shownLevel)
            {
                this.LevelUpDialog.GetComponent<UIPlayerLevelUp>().OpenDialog();
            }
            this.shownLevel = level;
            this.LevelLabel.text = level.ToString();
        }
    }
}
