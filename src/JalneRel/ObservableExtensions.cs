/*
 * Filtering operators for UniRx streams: null and not-null tests on items or on a selector's
 * current result, a test that a MonoBehaviour still exists, and true or false tests on bool
 * streams.
 */
using UniRx;
using UnityEngine;

namespace JalneRel {
  public static class ObservableExtensions {
    /// <summary>Where not null</summary>
    public static IObservable<T> WhereNotNull<T>(this IObservable<T> observable) {
      // ReferenceEquals ignores Unity's overloaded equality, so a destroyed Unity object still
      // passes, and for a value type T every item passes.
      return observable.Where(item => (!ReferenceEquals(item, null)));
    }

    public static IObservable<T> WhereNotNull<T, TSelector>(this IObservable<T> observable, System.Func<TSelector> selector) {
      // The selector is called for each item, and the item itself is not checked.
      return observable.Where(_ => !ReferenceEquals(selector(), null));
    }

    /// <summary>Where null</summary>
    public static IObservable<T> WhereNull<T>(this IObservable<T> observable) {
      return observable.Where(item => (ReferenceEquals(item, null)));
    }

    public static IObservable<T> WhereNull<T, TSelector>(this IObservable<T> observable, System.Func<TSelector> selector) {
      return observable.Where(_ => ReferenceEquals(selector(), null));
    }

    public static IObservable<T> WhereActive<T>(this IObservable<T> observable, MonoBehaviour behaviour) {
      // Unity's overloaded != makes this false once the behaviour is destroyed.
      return observable.Where(_ => behaviour != null);
    }

    /// <summary>Where is T[rue]</summary>
    public static IObservable<bool> WhereTrue(this IObservable<bool> observable) {
      return observable.Where(b => (b));
    }

    /// <summary>Where is F[alse]</summary>
    public static IObservable<bool> WhereFalse(this IObservable<bool> observable) {
      return observable.Where(b => (!b));
    }
  }
}
