// Stand-in for the Tapjoy plug-in (TapjoyUnity), an ad service: a plain stand-in that serves no
// ads. Requested content is ready in a later frame, unless the placement is in NoFill; shown
// content is used up and dismissed by the player in the next frame. Shown lists what showed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
  public static class Tapjoy
  {
    public static bool IsConnected { get; private set; }

    // In the game the plug-in connects by itself; the host calls this in its place.
    public static void Connect(string sdkKey) { IsConnected = true; }
  }

  public class TJPlacement
  {
    public static readonly HashSet<string> NoFill = new HashSet<string>();
    public static readonly List<TJPlacement> Shown = new List<TJPlacement>();
    public static event Action<TJPlacement> OnContentDismiss;

    public readonly string Name;
    private bool _Content;

    private TJPlacement(string name) { Name = name; }

    public static TJPlacement CreatePlacement(string name) { return new TJPlacement(name); }

    public void RequestContent() { Engine.Later(() => _Content = !NoFill.Contains(Name)); }
    public bool IsContentAvailable() { return _Content; }
    public bool IsContentReady() { return _Content; }

    public void ShowContent()
    {
      _Content = false;
      Shown.Add(this);
      Engine.Later(() => OnContentDismiss?.Invoke(this));
    }
  }
}
