// Plain stand-in for the ad service: prints what was asked, shows no ads.
namespace CYLARIA.Admob {
	public class AdmobAds {
		public static AdmobAds _ads = new AdmobAds();
		public void RequestBanner() => System.Console.WriteLine("ad: banner");
		public void RequestInterstitial() => System.Console.WriteLine("ad: interstitial");
		public void ShowFullScreenAd() => System.Console.WriteLine("ad: full-screen");
	}
}
