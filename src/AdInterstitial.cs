using UnityEngine;
using System;
using GoogleMobileAds.Api;

namespace UnityGame.Ad
{
    public class AdInterstitial : MonoBehaviour
    {
        private static AdInterstitial _Instance = null;

        private InterstitialAd _Interstitial;

        private void Awake()
        {

            if (_Instance == null)
            {
                _Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {

                Destroy(this);

            }

        }

        // Use this for initialization
        void Start()
        {
            LoadRequest();
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Each call creates a new interstitial and a new request. After a close, the old ad is
        /// destroyed and replaced.
        /// </summary>
        private void LoadRequest()
        {
            _Interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
            AdRequest request = new AdRequest.Builder().Build();
            _Interstitial.LoadAd(request);
            _Interstitial.OnAdClosed += (object sender, EventArgs args) =>
            {
                _Interstitial.Destroy();
                LoadRequest();
            };
        }

        public static void Show()
        {
            if (_Instance == null)
            {
                return;
            }
            // When the ad isn't ready, nothing is shown. The unready ad is destroyed and a new load
            // starts instead, so the caller must try again later.
            if (_Instance._Interstitial != null && _Instance._Interstitial.IsLoaded())
            {
                _Instance._Interstitial.Show();
            }
            else
            {
                _Instance._Interstitial?.Destroy();
                _Instance.LoadRequest();
            }
        }
    }
}
