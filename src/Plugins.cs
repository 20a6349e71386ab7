using UnityEngine;

namespace UnityGame
{
  /// <summary>
  /// The game's bridge to the device.
  /// </summary>
  public static class Plugins
  {
    /// <summary>
    /// Pixels per density-independent point: 3 at 480 dpi.
    /// </summary>
    public static float GetDensity()
    {
      return Screen.dpi / 160;
    }
    /// <summary>
    /// The scale from points to pixels, which on these screens is the density.
    /// </summary>
    public static float GetScreenScale()
    {
      return GetDensity();
    }
  }
}
