/*
 * Runs the ad components on the project's engine and ad services, driving each frame by hand and
 * checking what those services record. Every ad service answers in a later frame, so each test
 * puts a counted number of Frames between calls and asserts. The constructor drains work left over
 * from the previous test and resets the shared static lists. Dispose destroys the test's
 * GameObject so that its components stop getting calls.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityGame.App;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnityGame.Ad.Tests
{
  // The ad classes keep static singletons, and AdUtility and Resolution keep the first density and
  // height they read, so the tests run one at a time on one dpi, with the game started on a
  // 1125 x 2436 screen, each on a new GameObject that it destroys at its end.
  public class AdTests : IDisposable
  {
    private const string Rectangle = "YOUR_RECTANGLE_AD_UNIT_ID";
    private const string RectangleFallback = "YOUR_RECTANGLE_FALLBACK_AD_UNIT_ID";
    private readonly GameObject _GameObject = new GameObject("Ads");

    public AdTests()
    {
      // Work queued in one frame runs in the next, and that work can queue more, so two frames
      // drain the load answers still pending from the previous test before they can fire into this
      // one.
      Frames(2);
      SetScreen(1125, 2436);
      // Resolution keeps the first height it reads, so reading it now fixes it at 2436 before any
      // test changes the screen.
      _ = UnityGame.Utility.Resolution.DefaultHeight;
      BannerView.Made.Clear();
      BannerView.Failures.Clear();
      AdstirVideoReward.NoFill.Clear();
      AdstirVideoReward.PlayerSkips = false;
    }

    public void Dispose()
    {
      // Destroy marks the GameObject and all its components, so Engine skips them from now on and
      // they compare equal to null; the next test's SoundManager then finds Instance null and
      // takes its place.
      UnityEngine.Object.Destroy(_GameObject);
    }

    private static void SetScreen(int width, int height)
    {
      Screen.width = width;
      Screen.height = height;
      Screen.dpi = 480;
      // The top inset is 102 px, and the bottom one is 234 − 102 = 132 px, as in the example.
      Screen.safeArea = new Rect(0, 102, width, height - 234);
    }

    private static void Frames(int count)
    {
      for (int i = 0; i < count; i++) {
        Engine.RunFrame();
      }
    }

    private static BannerView Shown()
    {
      // SingleOrDefault throws if two banners are visible at once, so every caller also checks
      // that at most one is.
      return BannerView.Made.SingleOrDefault(v => v.Visible);
    }

    private AudioSource AddVideoAndMusic()
    {
      var music = _GameObject.AddComponent<AudioSource>();
      music.Play();
      _GameObject.AddComponent<SoundManager>();
      _GameObject.AddComponent<AdVideoAdstire>();
      // The first frame runs Start on the new components; after ReqLoad, the second frame lets the
      // Adstir load answer.
      Frames(1);
      AdVideo.ReqLoad();
      Frames(1);
      return music;
    }

    private static Rect[] Drawn()
    {
      // Drawn is cleared and refilled in each frame's OnGUI, so one frame is run first to get
      // current positions.
      Frames(1);
      return GUI.Drawn.Select(d => d.position).ToArray();
    }

    private static BannerView View(string adUnitId)
    {
      return BannerView.Made.Single(v => v.AdUnitId == adUnitId);
    }

    [Fact]
    public void RectangleShowsAtTheBottomAndHides()
    {
      _GameObject.AddComponent<AdRectangle>();
      Frames(2);
      AdRectangle.Show();
      Assert.True(AdRectangle.IsShow);
      Assert.Equal(AdPosition.Bottom, Shown().Position);
      // A 300 px wide texture at x 412 sits centred on the 1125 px screen.
      Assert.Equal(new[] { new Rect(412, 2084, 300, 250) }, Drawn());
      AdRectangle.Hide();
      Assert.False(AdRectangle.IsShow);
      Assert.Null(Shown());
      Assert.Empty(Drawn());
    }

    [Fact]
    public void RectangleDoesNothingOnA640x960Screen()
    {
      SetScreen(640, 960);
      _GameObject.AddComponent<AdRectangle>();
      Frames(2);
      AdRectangle.Show();
      Frames(1);
      Assert.False(AdRectangle.IsShow);
      Assert.Null(Shown());
    }

    [Fact]
    public void PopupShowsAtItsOffsets()
    {
      _GameObject.AddComponent<AdRectanglePopup>();
      Frames(2);
      AdRectanglePopup.Show();
      Assert.Equal("YOUR_POPUP_RECTANGLE_AD_UNIT_ID", Shown().AdUnitId);
      // X and Y are in points, while the drawn texture's Rect is in pixels at a density of 3.
      Assert.Equal((37, 296), (Shown().X, Shown().Y));
      Assert.Equal(new[] { new Rect(412, 1522, 300, 250) }, Drawn());
      AdRectanglePopup.Hide();
      Assert.Null(Shown());
      Assert.Empty(Drawn());
    }

    [Fact]
    public void TexturesStandLowerOnScreensNotTallerThan1To2()
    {
      // 1920 / 1080 ≈ 1.78 is below 2, whereas 2436 / 1125 ≈ 2.17 counts as vertically long; x 390
      // = (1080 − 300) / 2.
      SetScreen(1080, 1920);
      _GameObject.AddComponent<AdRectangle>();
      _GameObject.AddComponent<AdRectanglePopup>();
      AdRectangle.Show();
      AdRectanglePopup.Show();
      Assert.Equal(new[] { new Rect(390, 1670, 300, 250), new Rect(390, 1130, 300, 250) }, Drawn());
    }

    [Fact]
    public void InterstitialLoadsShowsAndIsReplacedWhenClosed()
    {
      // Made is static, so clearing it makes the indexes below count only this test's ads.
      InterstitialAd.Made.Clear();
      _GameObject.AddComponent<AdInterstitial>();
      Frames(1);
      // The first ad's load has not answered yet, since it runs only in the next frame; the test
      // expects that ad to be destroyed and a second one made instead of a show.
      AdInterstitial.Show();
      Assert.Equal(2, InterstitialAd.Made.Count);
      Assert.True(InterstitialAd.Made[0].Destroyed);
      Frames(1);
      AdInterstitial.Show();
      Assert.Equal(new[] { false, true }, InterstitialAd.Made.Select(a => a.Shown));
      // The close fires in the first frame, and the replacement's load answers in the second.
      Frames(2);
      Assert.True(InterstitialAd.Made[1].Destroyed);
      Assert.True(InterstitialAd.Made[2].IsLoaded());
    }

    [Fact]
    public void UnityAdsComesFirstThenTapjoyThenNothing()
    {
      _GameObject.AddComponent<AdInterstitialUnityAds>();
      Tapjoy.Connect("YOUR_TAPJOY_SDK_KEY");
      Frames(2);
      AdInterstitialUnityAds.Show();
      Assert.Equal(new[] { "video" }, Advertisement.Shown);
      Advertisement.NoFill.Add("video");
      AdInterstitialUnityAds.Show();
      // The Tapjoy placement's content is used up by the first show, so this call shows nothing.
      AdInterstitialUnityAds.Show();
      var placement = Assert.Single(TJPlacement.Shown);
      Assert.Single(Advertisement.Shown);
      // The dismiss fires in the first frame, and the test expects the new content request to be
      // answered in the second.
      Frames(2);
      Assert.True(placement.IsContentReady());
    }

    [Fact]
    public void UtilityMeasuresTheScreen()
    {
      Assert.Equal((562, 1370), (AdUtility.ScalingWidth(540), AdUtility.ScalingHeight(1080)));
      // 1125 / 3 = 375 and 2436 / 3 = 812, with the density 480 / 160 = 3.
      Assert.Equal((375, 812), (AdUtility.GetNativeWidth(), AdUtility.GetNativeHeight()));
      Assert.Equal(3f, AdUtility.GetScreenScale());
      Assert.True(AdUtility.IsVerticallyLong());
      Assert.Equal(0.8210, AdUtility.ScalingAspect(), 3);
      Assert.Equal(1.2180, AdUtility.ScalingAspect2(), 3);
      SetScreen(1080, 1920);
      Assert.False(AdUtility.IsVerticallyLong());
      SetScreen(640, 1136);
      Assert.True(AdUtility.IsIphone5());
      Assert.False(AdUtility.IsIphone4());
    }

    [Fact]
    public void NoFillLoadsTheFallbackAndOtherErrorsLoadNothing()
    {
      BannerView.Failures[Rectangle] = "No fill";
      // A message other than "No fill" is expected to leave the popup's fallback unloaded (Loads
      // 0), while "No fill" on the rectangle brings up its fallback.
      BannerView.Failures["YOUR_POPUP_RECTANGLE_AD_UNIT_ID"] = "Internal error";
      _GameObject.AddComponent<AdRectangle>();
      _GameObject.AddComponent<AdRectanglePopup>();
      Frames(3);
      AdRectangle.Show();
      Assert.Equal(RectangleFallback, Shown().AdUnitId);
      Assert.Equal(0, View("YOUR_POPUP_RECTANGLE_FALLBACK_AD_UNIT_ID").Loads);
    }

    [Fact]
    public void FallbackFailuresRetryFourTimes()
    {
      BannerView.Failures[Rectangle] = "No fill";
      BannerView.Failures[RectangleFallback] = "No fill";
      _GameObject.AddComponent<AdRectangle>();
      AdRectangle.Show();
      Frames(10);
      // Five loads are the first one plus four retries; ten frames leave room for each to answer.
      Assert.Equal(5, View(RectangleFallback).Loads);
      Assert.Null(Shown());
    }

    [Fact]
    public void ShowWaitsForALoadAndHideLoadsAgain()
    {
      _GameObject.AddComponent<AdRectangle>();
      AdRectangle.Show();
      // The load is queued during this frame and answers only in the next, so nothing is visible
      // yet.
      Frames(1);
      Assert.Null(Shown());
      Frames(1);
      Assert.Equal(Rectangle, Shown().AdUnitId);
      AdRectangle.Hide();
      // Hide is expected to start a fresh load, which the next Show waits for.
      Assert.Equal(2, View(Rectangle).Loads);
      AdRectangle.Show();
      Assert.Null(Shown());
      Frames(2);
      Assert.Equal(Rectangle, Shown().AdUnitId);
    }

    [Fact]
    public void WatchedVideoPausesTheMusicAndRewardsOnce()
    {
      var music = AddVideoAndMusic();
      Assert.True(AdVideo.IsLoaded);
      int rewards = 0;
      AdVideo.Show(() => rewards++);
      // OnStart fires inside Show, so the music pauses at once.
      Assert.False(music.isPlaying);
      Frames(1);
      Assert.Equal(1, rewards);
      Assert.True(music.isPlaying);
      Frames(1);
      Assert.Equal(1, rewards);
      // A second frame brings no second reward, and the ad is loaded again.
      Assert.True(AdVideo.IsLoaded);
    }

    [Fact]
    public void UnfilledUnloadedOrSkippedVideoGivesNoReward()
    {
      // No fill for spot 1 makes the load fail, so Show finds nothing to play and the music keeps
      // playing.
      AdstirVideoReward.NoFill.Add(1);
      var music = AddVideoAndMusic();
      Assert.False(AdVideo.IsLoaded);
      int rewards = 0;
      AdVideo.Show(() => rewards++);
      Assert.True(music.isPlaying);
      AdstirVideoReward.NoFill.Clear();
      AdVideo.ReqLoad();
      Frames(1);
      AdstirVideoReward.PlayerSkips = true;
      AdVideo.Show(() => rewards++);
      Assert.False(music.isPlaying);
      Frames(1);
      // Skipping fires OnCancel in place of OnComplete. The used video is not reloaded within one
      // frame; the watched test needs two frames to see IsLoaded again.
      Assert.False(AdVideo.IsLoaded);
      Assert.Equal(0, rewards);
      Assert.True(music.isPlaying);
    }
  }
}
