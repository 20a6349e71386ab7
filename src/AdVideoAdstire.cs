/*
 * Implements rewarded video on Adstir with a single spot, 1. Setup initialises the SDK and routes
 * its callbacks to the AdVideo handlers.
 */
namespace UnityGame.Ad
{
  public class AdVideoAdstire : AdVideo {

    const int Spot = 1;
    const string MediaId = "YOUR_ADSTIR_MEDIA_ID";
    const string MediaUserId = "";

    protected override void Setup () {
      AdstirVideoAds.SetMediaUserID (MediaUserId);
      AdstirVideoAds.Init (MediaId, new int[] { Spot });
      // These assignments replace any handlers set earlier rather than adding to them.
      AdstirVideoReward.OnLoad = OnLoad;
      AdstirVideoReward.OnFailToLoad = OnFailToLoad;
      AdstirVideoReward.OnStart = OnStart;
      AdstirVideoReward.OnComplete = OnComplete;
      AdstirVideoReward.OnCancel = OnCancel;
      AdstirVideoReward.OnClose = OnClose;
    }

    protected override void Load () {
      AdstirVideoReward.Load (Spot);
    }

    protected override void Show () {
      // When CanShow is false, nothing plays, and the callback stored by AdVideo.Show stays
      // pending until a later completion and close.
      if (AdstirVideoReward.CanShow (Spot)) {
        AdstirVideoReward.Show (Spot);
      }
    }
  }
}
