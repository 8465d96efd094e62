// Stand-in for the AdMob ad plugin (host code, not rebuilt): it shows no ad. Each call the
// scripts make prints one line, so a run shows what would have been asked of the ad network.
using System;

namespace AdmobAdLib
{
	// The plugin's namespace, which three cannon menus import; the scripts use nothing from it.
	static class Namespace { }
}

public class AdmobAd
{
	public enum BannerAdType { SmartBanner }
	public enum AdLayout { AD_CENTER }

	static AdmobAd instance;

	public static AdmobAd Instance()
	{
		if (instance == null)
			instance = new AdmobAd();
		return instance;
	}

	public void LoadInterstitialAd(bool showWhenLoaded)
	{
		Console.WriteLine("ad: interstitial requested" + (showWhenLoaded ? " (shown when loaded)" : ""));
	}

	public void ShowInterstitialAd()
	{
		Console.WriteLine("ad: interstitial shown");
	}

	public void LoadBannerAd(BannerAdType type, AdLayout layout)
	{
		Console.WriteLine("ad: banner requested (" + type + ", " + layout + ")");
	}

	public void ShowBannerAd()
	{
		Console.WriteLine("ad: banner shown");
	}

	public void HideBannerAd()
	{
		Console.WriteLine("ad: banner hidden");
	}
}
