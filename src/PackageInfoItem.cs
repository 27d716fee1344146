/*
 * Holds one bundle's contents in PackageData and shows one item of it in a menu cell. By infoType,
 * Init either spawns the weapon's package icon (0) or sets the name label, count label and atlas
 * sprite for a consumable or currency (1 to 5); any other value leaves the cell unchanged.
 * ClickViewButton later hands the stored data and its weaponClass to the menu's special-offer
 * weapon state, so Init must run before a click.
 */
using System;
using UnityEngine;

[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class PackageData
{
    public string packageName;

    public int packageCount;

    public string weaponName;

    public int weaponClass;

    public int drinkCount;

    public int batteryCount;

    public int summonerCount;

    public int diamondCount;

    public int CoinCount;

    public bool isHaveBuy;

    public bool isDialogTips;

    /// <summary>
    /// The costs and limitTime default to -1, and originalP defaults to 6.99, when they are not
    /// assigned.
    /// </summary>
    public int diamondCost = -1;

    public int dollarCost = -1;

    public int limitTime = -1;

    public float originalP = 6.99f;
};

public class PackageInfoItem : MonoBehaviour
{
    public UISprite ShowViewSprite;

    public UISprite InfoSprite;

    public UILabel InfoValueLabel;

    public UILabel InfoNameLabel;

    /// <summary>
    /// Set by Init: 0 weapon, 1 grenade, 2 coolant, 3 summoner, 4 gems, 5 cash.
    /// </summary>
    private int packageInfoType;

    private PackageData data;

    private void Start()
    {

    }

    private void Update()
    {

    }

	public void ClickViewButton() {
		int weaponClass = this.data.weaponClass;
		SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.SpecialOfferWeaponState, MenuUIManager.UIState.UnknowState, weaponClass, this.data);
	}

	public void Init(PackageData packageData, int infoType) {
		this.data = packageData;
		this.packageInfoType = infoType;
		if (this.packageInfoType == 0) {
			// The name comes from the weapon table's current data entry, and the count label is
			// hidden for this type.
			WeaponData curWeaponData = DataManager.GetWeaponTableData(packageData.weaponName).CurrentData;
			this.InfoNameLabel.text = curWeaponData.weaponDisplayName;
			NGUITools.SetActive(this.InfoValueLabel.gameObject, false);
			// Loads the prefab at PackageIcon/<weaponName>_Package and places it at the cell's
			// origin at unit scale, in place of the sprite, which is disabled.
			GameObject gameObject = (UnityEngine.Object.Instantiate(Resources.Load("PackageIcon/" + packageData.weaponName + "_Package")) as GameObject);
			gameObject.transform.parent = base.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			this.InfoSprite.enabled = false;
			NGUITools.SetActive(this.ShowViewSprite.gameObject, false);
			return;
		}
		if (this.packageInfoType == 1) {
            this.InfoNameLabel.text = "Stun Grenade";
            // Types 1 to 3 prefix the count with x, so a drinkCount of 3 shows x3.
            this.InfoValueLabel.text = "x" + packageData.drinkCount.ToString();
			this.InfoSprite.spriteName = "icon_boom";
			// Resizes the sprite to the atlas entry's own pixel size, so icons of different sizes
			// are not stretched to the cell's previous dimensions.
			UISpriteData atlasSprite = this.InfoSprite.GetAtlasSprite();
			this.InfoSprite.height = atlasSprite.height;
			this.InfoSprite.width = atlasSprite.width;
			NGUITools.SetActive(this.ShowViewSprite.gameObject, false);
			return;
		}
		if (this.packageInfoType == 2) {
            this.InfoNameLabel.text = "Efficient Coolant";
            this.InfoValueLabel.text = "x" + packageData.batteryCount.ToString();
			this.InfoSprite.spriteName = "icon_coolant";
			UISpriteData atlasSprite = this.InfoSprite.GetAtlasSprite();
			this.InfoSprite.height = atlasSprite.height;
			this.InfoSprite.width = atlasSprite.width;
			NGUITools.SetActive(this.ShowViewSprite.gameObject, false);
            return;
		}
		if (this.packageInfoType == 3) {
            this.InfoNameLabel.text = "Animal Summoner";
            this.InfoValueLabel.text = "x" + packageData.summonerCount.ToString();
			this.InfoSprite.spriteName = "icon_noname";
			UISpriteData atlasSprite = this.InfoSprite.GetAtlasSprite();
			this.InfoSprite.height = atlasSprite.height;
			this.InfoSprite.width = atlasSprite.width;
			NGUITools.SetActive(this.ShowViewSprite.gameObject, false);
			return;
		}
		if (this.packageInfoType == 4) {
            this.InfoNameLabel.text = "Gems";
            // Gems and cash print the bare amount, for example 500, with no x prefix.
            this.InfoValueLabel.text = packageData.diamondCount.ToString();
			this.InfoSprite.spriteName = "icon_gem";
			UISpriteData atlasSprite = this.InfoSprite.GetAtlasSprite();
			this.InfoSprite.height = atlasSprite.height;
			this.InfoSprite.width = atlasSprite.width;
			NGUITools.SetActive(this.ShowViewSprite.gameObject, false);
			return;
		}
		if (this.packageInfoType == 5) {
            this.InfoNameLabel.text = "Cash";
            this.InfoValueLabel.text = packageData.CoinCount.ToString();
			this.InfoSprite.spriteName = "icon_money";
			UISpriteData atlasSprite = this.InfoSprite.GetAtlasSprite();
			this.InfoSprite.height = atlasSprite.height;
			this.InfoSprite.width = atlasSprite.width;
			NGUITools.SetActive(this.ShowViewSprite.gameObject, false);
			return;
		}
	}
}
