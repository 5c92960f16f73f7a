/*
 * Extension methods that register services, models, controls, components, entity and effect pools,
 * enum-keyed factories, command subjects and configurations with a Zenject container, and build
 * parameterless delegates whose arguments come from the container. Each TryToInject overload turns
 * its extra arguments into a TypeValuePair list and passes it to the list overload. That overload
 * resolves every delegate parameter once, up front, taking it first from the extra arguments and
 * otherwise from the container. If any parameter ends up null, no delegate is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public static class DiContainerExtensions {
  /// <summary>
  /// Binds only the interfaces TService implements, not the concrete type, so callers must resolve
  /// it through an interface; NonLazy creates the single instance when the container starts.
  /// </summary>
  public static void BindService<TService>(this DiContainer container, params object[] arguments) {
    container.BindAllInterfaces<TService>().To<TService>().AsSingle().WithArguments(arguments).NonLazy();
  }

  public static void BindModel<TModel>(this DiContainer container) where TModel : JalneRel.IModel {
    container.BindAllInterfacesAndSelf<TModel>().To<TModel>().AsSingle().NonLazy();
  }

  /// <summary>
  /// Each entity is built from the prefab in its own subcontainer, under a scene object named by
  /// group, and the factory's Guid argument is what the entity's injected Id receives; the pool is
  /// bound beside it as one instance.
  /// </summary>
  public static void BindEntity<TEntity>(this DiContainer container, GameObject prefab, string group) where TEntity : JalneRel.Entity<TEntity> {
    container.BindFactory<Guid, TEntity, JalneRel.Entity<TEntity>.Factory>().FromSubContainerResolve().ByPrefab<TEntity>(prefab).UnderGameObjectGroup(group);
    container.BindAllInterfacesAndSelf<JalneRel.Entity<TEntity>.Pool>().To<JalneRel.Entity<TEntity>.Pool>().AsSingle().NonLazy();
  }

  public static void BindEffect<TEffect>(this DiContainer container, GameObject prefab, string group) where TEffect : JalneRel.Effect<TEffect> {
    container.BindFactory<TEffect, JalneRel.Effect<TEffect>.Factory>().FromSubContainerResolve().ByPrefab(prefab).UnderGameObjectGroup(group);
    container.BindAllInterfacesAndSelf<JalneRel.Effect<TEffect>.Pool>().To<JalneRel.Effect<TEffect>.Pool>().AsSingle().NonLazy();
  }

  public static void BindControl<T>(this DiContainer container, params object[] arguments) {
    container.BindAllInterfacesAndSelf<T>().To<T>().AsSingle().WithArguments(arguments).NonLazy();
  }

  public static void BindComponent<TComponent>(this DiContainer container, GameObject gameObject) where TComponent : JalneRel.IComponent {
    container.BindAllInterfaces<TComponent>().To<TComponent>().FromComponent(gameObject).AsSingle().NonLazy();
  }

  /// <summary>
  /// Binds the pool alone; the pool injects Entity&lt;TEntity&gt;.Factory without Optional, so that
  /// factory must also be bound for the pool to resolve.
  /// </summary>
  public static void BindEntityPool<TEntity>(this DiContainer container) where TEntity : JalneRel.Entity<TEntity> {
    container.BindAllInterfacesAndSelf<JalneRel.Entity<TEntity>.Pool>().To<JalneRel.Entity<TEntity>.Pool>().AsSingle().NonLazy();
  }

  public static void BindEffectPool<TEffect>(this DiContainer container) where TEffect : JalneRel.Effect<TEffect> {
    container.BindAllInterfacesAndSelf<JalneRel.Effect<TEffect>.Pool>().To<JalneRel.Effect<TEffect>.Pool>().AsSingle().NonLazy();
  }

  public static void BindEnumFactory<TEnum, TInterface>(this DiContainer container) where TEnum : struct, IComparable, IFormattable, IConvertible {
    container.Bind<JalneRel.IEnumFactory<TEnum, TInterface>>().To<JalneRel.EnumFactory<TEnum, TInterface>>().AsSingle().NonLazy();
    // Binds TInterface to every type deriving from it, so the List<TInterface> the EnumFactory
    // constructor asks for holds one instance of each.
    container.Bind<TInterface>().To(bind => { bind.AllTypes().DerivingFrom<TInterface>(); });
  }

  public static void BindCommand<TCommand>(this DiContainer container) {
    // Both contracts map to one Subject, so values pushed through IObserver<TCommand> reach every
    // subscriber of IObservable<TCommand>.
    container.Bind(typeof(UniRx.IObservable<TCommand>), typeof(UniRx.IObserver<TCommand>)).To<UniRx.Subject<TCommand>>().AsSingle();
  }

  public static void BindConfiguration<TConfiguration>(this DiContainer container) {
    container.Bind<TConfiguration>().FromResolveGetter<JalneRel.IConfigurationContainer<TConfiguration>>(configContainer => configContainer.Configuration).AsSingle();
  }

  public static Action TryToInjectActionDelegate(this DiContainer container, Delegate action, params object[] extraArgs) {
    return TryToInjectActionDelegate(container, action, Zenject.InjectUtil.CreateArgList(extraArgs));
  }

  public static Action TryToInjectActionDelegate(this DiContainer container, Delegate action, IEnumerable<object> extraArgs) {
    return TryToInjectActionDelegate(container, action, Zenject.InjectUtil.CreateArgList(extraArgs));
  }
  
  public static Action TryToInjectActionDelegate(this DiContainer container, Delegate action, List<TypeValuePair> extraArgs) {  
    // Parameters are resolved now, not when the returned delegate runs, and every call reuses this
    // same array.
    object[] parameters = container.ResolveDelegateParameters(action, extraArgs);

    // A parameter that is neither in extraArgs nor bound in the container comes back null, and
    // then the caller gets null instead of a delegate.
    if (parameters.Any(p => p == null)) {
      return null;
    }

    return () => action.DynamicInvoke(parameters);
  }
  
  public static Func<TResult> TryToInjectFuncDelegate<TResult>(this DiContainer container, Delegate function, params object[] extraArgs) {
    return TryToInjectFuncDelegate<TResult>(container, function, Zenject.InjectUtil.CreateArgList(extraArgs));
  }

  public static Func<TResult> TryToInjectFuncDelegate<TResult>(this DiContainer container, Delegate function, IEnumerable<object> extraArgs) {
    return TryToInjectFuncDelegate<TResult>(container, function, Zenject.InjectUtil.CreateArgList(extraArgs));
  }
  
  public static Func<TResult> TryToInjectFuncDelegate<TResult>(this DiContainer container, Delegate function, List<TypeValuePair> extraArgs) {    
    if (function.Method.ReturnType == null) {
      throw new InvalidOperationException("Delegate is not a Func");
    }
    
    // The match is exact: a method returning string, requested with TResult set to object, is
    // rejected here.
    if (function.Method.ReturnType != typeof(TResult)) {
      throw new InvalidOperationException($"Delegate return type {function.Method.ReturnType.Name} is not expected type {typeof(TResult).Name}");
    }
    
    object[] parameters = container.ResolveDelegateParameters(function, extraArgs);

    if (parameters.Any(p => p == null)) {
      return null;
    }

    return () => (TResult) function.DynamicInvoke(parameters);
  }

  private static object[] ResolveDelegateParameters(this DiContainer container, Delegate @delegate, List<TypeValuePair> extraArgs) {
    return @delegate.Method.GetParameters().Select(methodParam => methodParam.ParameterType.ResolveFromContainerOrArgs(container, extraArgs)).ToArray();
  }
  
  private static object ResolveFromContainerOrArgs(this Type resolveType, DiContainer container, List<TypeValuePair> extraArgs) {
    object value;

    // A matching extra argument is taken out of the list, so two parameters of one type use two
    // extra arguments in turn; otherwise TryResolve gives null when the type is not bound.
    if (!Zenject.InjectUtil.PopValueWithType(extraArgs, resolveType, out value)) {
      value = container.TryResolve(resolveType);
    }

    return value;
  }
}
