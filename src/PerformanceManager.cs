/*
 * Picks a device quality tier once from screen size and system and graphics memory, then serves it
 * from static state shared by all instances. GetCurrentPerFormanceLevel calls Init on first use,
 * and Init does its work only once before calling PlayerDataManager.InitPerformanceParm.
 */
using UnityEngine;

public class PerformanceManager : Singleton<PerformanceManager>
{
	public enum PerformanceLevel
	{
		Lowest,
		Low,
		Medium,
		Hight
	}

	private static bool initialized;

	/// <summary>
	/// Medium before Init, but the getter always initialises first.
	/// </summary>
	private static PerformanceManager.PerformanceLevel currentLevel = PerformanceManager.PerformanceLevel.Medium;

	public PerformanceManager.PerformanceLevel GetCurrentPerFormanceLevel() {
		if (!PerformanceManager.initialized) {
			this.Init();
		}
		return PerformanceManager.currentLevel;
    }

	public void Init() {
		if (!PerformanceManager.initialized) {
			PerformanceManager.initialized = true;
			int width  = Screen.width;
			int height = Screen.height;
			int systemMemorySize = SystemInfo.systemMemorySize;
			int graphicsMemorySize = SystemInfo.graphicsMemorySize;
			// Starts at Hight and lowers it through the screen bands below, tested from smallest
			// to largest. Width and height are raw, so a 320x480 portrait screen fails the first
			// two bands and lands in the 900x500 one.
			PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Hight;
			if (width <= 321 && height < 241) {
				if (systemMemorySize >= 350 && graphicsMemorySize >= 140) {
					PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Low;
				} else {
					PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Lowest;
				}
			} else if (width <= 481 && height < 321) {
				// Graphics memory below 65 MB overrides everything else here: a 480x320 screen
				// with 60 MB is Lowest.
				if (graphicsMemorySize < 65) {
					PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Lowest;
				} else if (systemMemorySize >= 400 && graphicsMemorySize >= 125) {
					PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Medium;
				} else {
					PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Low;
				}
			} else if (width <= 900 && height < 500) {
				if (graphicsMemorySize >= 65 && systemMemorySize >= 250) {
					if (graphicsMemorySize >= 140 && systemMemorySize >= 500) {
						if (graphicsMemorySize < 160 || systemMemorySize < 769) {
							PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Hight;
						}
					} else {
						// Enough memory for Low but short of 140 graphics or 500 system memory: an
						// 800x480 screen with 128 and 512 gives Medium.
						PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Medium;
					}
				} else {
					PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Low;
				}
			} else if (width < 1000 && height < 550) {
				if (graphicsMemorySize >= 60 && systemMemorySize >= 250) {
					if (graphicsMemorySize >= 60 && systemMemorySize >= 500) {
						if (graphicsMemorySize < 160) {
							PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Hight;
						}
					} else {
						PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Medium;
					}
				} else {
					PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Low;
				}
			} else if (graphicsMemorySize < 60 || systemMemorySize < 400) {
				PerformanceManager.currentLevel = PerformanceManager.PerformanceLevel.Medium;
			}
			PlayerDataManager.InitPerformanceParm();
		}
	}
}
