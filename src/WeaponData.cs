/*
 * Holds one weapon's table data as public fields: type, firing action, damage, magazine, reticle
 * range, pose offsets, animation timings, pricing and discount values. Weapon reads these to set
 * its pose, split damage, clamp the magazine and pick animation durations. A few computed
 * properties turn raw fields into display text, cost or vectors. Copy makes an independent clone,
 * and two static helpers map or look up types.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System;

[Obfuscation(Exclude = true)]
public class WeaponData
{
	/// <summary>
	/// Values after Other are folded back into Other by GetType.
	/// </summary>
	public enum WeaponType
	{
		Rifle,
		Shotgun,
		AssaultRifles,
		Pistol,
		TVG,
		ORV,
		Other,
        Rocket,
        Rifle_Special,
        AssaultRifles_Special,
        CutOff, //电击枪
        DisCount1,
        DisCount2,
        DisCount3,
	}

	/// <summary>
	/// Count follows the last real entry, so its value equals the number of entries before it.
	/// </summary>
	public enum WeaponDataType
	{	
		BaseData,
		DamageUpgrade,
		StabilityUpgrade,
		ZoomUpgrade,
		CapacityUpgrade,
		ReloadUpgrade,
		QualityUpgrade,//威力
		ThermalUpgrade,//夜视镜
		PreTimeUpgrade,//提前量
		BumpUpgrade,//冲击力
        FrequencyUpgrade,//射速
		Count,
	}
	
	/// <summary>
	/// Weapon poses SemiAuto and NoAuto on the Shoot clip and the rest on DartleStart; IsNoAuto
	/// checks only NoAuto.
	/// </summary>
	public enum WeaponAction
	{
		Auto,
		SemiAuto,
		NoAuto,		
		Burst,
	}
			
	public enum MagazineType
	{
		Internal,
		External,
	}

	/// <summary>
	/// discountType values 0 to 2 are the weekly discounts (shop slots DisCount1 to DisCount3); All is a
	/// limited-time discount listed in all three.
	/// </summary>
	public enum WeaponDiscountType
	{
		All = 3,
	}

	public string tableName = "juji_gun"; //引用Data名
	public string weaponName = "rifle_hummingbird5000";
	public string weaponDisplayName = "GunName";
	public string description = "123#456#789#";
	public string weaponfireName = "SparkyMuzzleFire";//特效名
	public string weaponBulletName = "MGcartridge";
	public WeaponType weaponType;
	public WeaponDataType weaponDataType = WeaponDataType.BaseData;
	public WeaponAction weaponAction = WeaponAction.NoAuto;
	public MagazineType magazinType = MagazineType.External;
	public float damage = 0f;
    public float maxDamage = 1000;
    /// <summary>
    /// Weapon.Shoot fires this many rays and splits damage across them.
    /// </summary>
    public int numsShot = 1;      //射击发的枪数目
	public float velocity = 20f;  //射击速度
	public float minPower = 0f;
	public float maxPower = 0f;
	public float maxRecoil = 0.5f;
	public float Shake = 0f;
	public float shock = 0;//冲击 子弹冲击力
	/// <summary>
	/// With the default of 0, a weapon is both empty and full.
	/// </summary>
	public int magazineCapacity = 0;//枪的弹容量
	public int cost = 0; //购买价格
	public int cost2 = 0; //成就购买价格

    public bool isUseInfrared = false;

    /// <summary>
    /// 换弹速度
    /// </summary>
    public float loadSpeed = 0f;

    /// <summary>
    /// Holds #-separated parts that rankRegionStr formats.
    /// </summary>
    public string rankRegion = string.Empty;

	/// <summary>
	/// 最小连发范围
	/// </summary>
	public float minReticleRadius = 0f;
	
	/// <summary>
	/// 最大连发范围
	/// </summary>
	public float maxReticleRadius = 0f;

    public Sight.SightType sightType = Sight.SightType.Undefine;

    #region 位置
    /// <summary>
    /// The one* values form the shoot pose position and rotation; the two* values form the put-in
    /// position.
    /// </summary>
    public float onePosX = 0;
    public float onePosY = 0;
    public float onePosZ = 0;

    public float oneEulerX = 0;
    public float oneEulerY = 0;
    public float oneEulerZ = 0;

    public float twoPosX = 0;
    public float twoPosY = 0;
    public float twoPosZ = 0;
    #endregion

    /// <summary>
    /// Example: "A#B" gives "Suites for A missions for B Hunters." Parts after the second are
    /// ignored, and an empty value or one without a # gives an empty string.
    /// </summary>
    public string rankRegionStr
    {
        get
        {
            if (!string.IsNullOrEmpty(rankRegion))
            {
                char[] splitorChar = new char[] { '#' };

                string[] diezhang = rankRegion.Split(splitorChar);
                if (diezhang.Length > 1)
                {
                    return "Suites for " + diezhang[0] + " missions for " + diezhang[1] + " Hunters.";
                }
            }
            return string.Empty;
        }
    }

    #region 换弹动画

    /// <summary>
    /// 上弹开始动效时长
    /// </summary>
    public float shotStartTime = -1;  //上弹开始动效时长
    /// <summary>
    /// -1 marks a duration left unset by the table.
    /// </summary>
    public float shotloopTime = -1;       //上弹持续动效时长
    public float shotEndTime = -1;        //上弹结束动效时长
    public float shotfireTime = -1;       //射击上弹结束动效时长
    public float rechamberTime = -1;      //退弹上膛动效时长

    /// <summary>
    /// A non-positive value makes Weapon fall back to the matching clip length.
    /// </summary>
    public float loadStartTime = -1f;//上弹开始动效时长
    public float loadLoopTime = -1f;//上弹持续动效时长
    public float loadEndTime = -1f;//上弹结束动效时长

    public int discountType = -1; //打几折  -1： 不打折 ，大于0的就打几折
    public float discountAmount = 1.0f;
    public int discountTime = 0;

    #endregion

	//关键性升级数值
	public float batteryLife = 0f;//电池寿命
	public float animTime = 0f;//动画时间
	public float frequency = 0f;//换弹动画间隔
    public int importTime = 0;

    /// <summary>
    /// Rounds up to whole minutes; for example, 61 gives 2, 120 gives 2 and 0 gives 0.
    /// </summary>
    public int importCost { get { return Mathf.CeilToInt(importTime / 60f); } }

	//声音的设置
	public string WeaponAudioName;
    public float Quality = 0f;

    public float PutOnTime = 0f; //顺带上弹时间

    public float muzzleScaleX = 1;
    public float muzzleScaleY = 1;
    public float muzzleScaleZ = 1;

    public Vector3 muzzleScale
    {
        get
        {
            // A new vector is built on each read, so editing the returned value does not change
            // the fields.
            return new Vector3(muzzleScaleX, muzzleScaleY, muzzleScaleZ);
        }
    }

    public bool isNeedUpdatePart = true;

    /// <summary>
    /// Copy this instance.
    /// </summary>
    public WeaponData Copy()
    {
        // Every field is a value type, an enum or a string, so edits to the copy do not affect the
        // original.
        return (WeaponData)this.MemberwiseClone();
    }

    public static WeaponType GetType(WeaponType type)
    {
        // For example, Rocket or DisCount2 become Other, while Pistol is returned unchanged.
        if ((int)type > (int)WeaponType.Other)
            type = WeaponType.Other;
        return type;
    }

    /// <summary>
    /// Matches the exact, case-sensitive member name; for example, "Pistol" gives Pistol, and
    /// "pistol" or an unknown name gives Other.
    /// </summary>
    public static WeaponType GetWeaonType(string name)
    {
        IEnumerator typeEnum = Enum.GetValues(typeof(WeaponType)).GetEnumerator();
        while (typeEnum.MoveNext())
        {
            WeaponType type = (WeaponType)typeEnum.Current;
            if (type.ToString() == name)
                return type;
        }
        return WeaponType.Other;
    }
}
