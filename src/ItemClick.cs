using UnityEngine;

/// <summary>
/// One package of the special offers list; a tap opens the package's info screen.
/// </summary>
public class ItemClick : MonoBehaviour
{
    public UILabel NameLabel;

    private PackageData packageData;

    /// <summary>
    /// A package without a name is a single weapon and shows the weapon's name.
    /// </summary>
    public void InitItem(PackageData packageData)
    {
        this.packageData = packageData;
        if (string.IsNullOrEmpty(packageData.packageName))
        {
            NameLabel.text = DataManager.GetWeaponTableData(packageData.weaponName).CurrentData.weaponDisplayName;
        }
        else
        {
            NameLabel.text = packageData.packageName;
        }
    }

    private void OnClick()
    {
        SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.SpecilaPackageInfoState, packageData);
    }
}
