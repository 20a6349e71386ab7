// Stand-in for the AdMob SDK (GoogleMobileAds.Api), an ad service: a plain stand-in that serves no
// ads. A load answers in a later frame: loaded, or failed with the message that Failures holds for
// its ad unit id ("No fill" for no fill). A shown interstitial is closed by the player in the next
// frame. Made and BannerView's Visible, Position, X and Y let a caller see what a player would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
  public class AdRequest
  {
    public class Builder
    {
      public AdRequest Build() { return new AdRequest(); }
    }
  }

  public class AdSize
  {
    public static readonly AdSize MediumRectangle = new AdSize(300, 250);
    public int Width { get; }
    public int Height { get; }

    public AdSize(int width, int height)
    {
      Width = width;
      Height = height;
    }
  }

  public enum AdPosition { Bottom, Center }

  public class AdFailedToLoadEventArgs : EventArgs
  {
    public string Message { get; set; }
  }

  public class BannerView
  {
    public static readonly List<BannerView> Made = new List<BannerView>();
    /// <summary>Ad unit ids whose loads fail, with the error message.</summary>
    public static readonly Dictionary<string, string> Failures = new Dictionary<string, string>();

    public readonly string AdUnitId;
    public readonly AdPosition? Position;
    public readonly int X, Y;
    public bool Visible { get; private set; } = true;
    public int Loads { get; private set; }
    public event EventHandler<EventArgs> OnAdLoaded;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    public BannerView(string adUnitId, AdSize adSize, AdPosition position) : this(adUnitId)
    {
      Position = position;
    }

    public BannerView(string adUnitId, AdSize adSize, int x, int y) : this(adUnitId)
    {
      X = x;
      Y = y;
    }

    private BannerView(string adUnitId)
    {
      AdUnitId = adUnitId;
      Made.Add(this);
    }

    public void LoadAd(AdRequest request)
    {
      Loads++;
      Engine.Later(() => {
        if (Failures.TryGetValue(AdUnitId, out var message)) {
          OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
        } else {
          OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
      });
    }

    public void Show() { Visible = true; }
    public void Hide() { Visible = false; }
  }

  public class InterstitialAd
  {
    public static readonly List<InterstitialAd> Made = new List<InterstitialAd>();

    public readonly string AdUnitId;
    public bool Shown { get; private set; }
    public bool Destroyed { get; private set; }
    private bool _Loaded;
    public event EventHandler<EventArgs> OnAdClosed;

    public InterstitialAd(string adUnitId)
    {
      AdUnitId = adUnitId;
      Made.Add(this);
    }

    public void LoadAd(AdRequest request) { Engine.Later(() => _Loaded = true); }
    public bool IsLoaded() { return _Loaded; }

    public void Show()
    {
      Shown = true;
      Engine.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
    }

    public void Destroy() { Destroyed = true; }
  }
}
