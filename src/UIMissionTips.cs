/*
 * Mission briefing panel. ShowTips stores the level, hides the widget that opened it, and sets the
 * Accept button from isMustSpecilaRequire. It then fills up to two requirement rows and a strip of
 * detail items from the bit masks that LevelRequireManager returns. Each row records in
 * UIRequireType which shop page it stands for, and the gun and other buttons add one to that value
 * when they open the upgrade state. The handlers read the Data, row types and hidden widget that
 * ShowTips left behind, so it has to run first.
 */
using System.Collections;
using UnityEngine;

public class UIMissionTips : MonoBehaviour
{
    /// <summary>
    /// These are single-bit flags. The weapon bits are tested against missionState, and the goggle,
    /// armor and HP bits against the value UpdateOtherState returns. For example, a missionState of
    /// 10 (2 | 8) shows the damage and cartridge items.
    /// </summary>
    private const int SPECIAL_WEAPON_DMG = 2;
    private const int SPECIAL_WEAPON_RATE = 4;
    private const int SPECIAL_WEAPON_CARTRIDGE = 8;
    private const int SPECIAL_OTHER_GOGGLE = 16;
    private const int SPECIAL_WEAPON_CHANGE = 32;
    private const int SPECIAL_WEAPON_ZOOM = 64;
    private const int SPECIAL_OTHER_ARMOR = 128;
    private const int SPECIAL_OTHER_HP = 256;

