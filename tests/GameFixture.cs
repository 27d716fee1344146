// Test helper: a fresh player for each test, with its save data in a folder of its own.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataDir;

    /// <summary>The folder the asset server stand-in serves with the project (stubs/UpdateHost/Content).</summary>
    protected static readonly string ServedFolder = Path.Combine(AppContext.BaseDirectory, "Content");

    protected GameTest()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        DownLoadManager.UpdateHost = string.Empty; // no test calls the address the code names
        EngineHost.LoadAssemblyOf(typeof(Singleton<>));
        EngineHost.Reset();
    }

    /// <summary>Quits and starts the player again on the same save data.</summary>
    protected void Restart()
    {
        EngineHost.Reset();
    }

    /// <summary>A touch down and up, as a tap on the screen.</summary>
    protected static void Tap()
    {
        Input.FeedTouch(new Vector2(100f, 100f), Vector2.zero, TouchPhase.Began);
        EngineHost.Frame();
        Input.FeedTouch(new Vector2(100f, 100f), Vector2.zero, TouchPhase.Ended);
        EngineHost.Frame();
    }

    /// <summary>The mission's target animal.</summary>
    protected static Animal Target()
    {
        return ListedUnity<Animal>.List.First(a => a.IsLiveTarget);
    }

    /// <summary>Turns the view, as a drag does, until the animal's middle is at the screen's centre.</summary>
    protected static void Aim(Animal animal)
    {
        Camera cam = PlayerCamera.Instance.camera;
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        for (int i = 0; i < 300; i++)
        {
            Vector3 p = cam.WorldToScreenPoint(animal.MiddlePoint);
            Vector2 error = new Vector2(p.x, p.y) - centre;
            if (error.magnitude < 1f && i > 10)
            {
                return;
            }
            PlayerCamera.Instance.OnTouchInput(error * 0.3f);
            EngineHost.Frame();
        }
    }

    /// <summary>Follows an animal with the view, as a drag does, and shoots each time it is under the
    /// cross with the weapon ready, until it dies or leaves the map; the cross at height, a share of
    /// the animal's height above its feet (a half: its middle). Another living animal near the line of
    /// fire, which the shot could meet instead, is first moved aside.</summary>
    protected static void ShootDown(Animal animal, GameInUIControl ui, float height = 0.5f)
    {
        Camera cam = PlayerCamera.Instance.camera;
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        bool onTarget = false;
        for (int i = 0; i < 600 && animal != null && !animal.IsDie; i++)
        {
            Vector3 p = cam.WorldToScreenPoint(animal.Position + Vector3.up * animal.Height * height);
            Vector2 error = new Vector2(p.x, p.y) - centre;
            // The shot waits for a second frame in a row on target, so the view turns with the animal.
            bool steady = error.magnitude < 3f && onTarget;
            onTarget = error.magnitude < 3f;
            if (steady && GameManger.Instance.Player.CurrentWeapon.CurrentStateId == Weapon.IDLE_STATE)
            {
                Ray ray = cam.ScreenPointToRay(centre);
                foreach (Animal other in ListedUnity<Animal>.List.Where(a => a != animal && Vector3.Cross(ray.direction, a.MiddlePoint - ray.origin).magnitude < 2.5f))
                {
                    other.Position += Vector3.Cross(ray.direction, Vector3.up).normalized * 6f;
                }
                ui.ClickShotButton();
            }
            else
            {
                PlayerCamera.Instance.OnTouchInput(error * 0.6f);
            }
            EngineHost.Frame();
        }
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try
        {
            Directory.Delete(DataDir, true);
        }
        catch (IOException)
        {
        }
    }
}
