// Stand-in for UniRx (NuGet does not serve it): the two members the game's scripts call, handed on
// to System.Reactive.
using System;
using UnityEngine;

namespace UniRx
{
  public static class Observable
  {
    public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
    {
      return System.Reactive.Linq.Observable.Where(source, predicate);
    }
  }
}

namespace UniRx.Triggers
{
  public static class ObservableTriggerExtensions
  {
    /// <summary>Fires once a frame, in the Update step, while the component lives.</summary>
    public static IObservable<System.Reactive.Unit> UpdateAsObservable(this MonoBehaviour component)
    {
      return System.Reactive.Linq.Observable.FromEvent(h => component.Updated += h, h => component.Updated -= h);
    }
  }
}
