/*
 * Base MonoInstaller for effects with a reusable life cycle. Setup, run on injection or by
 * Activate, marks the state Active and opens a fresh Subject. Dispose, run directly or by
 * Deactivate, completes that Subject so subscribers learn the effect ended, then marks the state
 * Destroyed. Activate and Deactivate also toggle the GameObject, so a pool can reuse the same
 * object.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Zenject;

namespace JalneRel {
  /*
   * A non-generic base class for effects
   */

  public abstract class Effect : MonoInstaller, IInternalEffect {
    [Inject] public void Setup() {
      _internalEffectState.Value = JalneRel.EffectState.Active;
      _effectSubject             = new Subject<Unit>();
    }

    public void Dispose() {
      if (_effectSubject != null) {
        _effectSubject.OnCompleted();
        _effectSubject.Dispose();
        _effectSubject = null;
      }

      _internalEffectState.Value = JalneRel.EffectState.Destroyed;
    }

    private void OnDestroy() {
      _internalEffectState.Dispose();
    }

    public System.IDisposable Subscribe(UniRx.IObserver<Unit> observer) {
      // Subscribing works only between Setup and Dispose, while the Subject exists.
      return _effectSubject.Subscribe(observer);
    }

    public void Activate() {
      Setup();
      gameObject.SetActive(true);
    }

    public void Deactivate() {
      Dispose();
      gameObject.SetActive(false);
    }

    public System.Type Type {
      get { return GetType(); }
    }

    public IEnumerable<IModel> Models {
      // Resolves from this effect's own container, so the list holds the models bound for this
      // effect.
      get { return Container.Resolve<List<IModel>>(); }
    }

    public IReadOnlyReactiveProperty<EffectState> EffectState {
      get { return _internalEffectState; }
    }

    public abstract void Destroy();

    public InjectedAction InjectAction(Delegate action) {
      // Parameters come from this effect's container, and the wrapped action is null if any of
      // them cannot be resolved.
      var injectedAction = Container.TryToInjectActionDelegate(action);
      return new InjectedAction(injectedAction, this);
    }

    public InjectedFunc<TResult> InjectFunc<TResult>(Delegate function) {
      var func = Container.TryToInjectFuncDelegate<TResult>(function);
      return new InjectedFunc<TResult>(func, this);
    }

    #region Private Members
    private ReactiveProperty<EffectState> _internalEffectState = new ReactiveProperty<EffectState>(JalneRel.EffectState.Active);

    private Subject<Unit> _effectSubject;
    #endregion
  }
}
