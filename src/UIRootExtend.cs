/*
 * Each physics step, raises UIRoot's manual height on screens taller than the 640x960 design ratio
 * so that the design width still fits.
 */
using System;
using UnityEngine;

public class UIRootExtend : MonoBehaviour
{
	public int ManualWidth = 640;

	public int ManualHeight = 960;

	private UIRoot uiRoot;

	private void Awake()
	{
		this.uiRoot = base.GetComponent<UIRoot>();
	}

	private void FixedUpdate()
	{
		if (Convert.ToSingle(Screen.height) / Screen.width > Convert.ToSingle(this.ManualHeight) / this.ManualWidth)
		{
			// For example, a 1080x2160 screen gives 640/1080*2160 = 1280.
			this.uiRoot.manualHeight = Mathf.RoundToInt(Convert.ToSingle(this.ManualWidth) / Screen.width * Screen.height);
		}
		else
		{
			this.uiRoot.manualHeight = this.ManualHeight;
		}
	}
}
