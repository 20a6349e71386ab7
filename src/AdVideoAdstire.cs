using UnityEngine;
using UnityGame.App;

namespace UnityGame.Ad
{
  /// <summary>
  /// Network-specific subclass; the AdVideo base holds the load, completion and callback state.
  /// </summary>
  public class AdVideoAdstire : AdVideo {

    const int Spot = 1;
    const string MediaUserId = "";

    protected override void Setup () {
    }

    protected override void Load () {
    }

    protected override void Show () {
    }
  }
}
