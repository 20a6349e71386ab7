/*
 * Places a medium rectangle banner at a fixed offset measured up from the screen's lower part, for
 * use in a popup. The banner position is computed in density-independent units through OffsetX and
 * OffsetY. The placeholder texture uses the same Offset in screen pixels. Static Show and Hide
 * forward to the single instance.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace UnityGame.Ad
{
  public class AdRectanglePopup : AdBase
  {
    private const int Offset = 540;
    private static AdBase _Instance = null;
    protected override AdBase GetInstance() { return _Instance; }
    protected override void SetInstance(AdBase instance) { _Instance = instance; }
    protected override string GetId() { return "YOUR_POPUP_RECTANGLE_AD_UNIT_ID"; }
    protected override string GetId2() { return "YOUR_POPUP_RECTANGLE_FALLBACK_AD_UNIT_ID"; }
    protected override AdSize GetSize() { return AdSize.MediumRectangle; }
    protected override bool IsOffset() { return true; }
    protected override AdPosition GetPosition() { return AdPosition.Center; }
    protected override int OffsetX() {
      // Centres the banner horizontally in native units. For example, a native width of 360 gives
      // 180 - 150 = 30.
      return AdUtility.GetNativeWidth () / 2 - AdSize.MediumRectangle.Width / 2;
    }
    protected override int OffsetY() {
      float density = AdUtility.GetDensity ();
      int h = 0;
      if(AdUtility.IsVerticallyLong()) {
        var headerMargin = 0;
        // The header margin is added only when the area outside the safe area is at least 132
        // pixels tall.
        if(Screen.height - Screen.safeArea.height >= AdUtility.SafeAreaMarginHeader) {
          headerMargin = (int)AdUtility.SafeAreaMarginHeader;
        }
        h = AdUtility.ScalingWidth (Offset) + (int)AdUtility.SafeAreaMarginFooter + headerMargin;
      } else {
        h = AdUtility.ScalingHeight (Offset);
      }
      // The pixel distance above DefaultHeight is divided by density, and the rectangle height is
      // subtracted so that the banner's bottom edge lands h pixels above DefaultHeight.
      return (int)(((int)UnityGame.Utility.Resolution.DefaultHeight - h) / density - AdSize.MediumRectangle.Height);
    }

    public static void Show()
    {
      _Instance?.ShowBase ();
    }

    public static void Hide()
    {
      _Instance?.HideBase ();
    }

    protected override void CreateTexture () {
      // On a 1080x1920 screen, which is not tall, ScalingHeight(540) = 540, so y = 1920 - 250 -
      // 540 = 1130.
      CreateTexture(AdSize.MediumRectangle.Width, AdSize.MediumRectangle.Height, h => {
        var offsetY = 0;
        if(AdUtility.IsVerticallyLong()) {
          offsetY = AdUtility.ScalingWidth (Offset) + (int)AdUtility.SafeAreaMarginFooter;
        } else {
          offsetY = AdUtility.ScalingHeight (Offset);
        }
        return Screen.height - h - offsetY;
      });
    }
  }
}