    /// <summary>
    /// The Accept button is greyed out one frame later, after the level load has started. Without
    /// the hunting passes the mission costs, the tips close and the buy-pass dialog opens instead.
    /// </summary>
    public void AcceptClick()
    {
        if (PlayerDataManager.GetPlayerEnergy() < this.Data.energyCost)
        {
            this.CancleClick();
            SingletonUnity<UITopMenu>.Instance.ClickEnergy();
            // The shortfall case also sends a FlurrySend event tagged with the player level.
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_ENERGY_EVENTS, GameManger.FLURRY_ENERGY_EMPTY_TIPS, PlayerDataManager.GetPlayerLevel().ToString());
            return;
        }
        // Back is disabled and dialog 9 added before SetLevel starts the load. StopAllCoroutines
        // keeps at most one NextFrame pending if Accept fires again before it runs.
        SingletonUnity<MenuUIManager>.Instance.SetBackButtonEnable(false);
        SingletonUnity<MenuUIManager>.Instance.AddDialog(9);
        SingletonDontDestoryUnity<GameManger>.Instance.SetLevel(this.Data);
        base.StopAllCoroutines();
        base.StartCoroutine(this.NextFrame());
    }

    public void CancleClick()
    {
        // The null check covers a cancel that arrives before any ShowTips has run.
        if (this.hiddenWidget != null)
        {
            this.hiddenWidget.gameObject.SetActive(true);
        }
        SingletonUnity<UITopMenu>.Instance.CloseDialog();
        SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(1);
    }

    public void ClickGunButton()
    {
        SingletonUnity<UITopMenu>.Instance.CloseDialog();
        // With the change bit set, the checker decides. If a switch is needed, its ShopClass and
        // ShopIndex, read after the check, pick the weapon shown in the shop. Otherwise the
        // upgrade page opens with row 0's type plus one, which is 1 when row 0 is the weapon row.
        if ((this.missionState & SPECIAL_WEAPON_CHANGE) != 0)
        {
            WeaponTableData weaponTableData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());
            if (Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeapon(this.Data, weaponTableData))
            {
                int shopClass = Singleton<WeaponIntelligenceCheckManager>.Instance.ShopClass;
                int weaponIndex = Singleton<WeaponIntelligenceCheckManager>.Instance.ShopIndex;
                SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, shopClass, weaponIndex);
            }
            else
            {
                SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, this.Data, this.UIRequireType[0] + 1);
            }
        }
        else
        {
            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, this.Data, this.UIRequireType[0] + 1);
        }
    }

    public void ClickOtherButton()
    {
        SingletonUnity<UITopMenu>.Instance.CloseDialog();
        // Row 1's type plus one is passed on: goggles give 2 and truck gives 3. With no second
        // row, the reset value 0 gives 1.
        SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, this.Data, this.UIRequireType[1] + 1);
    }

    public void CloseDialog()
    {
        if (this.hiddenWidget != null)
        {
            this.hiddenWidget.gameObject.SetActive(true);
        }
        // Unlike CancleClick, this deactivates the panel itself and returns the menu to
        // ShowWeaponState instead of closing through UITopMenu.
        NGUITools.SetActive(base.gameObject, false);
        SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShowWeaponState, null, null);
    }

    public void InitEffect()
    {
    }

    private IEnumerator NextFrame()
    {
        // Waits one frame, so the greyed-out Accept is applied after the click and the level load
        // have begun.
        yield return null;
        this.acceptButtomLabel.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        this.acceptButton.enabled = false;
    }

    public void ShowTips(LevelData data, UIWidget target)
    {
        this.Data = data;
        base.gameObject.SetActive(true);
        this.InitEffect();
        // When the gear is only recommended, Accept stays usable. When it is required, Accept is
        // greyed out and disabled for as long as the panel shows.
        if (!this.Data.isMustSpecilaRequire)
        {
            this.acceptButton.enabled = true;
            this.acceptButtomLabel.color = Color.black;
            this.showInfoLabel.text = "This mission will be difficult without the recommended gear.";
        }
        else
        {
            this.acceptButtomLabel.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            this.acceptButton.enabled = false;
            this.showInfoLabel.text = "This mission requires the following gear.";
        }
        this.UpdateShowMissionSpecial(this.Data);
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
        // target is used without a null check, so ShowTips needs a real widget. It stays hidden
        // until Cancel or Close shows it again.
        this.hiddenWidget = target;
        this.hiddenWidget.gameObject.SetActive(false);
    }

    public void UpdateShowMissionSpecial(LevelData data)
    {
        // Every row and item is hidden and every row type zeroed first, so nothing from the
        // previous mission stays visible. requireIndex counts requirement rows and index counts
        // detail items, and both fill slots upward from 0.
        for (int i = 0; i < this.UIRequireObject.Length; i++)
        {
            NGUITools.SetActive(this.UIRequireObject[i], false);
            this.UIRequireType[i] = 0;
        }
        for (int j = 0; j < this.ItemContainer.Length; j++)
        {
            NGUITools.SetActive(this.ItemContainer[j], false);
        }
        int requireIndex = 0;
        int index = 0;
        this.missionState = Singleton<LevelRequireManager>.Instance.UpdateLevelGunState(data);
        this.damgeSpecLabel.text = string.Empty;
        if (this.missionState > 0)
        {
            NGUITools.SetActive(this.UIRequireObject[requireIndex], true);
            // One weapon row covers all weapon bits. Its label reads Weapon Change when the change
            // bit is set and Weapon Upgrade otherwise.
            if ((this.missionState & SPECIAL_WEAPON_CHANGE) != 0)
            {
                this.UIRequireshowLabel[requireIndex].text = "Weapon Change";
            }
            else
            {
                this.UIRequireshowLabel[requireIndex].text = "Weapon Upgrade";
            }
            this.UIRequireIcon[requireIndex].spriteName = "icon_weaponup";
            this.UIRequireType[requireIndex] = 0;
            requireIndex++;
            string str = string.Empty;
            if ((this.missionState & SPECIAL_WEAPON_DMG) != 0)
            {
                this.damgeSpecLabel.text = string.Empty;
                // When a change is required, the item shows the requireTypeOne string and the
                // number goes to damgeSpecLabel. For a plain upgrade the item shows the number and
                // the spec label stays empty.
                if ((this.missionState & SPECIAL_WEAPON_CHANGE) != 0)
                {
                    str = data.requireTypeOne;
                    this.damgeSpecLabel.text = data.requireTypeOneValue.ToString();
                }
                else
                {
                    str = string.Format("{0}", data.requireTypeOneValue);
                }
                NGUITools.SetActive(this.ItemContainer[index], true);
                this.InfoLabel[index].text = str;
                this.IconTips[index].spriteName = "icon_2";
                index++;
            }
            if ((this.missionState & SPECIAL_WEAPON_RATE) != 0)
            {
                NGUITools.SetActive(this.ItemContainer[index], true);
                // Shows 1 minus the value as a whole percent, so 0.25 gives 75 percent.
                this.InfoLabel[index].text = (1f - data.requireTypeTwoValue).ToString("p0");
                this.IconTips[index].spriteName = "icon_3";
                index++;
            }
            if ((this.missionState & SPECIAL_WEAPON_CARTRIDGE) != 0)
            {
                NGUITools.SetActive(this.ItemContainer[index], true);
                this.InfoLabel[index].text = data.requireTypeThirdValue.ToString();
                this.IconTips[index].spriteName = "icon_4";
                index++;
            }
            if ((this.missionState & SPECIAL_WEAPON_ZOOM) != 0)
            {
                NGUITools.SetActive(this.ItemContainer[index], true);
                this.InfoLabel[index].text = data.requireTypeThirdValue.ToString();
                this.IconTips[index].spriteName = "icon_5";
                index++;
            }
        }
        int otherState = Singleton<LevelRequireManager>.Instance.UpdateOtherState(data);
        if (otherState > 0)
        {
            NGUITools.SetActive(this.UIRequireObject[requireIndex], true);
            // The else-if chain shows only one other item, checking goggles first, then armor,
            // then HP. Goggles show their value with an s suffix. Armor and HP both become the
            // truck row (type 2) and show 1 minus the value as a percent, so 0.4 gives 60 percent.
            if ((otherState & SPECIAL_OTHER_GOGGLE) != 0)
            {
                this.UIRequireType[requireIndex] = 1;
                this.UIRequireshowLabel[requireIndex].text = "Goggles Upgrade";
                this.UIRequireIcon[requireIndex].spriteName = "icon_wangyuanj";
                NGUITools.SetActive(this.ItemContainer[index], true);
                this.InfoLabel[index].text = data.requireTypeFourValue.ToString() + "s";
                this.IconTips[index].spriteName = "icon_10";
                index++;
            }
            else if ((otherState & SPECIAL_OTHER_ARMOR) != 0)
            {
                NGUITools.SetActive(this.ItemContainer[index], true);
                this.UIRequireType[requireIndex] = 2;
                this.UIRequireshowLabel[requireIndex].text = "Truck Upgrade";
                this.UIRequireIcon[requireIndex].spriteName = "icon_jeep";
                this.InfoLabel[index].text = (1f - data.requireTypeFourValue).ToString("p0");
                this.IconTips[index].spriteName = "icon_8";
                index++;
            }
            else if ((otherState & SPECIAL_OTHER_HP) != 0)
            {
                NGUITools.SetActive(this.ItemContainer[index], true);
                this.UIRequireType[requireIndex] = 2;
                this.UIRequireshowLabel[requireIndex].text = "Truck Upgrade";
                this.UIRequireIcon[requireIndex].spriteName = "icon_jeep";
                this.InfoLabel[index].text = (1f - data.requireTypeFourValue).ToString("p0");
                this.IconTips[index].spriteName = "icon_9";
                index++;
            }
            // The row counter moves whenever otherState is above zero.
            requireIndex++;
        }
        // A single row is centred at x 0. With two rows, row 0 moves to x -150 and row 1's
        // position is not changed here.
        switch (requireIndex)
        {
            case 1:
                this.UIRequireObject[0].transform.localPosition = this.UIRequirePosOneRow;
                break;

            case 2:
                this.UIRequireObject[0].transform.localPosition = this.UIRequirePosTwoRows;
                break;
        }
        // posArray is indexed by the number of detail items minus one. For example, 2 items gives
        // x = 100. With no item there is nothing to place.
        if (index > 0)
        {
            this.UiContainer.transform.localPosition = this.posArray[index - 1];
        }
    }

    public GameObject[] UIRequireObject;
    public UILabel[] UIRequireshowLabel;
    public UISprite[] UIRequireIcon;
    public GameObject UiContainer;
    public GameObject[] ItemContainer;
    public UISprite[] IconTips;
    public UILabel[] InfoLabel;
    public UILabel damgeSpecLabel;
    public UIButton acceptButton;
    public UILabel acceptButtomLabel;
    public UILabel showInfoLabel;
    private LevelData Data;
    private int missionState;
    private UIWidget hiddenWidget;
    /// <summary>
    /// 0 is the weapon row, 1 goggles and 2 truck. The buttons pass the value plus one to the
    /// upgrade state.
    /// </summary>
    private int[] UIRequireType = new int[2];
    private Vector3 UIRequirePosTwoRows = new Vector3(-150f, -125f, 0f);
    private Vector3 UIRequirePosOneRow = new Vector3(0f, -125f, 0f);
    /// <summary>
    /// Strip x positions for one to four items, each extra item moving the strip 50 further left.
    /// </summary>
    private Vector3[] posArray = new Vector3[] { new Vector3(150f, -9f, 0f), new Vector3(100f, -9f, 0f), new Vector3(50f, -9f, 0f), new Vector3(0f, -9f, 0f) };
}
