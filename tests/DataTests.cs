// The tables and save data GameManger boots through (scene Boot: DataManager, AudioManager,
// GameManger), kept in PlayerPrefs across restarts.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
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
        PlayerDataManager.SetCurrentUseWeapon("Rifle02");
        PlayerDataManager.SetCurrentUseWeapon("TVG02");
        Restart();
        Boot();
        Assert.Equal(1500, PlayerDataManager.GetCoinsOne());
        Assert.Equal("Rifle02", PlayerDataManager.GetCurrentUseWeapon());
        Assert.Equal("TVG02", PlayerDataManager.GetCurrentUseVision());
        Assert.Equal(2, PlayerDataManager.GetGameTimes());
    }

    [Fact]
    public void SpendingMoreThanHeldSpendsNothingAndTellsTheShortfall()
    {
        Boot();
        Assert.Equal(-5, PlayerDataManager.UseCoinsTwo(25));
        Assert.Equal(20, PlayerDataManager.GetCoinsTwo());
        Assert.Equal(5, PlayerDataManager.UseCoinsTwo(15));
        Assert.Equal(5, PlayerDataManager.GetCoinsTwo());
    }

    [Fact]
    public void EnergyComesBackWithTime()
    {
        Boot();
        PlayerDataManager.UsePlayerEnergy(1, false);
        PlayerDataManager.UsePlayerEnergy(1, false);
        Assert.Equal(3, PlayerDataManager.GetPlayerEnergy());
        Assert.InRange(PlayerDataManager.GetNexRecordTimeOk(), TimeSpan.FromSeconds(590).Ticks, TimeSpan.FromSeconds(600).Ticks);
        // Ten minutes pass while the game is closed: the count-down's start moves back as much.
        long start = long.Parse(PlayerPrefs.GetString("EnergyTime"));
        PlayerPrefs.SetString("EnergyTime", (start - TimeSpan.FromSeconds(600).Ticks).ToString());
        Restart();
        Boot();
        Assert.Equal(4, PlayerDataManager.GetPlayerEnergy());
        Assert.False(PlayerDataManager.isFullEnergy());
    }

    [Fact]
    public void WeaponStateKeepsPartLevelsAndTheTableAppliesThem()
    {
        Boot();
        long state = PlayerDataManager.SetUpgrade(PlayerDataManager.GetWeaponState("Rifle01"), 0, 2);
        state = PlayerDataManager.SetUpgrade(state, 5, 1);
        Assert.Equal(1 + (2 << 3) + (1 << 18), state);
        PlayerDataManager.SaveWeaponState("Rifle01", state);
        state = PlayerDataManager.GetWeaponState("Rifle01");
        Assert.Equal(2, PlayerDataManager.GetUpgrade(state, 0));
        Assert.Equal(0, PlayerDataManager.GetUpgrade(state, 3));
        Assert.Equal(1, PlayerDataManager.GetUpgrade(state, 5));
        WeaponData data = DataManager.GetWeaponTableData("Rifle01").WeaponData_1;
        Assert.Equal(150f, data.damage);
        Assert.Equal(0.1f, data.Quality, 3);
    }

    [Fact]
    public void TableColumnsGoToFieldsByName()
    {
        Boot();
        List<DataTest.DataNode> nodes = DataReader.LoadImportData<DataTest.DataNode>("datatest");
        Assert.Equal("mName=Deer mCount=3 mWidth=1.5 mHeight=2", nodes[0].ToString());
        Assert.Equal(new int[] { 1, 5, 10 }, DataManager.GetAchievementList()[0].GradeValue);
    }

}
