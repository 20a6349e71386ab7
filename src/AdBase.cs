/*
 * Runs two banner ads behind an on-screen placeholder texture, for a subclass that supplies the ad
 * unit ids, size and placement. Awake keeps one instance per subclass through GetInstance and
 * SetInstance. Setup runs from Start or from the first ShowBase and builds both BannerViews, but
 * loads only the first. The second is loaded only when the first fails with a message containing
 * "fill", and it is retried up to a limit. ShowBase shows the first loaded banner, or waits frame
 * by frame until one loads, and HideBase hides the shown banners and reloads the first; while
 * _IsShow is set, OnGUI draws the placeholder.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Linq;

namespace UnityGame.Ad
{
    public abstract class AdBase : MonoBehaviour
    {
        protected abstract AdBase GetInstance();
        protected abstract void SetInstance(AdBase instance);
        protected abstract string GetId();
        protected abstract string GetId2();
        protected abstract AdSize GetSize();
        protected abstract bool IsOffset();
        protected abstract AdPosition GetPosition();
        protected abstract int OffsetX();
        protected abstract int OffsetY();
        protected abstract void CreateTexture ();
        /// <summary>
        /// Counts failed loads of slot 1: failures 1 to 4 start another load, and the fifth hides
        /// it instead. Each ShowBase resets the count to zero.
        /// </summary>
        private int _ErrorCount = 0;

        /// <summary>
        /// Holds the state of one banner slot. IsLoaded is set by OnAdLoaded and cleared by Hide,
        /// so a banner that was hidden is not picked again until it loads anew.
        /// </summary>
        private class AdmobData {
          public bool IsLoaded { get; set; }
          public bool IsShow { get; set; }
          public BannerView BannerView { get; set; }
          public AdRequest Request { get; set; }
          public void Show() {
            IsShow = true;
            BannerView?.Show();
          }
          public void Hide() {
            IsShow = false;
            IsLoaded = false;
            BannerView?.Hide();
          }
        }
        /// <summary>
        /// Slot 0 uses GetId and slot 1 uses GetId2.
        /// </summary>
        private AdmobData[] _AdmobData = new AdmobData[2];
        public bool IsShow { get { return _IsShow; } }
        private bool _IsSetup;
        protected bool _IsShow;
        private Coroutine _CoShow;
        private void Awake()
        {
            if(GetInstance() == null) {
                SetInstance (this);
                DontDestroyOnLoad (gameObject);
            } else {
                // Destroy(this) removes only this component, so the game object it sits on stays.
                Destroy (this);
            }
        }
        private void Start()
        {
            Setup();
        }
        private void Setup()
        {
            // Start and ShowBase both call Setup, and without this guard a second call would
            // create a second pair of banners.
            if(_IsSetup) {
                return;
            }
            _IsSetup = true;
            for(int i = 0; i < _AdmobData.Length; i++) {
                _AdmobData[i] = new AdmobData();
                var data = _AdmobData[i];
                if(IsOffset()) {
                  data.BannerView = new BannerView(i == 0 ? GetId () : GetId2 (), GetSize(), OffsetX(), OffsetY());
                } else {
                  data.BannerView = new BannerView(i == 0 ? GetId () : GetId2 (), GetSize(), GetPosition());
                }
                data.Request = new AdRequest.Builder().Build();
                data.BannerView.OnAdLoaded += (object sender, EventArgs args) => {
                    data.IsLoaded = true;
                };
                // Only slot 0 loads here. Every banner is hidden straight away, so nothing appears
                // until ShowBase shows a loaded one.
                if(i == 0) {
                  data.BannerView.LoadAd(data.Request);
                }
                data.BannerView.Hide();
            }
            _AdmobData[0].BannerView.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) => {
                // Only failures whose message contains "fill" start a load of slot 1; any other
                // failure of slot 0 leaves slot 1 idle.
                if(args.Message.IndexOf ("fill") >= 0) {
                  _AdmobData[1].IsLoaded = false;
                  _AdmobData[1].BannerView.LoadAd(_AdmobData[1].Request);
                  _AdmobData[1].BannerView.Hide();
                }
            };
            _AdmobData[1].BannerView.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) => {
                _ErrorCount++;
                if (_ErrorCount < 5) {
                  _AdmobData[1].BannerView.LoadAd(_AdmobData[1].Request);
                } else {
                  _AdmobData[1].BannerView.Hide();
                }
            };
            _IsShow = false;
            CreateTexture();
        }
        public void ShowBase()
        {
            Setup();
            // The count is reset so slot 1 gets fresh retries, and any earlier wait is stopped so
            // two coroutines cannot both show a banner.
            _ErrorCount = 0;
            _IsShow = true;
            if(_CoShow != null) {
                StopCoroutine (_CoShow);
                _CoShow = null;
            }
            // FirstOrDefault follows array order, so slot 0 is shown whenever it is loaded, even
            // if slot 1 is loaded too.
            if(_AdmobData.Any (x => x.IsLoaded)) {
                _AdmobData.FirstOrDefault (x => x.IsLoaded)?.Show();
            } else {
                _CoShow = StartCoroutine (WaitShow ());
            }
        }
        /// <summary>
        /// Polls once per frame until a slot loads, unless HideBase or a later ShowBase stops it
        /// first.
        /// </summary>
        private IEnumerator WaitShow() {
            while(!_AdmobData.Any (x => x.IsLoaded)) { yield return null; }
            _AdmobData.FirstOrDefault (x => x.IsLoaded)?.Show();
        }
        public void HideBase()
        {
            _IsShow = false;
            if(_CoShow != null) {
                StopCoroutine (_CoShow);
                _CoShow = null;
            }
            _AdmobData.Where (x => x.IsShow).ToList().ForEach (x => x.Hide());
            // Slot 0 is reloaded so the next ShowBase can find it ready. Slot 1 is left hidden and
            // unloaded until slot 0 fails again with a fill message.
            _AdmobData[0].BannerView?.LoadAd(_AdmobData[0].Request);
        }
        private Texture2D _Texture;
        private Rect _TextureRect;
        /// <summary>
        /// Centres the width on the screen. offset gives y from the height, and y is 0 without it.
        /// </summary>
        protected void CreateTexture(int width, int height, Func<int, int> offset = null) {
            // For example, with a screen 1080 wide and a width of 300, x = 390. The offset
            // function receives the height, so a caller can place y relative to the bottom edge.
            int x = (Screen.width - width) / 2;
            int y = offset != null ? offset(height) : 0;
            CreateTexture(x, y, width, height);
        }
        private void CreateTexture(int x, int y, int width, int height) {
            _Texture = new Texture2D(width, height);
            _TextureRect = new Rect(x, y, width, height);
        }
        public void OnGUI()
        {
            if(_IsShow) {
                GUI.DrawTexture(_TextureRect, _Texture);
            }
        }
    }
}
