/*
 * Shows a special-offer dialog with a live countdown for limited-time packages and reports open,
 * buy and time events to Flurry through GameManger. SetPackageData must run first: it stores the
 * package and, when limitTime is positive, the deadline. Update then refreshes the label each
 * frame and closes the dialog once the deadline passes.
 */
using System;
using System.Text;
using UnityEngine;

public class UISpecilaOfferTipsDialog : MonoBehaviour
{
	public UILabel TimeShowLabel;

	private bool hasLimitTime;

	private DateTime expireTime;

	private PackageData pd;

	private TimeSpan limitLeftTimeSpan = TimeSpan.Zero;

	private StringBuilder stringBuilder = new StringBuilder(512);

	private string _timef = "{0:D2}:{1:D2}:{2:D2}";

	public void ClickBuy()
	{
		SingletonDontDestoryUnity<GameManger>.Instance.Purchase(12);

		SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_LIMIT_TIME_OFFER_EVENTS, pd.packageName, "ClickBuy");
		if (hasLimitTime)
		{
			// Logs the hours left at purchase time, with the fraction included because it uses
			// TotalHours.
			SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_LIMIT_TIME_OFFER_EVENTS, pd.packageName, "Time_" + limitLeftTimeSpan.TotalHours.ToString());
		}
	}

	public void ClickCancel()
	{
		SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
		SingletonUnity<MenuUIManager>.Instance.RemoveDialog(7);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void SetPackageData(PackageData packageData)
	{
		pd = packageData;
		if (pd != null && pd.limitTime > 0) {
			expireTime = PlayerDataManager.GetFirstStartGameTime(pd.limitTime);	
			this.hasLimitTime = true;
		}

		SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_LIMIT_TIME_OFFER_EVENTS, packageData.packageName, "Open");
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (hasLimitTime)
		{
			UpdateTime();
		}
	}

	public void UpdateTime()
	{
		if (expireTime < DateTime.UtcNow)
		{
			// Closing destroys the dialog; the flag is cleared so the countdown stops.
			ClickCancel();
			hasLimitTime = false;
			return;
		}
		
		limitLeftTimeSpan = (expireTime - DateTime.UtcNow);
	    this.stringBuilder.Length = 0;
		// Days fold into hours, so 1 day 2 h 3 min 4 s shows as 26:03:04.
		this.TimeShowLabel.text = this.stringBuilder.AppendFormat(this._timef, limitLeftTimeSpan.Hours + limitLeftTimeSpan.Days * 24, limitLeftTimeSpan.Minutes, limitLeftTimeSpan.Seconds).ToString();
	}
}
