using System;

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
        public string string_0;

        /// <summary>
        /// The upgraded part, as GetUpgrade/SetUpgrade number it.
        /// </summary>
        public int int_0;

        /// <summary>
        /// The title shown when the upgrade is done.
        /// </summary>
        public string string_1;
    }

    public void Read()
    {
        throw new NotImplementedException();
    }

    public bool UpdateWaitTimeOk(out UpdateWeaponInfo info)
    {
        throw new NotImplementedException();
    }

    public long AlramManagerRegister(out UpdateWeaponInfo info)
    {
        throw new NotImplementedException();
    }

    public void DeletaWeaponInfo(UpdateWeaponInfo info)
    {
        throw new NotImplementedException();
    }
}
