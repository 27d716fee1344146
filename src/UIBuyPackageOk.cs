/*
 * Shows the confirmation after a package or weapon purchase. InitPackInfo stores the package,
 * fills the name and button text, loads the matching icon prefab under ChildTrans and plays a
 * sound. ClickView closes the dialog and, for a weapon, opens the shop's weapon view. InitPackInfo
 * must run before ClickView, which reads the stored data.
 */
using System;
using UnityEngine;

public class UIBuyPackageOk : MonoBehaviour {
    public UILabel NameLabel;
    public Transform ChildTrans;

    public UILabel buttonLabel;
    private PackageData mPackageData;


    public void ClickView()
    {
        SingletonUnity<MenuUIManager>.Instance.RemoveDialog(8);
        // Unity destroys the object at the end of the frame, so the code below still runs.
        Destroy(gameObject);
        if (!String.IsNullOrEmpty(mPackageData.weaponName))
        {
            int tab = mPackageData.weaponClass;
            SingletonUnity<MenuUIManager>.Instance.SetState(MenuUIManager.UIState.ShopShowWeaponState, MenuUIManager.UIState.UnknowState, tab, mPackageData);
        }
    }

    public void InitPackInfo(PackageData curData)
    {
        mPackageData = curData;
        string packageName = curData.packageName;
        if (String.IsNullOrEmpty(packageName))
        {
            packageName = curData.weaponName;
            WeaponData weaponData = DataManager.GetWeaponTableData(packageName).CurrentData;
            NameLabel.text = weaponData.weaponDisplayName;
        }
        else
            NameLabel.text = curData.packageName;

        if (string.IsNullOrEmpty(curData.weaponName))
        {
            buttonLabel.text = "OK";
        }
        else
        {
            buttonLabel.text = "View";
        }

        // Loads the Resources path PackageIcon/<name>_Package. Scale and position are reset after
        // parenting so the icon sits at ChildTrans's origin.
        GameObject packNameGo = Instantiate(Resources.Load("PackageIcon/" + packageName + "_Package")) as GameObject;
        packNameGo.transform.parent = ChildTrans;
        packNameGo.transform.localScale = Vector3.one;
        packNameGo.transform.localPosition = Vector3.zero;
        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_BUY_PACKAGE_OK);
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
