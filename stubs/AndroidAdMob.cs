// A plain stand-in for the AdMob ad service, which can't be had here: no ad is fetched, and an
// interstitial writes one line where the phone would show it.
using System;

public class AndroidAdMob
{
	public static readonly AndroidAdMob Client = new AndroidAdMob();

	public void StartInterstitialAd()
	{
		Console.WriteLine("ad: interstitial");
	}
}
