/*
 * Provides screen helpers for placing ads. They scale values from a 1080x1920 reference to the
 * current screen and convert pixels to native units. They also recognise a few fixed screen sizes
 * and tall aspect ratios. The density and the screen scale are read from the plugin once and then
 * cached.
 */
using UnityEngine;

namespace UnityGame.Ad
{
  public class AdUtility
  {
    public const float SafeAreaMarginHeader = 132;
    public const float SafeAreaMarginFooter = 102;
    public static int ScalingWidth(int w)
    {
      // Maps a value from a 1080-wide reference to the current width. For example, on a screen 720
      // wide, 540 becomes 360.
      var width = Screen.width / 1080f;
      return (int)(width * w);
    }
    public static int ScalingHeight(int h)
    {
      var height = Screen.height / 1920f;
      return (int)(height * h);
    }
    public static int GetNativeWidth()
    {
      return (int)(Screen.width / GetDensity ());
    }
    public static int GetNativeHeight()
    {
      return (int)(Screen.height / GetDensity ());
    }
    public static float ScalingAspect() {
      // 0.5625 is the 1080/1920 reference ratio, so the result is above 1 for a screen wider than
      // the reference. ScalingAspect2 returns the inverse.
      float aspect = 0.5625f;
      float currentAspect = (float)Screen.width / Screen.height;
      return currentAspect / aspect;
    }
    public static float ScalingAspect2() {
      float aspect = 0.5625f;
      float currentAspect = (float)Screen.width / Screen.height;
      return aspect / currentAspect;
    }
    private static float? _Density;
    public static float GetDensity()
    {
      // The plugin is queried on the first call only, and later calls return the cached value.
      if (!_Density.HasValue) {
        _Density = Plugins.GetDensity ();
      }
      return (float)_Density;
    }
    private static float? _ScreenScale;
    public static float GetScreenScale()
    {
      if (!_ScreenScale.HasValue) {
        _ScreenScale = Plugins.GetScreenScale ();
      }
      return (float)_ScreenScale;
    }
    public static bool IsIphone5() {
      return Screen.width == 640 && Screen.height == 1136;
    }
    public static bool IsIphone4()
    {
      return Screen.width == 640 && Screen.height == 960;
    }
    public static bool IsVerticallyLong()
    {
      // A ratio of width to height at or below 0.5 counts as tall. For example, 1080x2160 gives
      // exactly 0.5, which is true.
      return (float)Screen.width / Screen.height <= 0.5f;
    }
  }
}
