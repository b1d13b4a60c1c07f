// Stand-in for the Chartboost ad SDK: no ad is ever on screen, and an interstitial asked for is a
// printed line.
namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		public static bool isImpressionVisible() { return false; }

		public static void showInterstitial(CBLocation location) { UnityEngine.Host.Print("ad interstitial"); }
	}

	public static class CBExternal
	{
		/// <summary>No ad takes the back key.</summary>
		public static bool onBackPressed() { return false; }
	}
}
