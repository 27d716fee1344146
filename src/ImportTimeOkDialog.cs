/*
 * Dialog that hides gameObject_0 on the lowest performance level. When initialised, it shows
 * args[1] as its title and plays the upgrade-finished sound; ClickYes only defers to the base
 * dialog.
 */
using System;
using UnityEngine;

public class ImportTimeOkDialog : UiDialog
{
	public GameObject gameObject_0;

	internal void Start()
	{
		// On the lowest performance level (below Low), gameObject_0 and all its children are hidden.
		if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() < PerformanceManager.PerformanceLevel.Low)
		{
			this.gameObject_0.SetActiveRecursively(false);
		}
	}

    public override void InitDialog(Action<object> onYes, Action<object> onNo, params object[] args)
    {
        base.InitDialog(onYes, onNo, args);
        // args must hold at least two items, the second a string.
        LabelTitlel.text = (string)args[1];
        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_UPGRADE_FINISHED);
      
    }

	public override void ClickYes()
	{
        base.ClickYes();
	}
}
