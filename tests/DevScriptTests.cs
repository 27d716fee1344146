// Job T3: the developer scripts that write a file or a log a developer reads, spawned as a test scene would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DevScriptTests : GameTest
{
    [Fact]
    public void SaveCsvWritesWeaponRowsUnderTheFieldNamesWithMaxPowerClamped()
    {
        // Removes a CSV left by an earlier run, so the read below fails unless SaveCsv wrote the
        // file during this frame.
        string file = Path.Combine(Application.dataPath, "MainFile", "WeaponData.csv");
        if (File.Exists(file))
        {
            File.Delete(file);
        }
        EngineHost.Spawn(typeof(SaveCsv));
        EngineHost.Frame();
        string[] lines = File.ReadAllLines(file);
        string[] header = lines[0].Split(',');
        // The header is WeaponData's public field names followed by one empty cell, so each
        // written line ends with a comma.
        Assert.Equal(typeof(WeaponData).GetFields().Select(f => f.Name).Concat(new[] { "" }), header);
        // The header plus 41 rows.
        Assert.Equal(42, lines.Length);
        int min = Array.IndexOf(header, "minPower"), max = Array.IndexOf(header, "maxPower");
        // For the first 20 rows maxPower must be minPower plus 10, capped at 12: a minPower of 1.5
        // gives 11.5, and a minPower of 4 gives 12.
        for (int i = 1; i <= 20; i++)
        {
            string[] cells = lines[i].Split(',');
            Assert.Equal(Math.Min(float.Parse(cells[min]) + 10f, 12f), float.Parse(cells[max]));
        }
    }

    [Fact]
    public void DataTestLogsEachRowOfItsTable()
    {
        // Log lines go to Console.Error, so it is swapped for a buffer and restored in finally,
        // even when a step throws.
        StringWriter log = new StringWriter();
        TextWriter was = Console.Error;
        Console.SetError(log);
        try
        {
            EngineHost.Spawn(typeof(DataTest));
            EngineHost.Frame();
        }
        finally
        {
            Console.SetError(was);
        }
        Assert.Contains("[Log] mName=Deer mCount=3 mWidth=1.5 mHeight=2", log.ToString());
    }

    [Fact]
    public void TheDeveloperSceneLogsTestTouchsPathAndTestLoadLoadsItsSceneOnATouchOnTheRight()
    {
        StringWriter log = new StringWriter();
        TextWriter was = Console.Error;
        Console.SetError(log);
        try
        {
            Assert.True(EngineHost.Start("DevScripts"));
            EngineHost.Frame();
            Tap();
        }
        finally
        {
            Console.SetError(was);
        }
        // Carriage returns are dropped so the check holds under either line ending.
        Assert.Contains("[Log] Start\n[Log] Middle\n[Log] End\n", log.ToString().Replace("\r", ""));
        Assert.Equal("DevScripts", Application.loadedLevelName);
        // A touch ending at (1000, 300) is expected to make TestLoad load scene Main within 0.1 s.
        Input.FeedTouch(new Vector2(1000f, 300f), Vector2.zero, TouchPhase.Ended);
        EngineHost.Run(0.1f);
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void TestPathReportsPathsToAWayOutAndKeepsTheHeaderOfAFaultyRegion()
    {
        Assert.True(EngineHost.Start("DevPath"));
        Singleton<NodeManager>.Instance.InitNode(); // as LevelManager.StartLevel does
        EngineHost.Spawn(typeof(TestPath));
        EngineHost.Frame();
        // TestPath writes its report to this fixed path on drive c.
        string report = File.ReadAllText(@"c:\Info.txt");
        Assert.Contains("Place Path= Place->Exit->", report);
        // For a region whose only node has no in/out state, the report keeps the region's header
        // line.
        Assert.Contains("The Layout is RegionIndex =1\nNode Name= Lone  \nThe Layout Have  No InOutState", report);
    }
}
