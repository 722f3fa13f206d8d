// Stand-in for the ad service's AdsManager: no ads are fetched or shown; it keeps what the game
// asks to show and prints one line when that changes.
using System;

public class AdsManager {
	public static AdsManager instance = new AdsManager();
	public bool bBannerShown = true, bIconShown = true;

	public void ctrlShowBanner(int iNo, bool bShow) {
		bBannerShown = bShow;
		Console.WriteLine("[ad] banner " + iNo + (bShow ? " shown" : " hidden"));
	}
	public void ctrlShowIcon(int iNo, bool bShow) {
		bIconShown = bShow;
		Console.WriteLine("[ad] icon " + iNo + (bShow ? " shown" : " hidden"));
	}
}
