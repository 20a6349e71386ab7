/*
 * Shows interstitial video from Unity Ads, and uses a Tapjoy placement when Unity Ads is not
 * ready. Start initialises Unity Ads, then checks every frame until Tapjoy is connected. It then
 * creates and requests the Tapjoy placement once, and requests it again after each dismissal.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UniRx;
using UniRx.Triggers;
using System;
using TapjoyUnity;

namespace UnityGame.Ad
{
	public class AdInterstitialUnityAds : MonoBehaviour {
    private static AdInterstitialUnityAds _Instance = null;
    const string PlacementId = "video";
    private static TJPlacement _InstanceTJ;

	  private void Awake() {
      if (_Instance == null) {
        _Instance = this;
        DontDestroyOnLoad (gameObject);
      } else {
        Destroy (this);
      }
	  }

		// Use this for initialization
		void Start () {
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

      IDisposable disposable = null;
      disposable = this.UpdateAsObservable().Where(_ => Tapjoy.IsConnected).Subscribe(_ => {
        // The subscription is disposed on the first frame Tapjoy is connected, so the placement
        // and the dismiss handler are set up only once.
        disposable?.Dispose();
        _InstanceTJ = TJPlacement.CreatePlacement(PlacementId);
        _InstanceTJ?.RequestContent();
        // OnContentDismiss is a static event shared by all placements, so only the dismissal of
        // this placement triggers a new request.
        TJPlacement.OnContentDismiss += (TJPlacement placement) => {
          if(placement == _InstanceTJ)
            placement.RequestContent();
        };
      });
		}

		public static void Show () {
      if(_Instance == null) {
        return;
      }
			// If neither network has content ready, the call shows nothing and reports nothing.
			if(Advertisement.IsReady(PlacementId)) {
				Advertisement.Show(PlacementId);
      } else if(_InstanceTJ != null && _InstanceTJ.IsContentAvailable() && _InstanceTJ.IsContentReady()) {
        _InstanceTJ.ShowContent();
      }
		}
	}
}
