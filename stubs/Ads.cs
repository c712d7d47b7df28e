// Stand-ins for the Heyzap and Chartboost ad SDKs: ad services with no ad to show. The game
// reaches them only on phones.
public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;
	public static void start(string publisherId, int options) { }
}

public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string adState, string adTag);
	public static void setDisplayListener(AdDisplayListener listener) { }
	public static bool isAvailable(string tag) { return false; }
	public static void fetch(string tag) { }
	public static void show(string tag) { }
}

public static class HZInterstitialAd
{
	public delegate void AdDisplayListener(string adState, string adTag);
	public static void setDisplayListener(AdDisplayListener listener) { }
	public static void fetch(string tag) { }
	public static void show(string tag) { }
}

namespace ChartboostSDK
{
	public enum CBLocation { Default }

	public static class Chartboost
	{
		public static void cacheMoreApps(CBLocation location) { }
		public static void showMoreApps(CBLocation location) { }
	}
}
