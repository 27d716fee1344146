/*
 * Writes a generated CSV table when the component starts. For each type name in ClassName it
 * writes the type's public field names as a header row to a file in MainFile under
 * Application.dataPath. It then writes 20 weapon rows and 21 upgrade rows, each cell being one
 * field's value read by reflection from a WeaponData instance. Every cell, header included, is
 * followed by a comma, and each data row starts with a newline.
 */
using UnityEngine;

using System.IO;


using System.Reflection;


public class SaveCsv : MonoBehaviour
{
    public string[] ClassName = { "WeaponData" };

    // Use this for initialization
    void Start()
    {
        Save(ClassName);
    }

    public void Save(string[] paths)
    {
        string path = Application.dataPath + "/MainFile";

        for (int i1 = 0; i1 < paths.Length; i1++)
        {
            // Type.GetType with a bare name finds only types in the calling assembly or the core
            // library.
            System.Type type = System.Type.GetType(paths[i1]);

            if (type == null)
            {
                Debug.Log(paths[i1]);
                // An unknown type name is logged and ends the whole save, so names after it are
                // skipped.
                return;
            }

            FieldInfo[] fields = type.GetFields();

            if (fields != null)
            {
                string bundleFile = path + "/" + paths[i1] + ".csv";

                Debug.Log(bundleFile);

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // File.Create replaces any existing file of the same name.
                using (FileStream fs = File.Create(bundleFile))
                {
                    using (StreamWriter writer = new StreamWriter(fs))
                    {
                        Debug.Log(fields.Length);

                        for (int i = 0; i < fields.Length; i++)
                        {
                            writer.Write(fields[i].Name);
                            writer.Write(",");
                        }

                        // One instance is reused for all 20 rows, so any field a branch sets stays
                        // set for later rows unless reset; that is why the magazine type and shot
                        // count are reset at the top of each iteration.
                        WeaponData wd = new WeaponData();

                        for (int i = 0; i < 20; i++)
                        {
                            wd.magazinType = WeaponData.MagazineType.External;

                            // The integer overload of Random.Range excludes its upper bound, so
                            // cost falls in 100 to 299 and damage in 110 to 129.
                            wd.cost = Random.Range(100, 300);
                            wd.damage = Random.Range(110, 130);

                            // i % 4 picks the model: 0 shotgun, 1 and 3 scoped rifles, 2 automatic
                            // rifle; odd rows use infrared.
                            wd.weaponType = (WeaponData.WeaponType)(i % 4);
                            wd.isUseInfrared = (i % 2) == 1;

                            wd.numsShot = 1;

                            wd.tableName = "Gun_" + i;

                            // minPower is 1 to 4, so minPower + 10 is 11 to 14 and the clamp gives
                            // maxPower 11 when minPower is 1 and 12 otherwise.
                            wd.minPower = Random.Range(1, 5);
                            wd.maxPower = Mathf.Clamp(wd.minPower + 10f, 0f, 12f);

                            if (i % 4 == 1)
                            {
                                wd.weaponName = "rifle_hummingbird5000";
                                wd.weaponAction = WeaponData.WeaponAction.NoAuto;
                                wd.sightType = Sight.SightType.Scope;
                                wd.weaponfireName = "SniperMuzzleFire";
                            }
                            else if (i % 4 == 2)
                            {
                                wd.weaponName = "assaultrifle_atlas35";
                                wd.weaponAction = WeaponData.WeaponAction.Auto;
                                wd.sightType = Sight.SightType.Normal;
                                wd.weaponfireName = "SparkyMuzzleFire_auto";
                            }
                            else if (i % 4 == 3)
                            {
                                wd.weaponName = "rifle_ar27";
                                wd.weaponAction = WeaponData.WeaponAction.SemiAuto;
                                wd.sightType = Sight.SightType.Scope;
                                wd.weaponfireName = "SniperMuzzleFire";
                            }
                            else
                            {
                                wd.weaponName = "shotgun_raton300";
                                wd.weaponAction = WeaponData.WeaponAction.NoAuto;
                                wd.sightType = Sight.SightType.Normal;
                                wd.magazinType = WeaponData.MagazineType.Internal;
                                wd.numsShot = 10;
                                wd.weaponfireName = "SparkyMuzzleFire_shotgun";
                            }

                            // Joins action and sight names with '#', e.g. NoAuto#Scope for rows
                            // with i % 4 == 1.
                            wd.description = wd.weaponAction.ToString() + "#" + wd.sightType.ToString();

                            writer.Write('\n');

                            for (int j = 0; j < fields.Length; j++)
                            {
                                writer.Write(fields[j].GetValue(wd));
                                writer.Write(",");
                            }
                        }

                        // A fresh instance starts the upgrade rows, so their action and sight, and
                        // the description built from them, stay at WeaponData's defaults.
                        wd = new WeaponData();

                        for (int i = 0; i < 21; i++)
                        {
                            wd.cost = Random.Range(100, 300);
                            wd.damage = Random.Range(110, 130);
                            wd.description = wd.weaponAction.ToString() + "#" + wd.sightType.ToString();

                            // Row 0 matches no branch and keeps the default type and name. Rows
                            // 1-5 and 6-10 both get muzzle names 01 to 05, rows 11-15 magazine
                            // names and rows 16-20 sight names. Testing >15 before >10 before >5
                            // gives each row only its own range.
                            if (i >= 1 && i <= 5)           //枪口
                            {
                                wd.weaponDataType = WeaponData.WeaponDataType.QualityUpgrade;
                                wd.weaponName = "upd_rifle_a_muzzle_" + i.ToString("D2");
                            }
                            else if (i > 15)               //瞄准镜
                            {
                                wd.weaponDataType = WeaponData.WeaponDataType.ZoomUpgrade;
                                wd.weaponName = "upd_rifle_a_sight_" + (i - 15).ToString("D2");
                            }
                            else if (i > 10)              //弹匣
                            {
                                wd.weaponDataType = WeaponData.WeaponDataType.CapacityUpgrade;
                                wd.weaponName = "upd_rifle_a_magazine_" + (i - 10).ToString("D2");
                            }
                            else if (i > 5)             //护木
                            {
                                wd.weaponDataType = WeaponData.WeaponDataType.QualityUpgrade;
                                wd.weaponName = "upd_rifle_a_muzzle_" + (i - 5).ToString("D2");
                            }

                            writer.Write('\n');

                            for (int j = 0; j < fields.Length; j++)
                            {
                                writer.Write(fields[j].GetValue(wd));
                                writer.Write(",");
                            }
                        }
                    }

                    fs.Close();
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
