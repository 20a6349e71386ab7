// Stand-in for the Adstir plug-in's rewarded video (global namespace, as the plug-in's classes
// are), an ad service: a plain stand-in that serves no videos. A load answers in a later frame;
// a shown video starts at once and ends in the next frame, watched to the end unless PlayerSkips.
using System;
using System.Collections.Generic;
using UnityEngine;

// The stand-in serves no videos, so it keeps no ids.
public static class AdstirVideoAds
{
  public static void SetMediaUserID(string mediaUserId) { }

  public static void Init(string mediaId, int[] spots) { }
}

public static class AdstirVideoReward
{
  public static Action<int> OnLoad, OnFailToLoad, OnStart, OnComplete, OnCancel, OnClose;
  public static readonly HashSet<int> NoFill = new HashSet<int>();
  public static bool PlayerSkips;
  private static readonly HashSet<int> _Loaded = new HashSet<int>();

  public static void Load(int spot)
  {
    Engine.Later(() => {
      if (NoFill.Contains(spot)) {
        OnFailToLoad?.Invoke(spot);
      } else {
        _Loaded.Add(spot);
        OnLoad?.Invoke(spot);
      }
    });
  }

  public static bool CanShow(int spot) { return _Loaded.Contains(spot); }

  /// <summary>The video is used up.</summary>
  public static void Show(int spot)
  {
    _Loaded.Remove(spot);
    OnStart?.Invoke(spot);
    Engine.Later(() => {
      (PlayerSkips ? OnCancel : OnComplete)?.Invoke(spot);
      OnClose?.Invoke(spot);
    });
  }
}
