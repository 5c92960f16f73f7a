/*
 * Base MonoInstaller for entities, with the same reusable life cycle as effects plus an injected
 * Guid Id and registration in the entity registry. Setup marks the state Active, opens a fresh
 * Subject and registers the entity. Dispose completes the Subject, ends the registration and marks
 * the state Destroyed. Activate and Deactivate repeat these steps and toggle the GameObject so a
 * pool can reuse it.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Zenject;

namespace JalneRel {
  /*
   * A non-generic base class for entities
   */

  public abstract class Entity : MonoInstaller, IInternalEntity {
    [Inject] public Guid Id { get; private set; }

    [Inject] private IEntityRegistryService _entityRegistry;

    [Inject] public void Setup() {
      _internalEntityState.Value = JalneRel.EntityState.Active;
      _entitySubject             = new Subject<Unit>();

      // The registration handle is kept so that Dispose can remove this entity from the registry.
      _entityRegistration        = _entityRegistry.Register(this);
    }

    public void Dispose() {
      if (_entitySubject != null) {
        _entitySubject.OnCompleted();
        _entitySubject.Dispose();
        _entitySubject = null;
      }

      if (_entityRegistration != null) {
        _entityRegistration.Dispose();
        // Nulling the handle makes a second Dispose, such as one from OnDestroy after Deactivate,
        // skip it.
        _entityRegistration = null;
      }

      _internalEntityState.Value = JalneRel.EntityState.Destroyed;
    }

    private void OnDestroy() {
      _internalEntityState.Dispose();
      // An entity whose object goes with its parent or the scene leaves the registry too; its
      // state, disposed first, sends no Destroyed for it.
      Dispose();
    }

    public System.IDisposable Subscribe(UniRx.IObserver<Unit> observer) {
      return _entitySubject.Subscribe(observer);
    }

    public void Activate(Guid newEntityId) {
      // The new Id is set before Setup, so the registry records the entity under it.
      Id = newEntityId;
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
      get { return Container.Resolve<List<IModel>>(); }
    }

    public IReadOnlyReactiveProperty<EntityState> EntityState {
      get { return _internalEntityState; }
    }

    public abstract void Destroy();

    public InjectedAction InjectAction(Delegate action) {
      var injectedAction = Container.TryToInjectActionDelegate(action);
      return new InjectedAction(injectedAction, this);
    }

    public InjectedFunc<TResult> InjectFunc<TResult>(Delegate function) {
      var func = Container.TryToInjectFuncDelegate<TResult>(function);
      return new InjectedFunc<TResult>(func, this);
    }

    #region Private Members
    private ReactiveProperty<EntityState> _internalEntityState = new ReactiveProperty<EntityState>(JalneRel.EntityState.Active);

    private Subject<Unit> _entitySubject;
    private IDisposable _entityRegistration;
    #endregion
  }
}
