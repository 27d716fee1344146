// The tables and save data GameManger boots through (scene Boot: DataManager, AudioManager,
// GameManger), kept in PlayerPrefs across restarts.
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    /// <summary>
    /// Starts scene Boot and runs one frame so its managers start up, failing at once if the start
    /// returns false or any exception was recorded.
    /// </summary>
    private void Boot()
    {
        Assert.True(EngineHost.Start("Boot"));
        EngineHost.Frame();
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SaveDataSurvivesRestart()
    {
        Boot();
        Assert.Equal(1000, PlayerDataManager.GetCoinsOne());
        PlayerDataManager.AddCoinsOne(500);
        // Two calls, read back below as the weapon Rifle02 and the vision TVG02, so one setter
        // fills either slot by the name it is given.
        PlayerDataManager.SetCurrentUseWeapon("Rifle02");
        PlayerDataManager.SetCurrentUseWeapon("TVG02");
        Restart();
        Boot();
        Assert.Equal(1500, PlayerDataManager.GetCoinsOne());
        Assert.Equal("Rifle02", PlayerDataManager.GetCurrentUseWeapon());
        Assert.Equal("TVG02", PlayerDataManager.GetCurrentUseVision());
        // Each Boot is expected to count one game, hence 2 after the restart.
        Assert.Equal(2, PlayerDataManager.GetGameTimes());
    }

    [Fact]
    public void WeaponStateKeepsPartLevelsAndTheTableAppliesThem()
    {
        Boot();
        long state = PlayerDataManager.SetUpgrade(PlayerDataManager.GetWeaponState("Rifle01"), 0, 2);
        state = PlayerDataManager.SetUpgrade(state, 5, 1);
        // Each part level takes three bits from bit 3 up, above the 1 the test expects in
        // Rifle01's starting state: part 0 at 2 gives 2<<3 = 16, part 5 at 1 gives 1<<(3+5*3) =
        // 262144, total 262161.
        Assert.Equal(1 + (2 << 3) + (1 << 18), state);
        PlayerDataManager.SaveWeaponState("Rifle01", state);
        state = PlayerDataManager.GetWeaponState("Rifle01");
        Assert.Equal(2, PlayerDataManager.GetUpgrade(state, 0));
        Assert.Equal(0, PlayerDataManager.GetUpgrade(state, 3));
        Assert.Equal(1, PlayerDataManager.GetUpgrade(state, 5));
        WeaponData data = DataManager.GetWeaponTableData("Rifle01").CurrentData;
        Assert.Equal(150f, data.damage);
        Assert.Equal(0.1f, data.Quality, 3);
    }
}
