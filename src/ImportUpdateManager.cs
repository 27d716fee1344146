using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the weapon upgrades that take time to finish, with their end times, and tells when one
/// is done.
/// </summary>
public class ImportUpdateManager
{
    /// <summary>
    /// One upgrade in progress.
    /// </summary>
    public class UpdateWeaponInfo
    {
        /// <summary>
        /// The weapon's table name.
        /// </summary>
        public string TableName;

        /// <summary>
        /// The upgraded part, as GetUpgrade/SetUpgrade number it.
        /// </summary>
        public int Part;

        /// <summary>
        /// The title shown when the upgrade is done.
        /// </summary>
        public string Title;

        /// <summary>
        /// When it is done: UTC ticks.
        /// </summary>
        public long EndTicks;
    }

    private List<UpdateWeaponInfo> infos = new List<UpdateWeaponInfo>();

    /// <summary>
    /// Loads the upgrades in progress from the save: one a line, its fields split by tabs.
    /// </summary>
    public void Read()
    {
        infos.Clear();
        string saved = PlayerPrefs.GetString("ImportUpdate", string.Empty);
        foreach (string line in saved.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] fields = line.Split('\t');
            UpdateWeaponInfo info = new UpdateWeaponInfo();
            info.TableName = fields[0];
            info.Part = int.Parse(fields[1]);
            info.Title = fields[2];
            info.EndTicks = long.Parse(fields[3]);
            infos.Add(info);
        }
    }

    private void Save()
    {
        string saved = string.Empty;
        for (int i = 0; i < infos.Count; i++)
        {
            saved += infos[i].TableName + "\t" + infos[i].Part + "\t" + infos[i].Title + "\t" + infos[i].EndTicks + "\n";
        }
        PlayerPrefs.SetString("ImportUpdate", saved);
    }

    /// <summary>
    /// Starts the upgrade of a weapon's part, done in the given seconds.
    /// </summary>
    public void AddWeaponInfo(string tableName, int part, string title, int seconds)
    {
        UpdateWeaponInfo info = new UpdateWeaponInfo();
        info.TableName = tableName;
        info.Part = part;
        info.Title = title;
        info.EndTicks = DateTime.UtcNow.AddSeconds(seconds).Ticks;
        infos.Add(info);
        Save();
    }

    /// <summary>
    /// The first upgrade whose time has come, if any.
    /// </summary>
    public bool UpdateWaitTimeOk(out UpdateWeaponInfo info)
    {
        info = infos.Find(item => item.EndTicks <= DateTime.UtcNow.Ticks);
        return info != null;
    }

    /// <summary>
    /// Seconds until the next upgrade is done, and that upgrade; 0 and null when none waits.
    /// </summary>
    public long AlramManagerRegister(out UpdateWeaponInfo info)
    {
        info = null;
        for (int i = 0; i < infos.Count; i++)
        {
            if (infos[i].EndTicks > DateTime.UtcNow.Ticks && (info == null || infos[i].EndTicks < info.EndTicks))
            {
                info = infos[i];
            }
        }
        if (info == null)
        {
            return 0L;
        }
        return (info.EndTicks - DateTime.UtcNow.Ticks) / TimeSpan.TicksPerSecond;
    }

    /// <summary>
    /// Whether the part of the weapon is being upgraded.
    /// </summary>
    public bool IsUpdating(string tableName, int part)
    {
        return infos.Exists(item => item.TableName == tableName && item.Part == part);
    }

    public void DeletaWeaponInfo(UpdateWeaponInfo info)
    {
        infos.Remove(info);
        Save();
    }
}
