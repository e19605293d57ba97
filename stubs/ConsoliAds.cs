// Stand-in for the ConsoliAds ad SDK: serves no ads and never reports a reward; each call prints what it would show.
using UnityEngine.SceneManagement;

public class ConsoliAds
{
	public static readonly ConsoliAds Instance = new ConsoliAds ();

	public string rateUsURL = "https://play.google.com/store/apps/details?id=com.example.turret";
	public string moreFunURL = "https://play.google.com/store/apps/developer?id=Example";
	public string supportEmail = "support@example.com";

	public void ShowAd (int sceneIndex) => Engine.Print ("ad " + sceneIndex);

	public void ShowAd (UnityEngine.Advertisements.ConsoliAdSettings.Data.AdType type) => Engine.Print ("ad " + type);

	public void ShowBanner () => Engine.Print ("ad banner shown");

	public void HideBanner () => Engine.Print ("ad banner hidden");

	public void LogScreen (string screen) => Engine.Print ("ad screen " + screen);

	public string MoreFunURL () => moreFunURL;

	public string RateUsURL () => rateUsURL;
}

namespace UnityEngine.Advertisements
{
	public class ConsoliAdSettings
	{
		public class Data
		{
			public enum AdType { Insterstitial, Video }
		}
	}
}
