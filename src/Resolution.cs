using UnityEngine;

namespace UnityGame.Utility
{
  public static class Resolution
  {
    private static float? _DefaultHeight;
    /// <summary>
    /// The screen height in pixels when the game started. It is read on the first call and kept.
    /// </summary>
    public static float DefaultHeight
    {
      get
      {
        if (!_DefaultHeight.HasValue) {
          _DefaultHeight = Screen.height;
        }
        return (float)_DefaultHeight;
      }
    }
  }
}
