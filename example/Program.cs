/*
 * Plays one short session against the ad components and prints each outcome. Each ad service
 * answers a call only in a later frame, so Main puts Frames between the calls. Banner runs two
 * frames before it reads which banner is visible and where its texture was drawn.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityGame.Ad;
using UnityGame.App;

namespace UnityGame.Example
{
  /// <summary>
  /// Does the engine's part (a tall phone screen, the GameObject with the game's components, the
  /// frames) and calls the ad API as the game's screens do, printing what a player would see.
  /// </summary>
  public static class Program
  {
    public static void Main()
    {
      Screen.width = 1125;
      Screen.height = 2436;
      Screen.dpi = 480;
      // 480 dpi gives a density of 3, so the screen is 375 x 812 points; the safe area leaves 102
      // px at the top and 132 px at the bottom.
      Screen.safeArea = new Rect(0, 102, 1125, 2202);
      // The popup's first ad unit has no fill, so it shows its fallback.
      BannerView.Failures["YOUR_POPUP_RECTANGLE_AD_UNIT_ID"] = "No fill";

      var ads = new GameObject("Ads");
      var music = ads.AddComponent<AudioSource>();
      music.Play();
      ads.AddComponent<SoundManager>();
      ads.AddComponent<AdRectangle>();
      ads.AddComponent<AdRectanglePopup>();
      ads.AddComponent<AdInterstitial>();
      ads.AddComponent<AdInterstitialUnityAds>();
      ads.AddComponent<AdVideoAdstire>();
      Tapjoy.Connect("YOUR_TAPJOY_SDK_KEY");
      // AddComponent has already run each Awake, and the first frame runs Start. Work queued
      // during a frame runs at the end of the next one, so three frames leave room for a failed
      // load and then its fallback.
      Frames(3);
      Music("at the start", music);

      AdRectangle.Show();
      Banner("AdRectangle.Show");
      AdRectangle.Hide();
      Banner("AdRectangle.Hide");
      AdRectanglePopup.Show();
      Banner("AdRectanglePopup.Show");
      AdRectanglePopup.Hide();
      Banner("AdRectanglePopup.Hide");

      AdInterstitial.Show();
      // Lets the queued close of the shown interstitial fire, so the count below can include it.
      Frames(1);
      var interstitial = InterstitialAd.Made.Where(a => a.Shown).Select(a => a.AdUnitId).FirstOrDefault();
      Console.WriteLine($"AdInterstitial.Show: interstitial {interstitial ?? "none"}; closed by the player: {InterstitialAd.Made.Count(a => a.Destroyed)}");
      AdInterstitialUnityAds.Show();
      Console.WriteLine($"AdInterstitialUnityAds.Show: Unity Ads placement {Advertisement.Shown.LastOrDefault()}");
      Advertisement.NoFill.Add("video");
      AdInterstitialUnityAds.Show();
      // The video placement has no fill, so the same call now ends in a Tapjoy placement.
      Console.WriteLine($"AdInterstitialUnityAds.Show, Unity Ads without fill: Tapjoy placement {TJPlacement.Shown.LastOrDefault()?.Name}");
      Frames(1);

      AdVideo.ReqLoad();
      // An Adstir load answers only in the following frame, so IsLoaded is read after it.
      Frames(1);
      Console.WriteLine($"AdVideo.ReqLoad: loaded {AdVideo.IsLoaded}");
      AdVideo.Show(() => Console.WriteLine("AdVideo.Show: watched to the end, the reward callback runs"));
      Music("while the video plays", music);
      Frames(1);
      Music("after the video", music);
    }

    private static void Frames(int count)
    {
      for (int i = 0; i < count; i++) {
        Engine.RunFrame();
      }
    }

    private static void Banner(string call)
    {
      Frames(2);
      var view = BannerView.Made.FirstOrDefault(v => v.Visible);
      if (view == null) {
        Console.WriteLine($"{call}: no banner");
        return;
      }
      // GUI.Drawn is cleared each frame before OnGUI, so it holds only the last frame's drawing;
      // Single throws unless exactly one texture was drawn.
      var texture = GUI.Drawn.Single().position;
      // Position is set only by the BannerView constructor that takes a position; a banner made
      // with the other constructor prints its X and Y instead.
      Console.WriteLine($"{call}: banner {view.AdUnitId} at {view.Position?.ToString() ?? $"x {view.X}, y {view.Y} (points)"}"
        + $", its texture drawn at x {texture.x}, y {texture.y} ({texture.width} x {texture.height} px)");
    }

    private static void Music(string when, AudioSource music)
    {
      Console.WriteLine($"Music {when}: {(music.isPlaying ? "playing" : "paused")}");
    }
  }
}
