// Stand-in for the ad and analytics services: each call prints one line naming what it would do.
// No ad is shown, and the rewarded video is never there unless a test loads one.
using System;
using System.Runtime.CompilerServices;

namespace AddsHandlerReference {

	public static class AddsHandler {

		public static void SetSplashPreferences () => Say ();

		public static void ScreenNeverSleep () => Say ();

		public static void ChacheChartBoost () => Say ();

		public static void CacheInterstitalAdds () => Say ();

		public static void CacheOutInterstitalAdds () => Say ();

		public static void ShowBannerAdd () => Say ();

		public static void DestroyBannerAdd () => Say ();

		public static void ShowInterstitial2nd () => Say ();

		public static void ShowChartBoost () => Say ();

		public static void GamePauseAddsCircle () => Say ();

		public static void gameOverUpdate2 () => Say ();

		public static void gameRestartUpdate1 () => Say ();

		public static void AnalyticsCalls (string eventName) => Say ("AnalyticsCalls " + eventName);

		static void Say ([CallerMemberName] string call = null) => Console.WriteLine ("Ads stand-in: " + call);
	}

	public class DXAdTool {

		public static DXAdTool Instance = new DXAdTool ();

		internal bool _videoLoaded;

		public void ShowVideo (Action onRewarded, Action onFailed)
		{
			if (_videoLoaded) {
				_videoLoaded = false;
				onRewarded ();
				return;
			}
			Console.WriteLine ("Ads stand-in: no rewarded video to show");
			onFailed?.Invoke ();
		}
	}
}
