// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: a plain stand-in that serves
// no ads. A placement is ready once initialized, unless it is in NoFill; Shown lists what showed.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
  public static class Advertisement
  {
    public static readonly HashSet<string> NoFill = new HashSet<string>();
    public static readonly List<string> Shown = new List<string>();
    private static string _GameId;

    public static void Initialize(string gameId) { _GameId = gameId; }

    public static bool IsReady(string placementId) { return _GameId != null && !NoFill.Contains(placementId); }

    public static void Show(string placementId) { Shown.Add(placementId); }
  }
}
