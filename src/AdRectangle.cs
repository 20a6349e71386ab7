/*
 * Places a medium rectangle banner at the bottom of the screen, with a placeholder texture drawn
 * in the same spot. Show and Hide are static wrappers around the single instance. Both do nothing
 * on a 640x960 screen.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace UnityGame.Ad
{
  public class AdRectangle : AdBase
  {
    private static AdBase _Instance = null;
    protected override AdBase GetInstance() { return _Instance; }
    protected override void SetInstance(AdBase instance) { _Instance = instance; }
    protected override string GetId() { return "YOUR_RECTANGLE_AD_UNIT_ID"; }
    protected override string GetId2() { return "YOUR_RECTANGLE_FALLBACK_AD_UNIT_ID"; }
    protected override AdSize GetSize() { return AdSize.MediumRectangle; }
    protected override bool IsOffset() { return false; }
    protected override AdPosition GetPosition() { return AdPosition.Bottom; }
    protected override int OffsetX() { return 0; }
    protected override int OffsetY() { return 0; }

    public static void Show()
    {
      // On a 640 by 960 screen both Show and Hide return at once, so the banner is never shown
      // there.
      if(AdUtility.IsIphone4()) {
        return;
      }
      _Instance?.ShowBase ();
    }

    public static void Hide()
    {
      if(AdUtility.IsIphone4()) {
        return;
      }
      _Instance?.HideBase ();
    }

    public static bool IsShow { get { return _Instance != null ? _Instance.IsShow : false; } }

    protected override void CreateTexture () {
      // The placeholder sits at the bottom, raised by the footer margin on tall screens. For
      // example, on 1080x2340 the ratio 0.46 counts as tall, so y = 2340 - 250 - 102 = 1988.
      CreateTexture(AdSize.MediumRectangle.Width, AdSize.MediumRectangle.Height, h => {
        var offsetY = 0;
        if(AdUtility.IsVerticallyLong()) {
          offsetY = (int)AdUtility.SafeAreaMarginFooter;
        }
        return Screen.height - h - offsetY;
      });
    }
  }
}
