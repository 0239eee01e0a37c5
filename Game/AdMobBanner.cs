/*
 * Keeps one banner ad object alive across scene loads. When showAds is set, it loads a hidden top
 * banner, and each Show displays it, fetching a new ad once enough shows have passed.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobBanner : MonoBehaviour {
	public bool showAds;
	public int refreshCount = 3;
	public string adId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
	public string uID = "YOUR_TEST_DEVICE_ID";
	public GUIText text;

	BannerView bannerView;
	AdRequest request;
	AdSize bannerType;

	int counter = 0;
	private static AdMobBanner info;

	void Awake () {
		text.text = uID; //DBG
		// The first instance is kept; any later copy destroys its own object.
		if (info != null) {
			Destroy (gameObject);
		} else {
			info = this;
		}
		DontDestroyOnLoad (gameObject);
	}

	void Start () {
		if (!showAds) return;
		bannerView = new BannerView (adId, AdSize.SmartBanner, AdPosition.Top);
		request = new AdRequest.Builder ().AddTestDevice(uID).Build ();

		bannerView.LoadAd (request);
		counter++;
		bannerView.Hide ();
	}

	void Show () {
		
		if (bannerView != null) {
			// With refreshCount 3, Start leaves counter at 1. The third Show reloads the ad and
			// resets counter to 0, and after that every fourth Show reloads.
			if(counter < refreshCount){ 
				counter++;
			}else{
				bannerView.LoadAd (request); 
				counter = 0;
			}
			bannerView.Show ();
		}
	}

	void Hide() {
		if (bannerView != null) {
			bannerView.Hide ();
		}
	}
}
