/*
 * Mirrors the transform's world position, world rotation and local scale as writable reactive
 * properties, synced both ways.
 */
using System;
using UnityEngine;
using Zenject;
using UniRx;

namespace JalneRel
{
  public class TransformComponent : ComponentBase, ITransformComponent
  {
    public IReactiveProperty<Vector3> Position { get; private set; }
    public IReactiveProperty<Quaternion> Rotation { get; private set; }
    public IReactiveProperty<Vector3> Scale { get; private set; }

    [Inject]
    public void Setup()
    {
      // The transform is sampled on FixedUpdate, so changes made elsewhere reach the property at
      // that rate.
      Position = AddSubscription(transform.ObserveEveryValueChanged(t => t.position, FrameCountType.FixedUpdate)
        .ToWritableReactiveProperty());

      // Only values differing from the transform are written, which keeps values read from it from
      // being written straight back; the write-back ends when this object is destroyed.
      Position.TakeUntilDestroy(this)
        .Where(pos => pos != transform.position)
        .Subscribe(pos => transform.position = pos);

      Rotation = AddSubscription(transform.ObserveEveryValueChanged(t => t.rotation, FrameCountType.FixedUpdate)
        .ToWritableReactiveProperty());

      Rotation.TakeUntilDestroy(this)
        .Where(rot => rot != transform.rotation)
        .Subscribe(rot => transform.rotation = rot);

      Scale = AddSubscription(transform.ObserveEveryValueChanged(t => t.localScale, FrameCountType.FixedUpdate)
        .ToWritableReactiveProperty());

      Scale.TakeUntilDestroy(this)
        .Where(scale => scale != transform.localScale)
        .Subscribe(scale => transform.localScale = scale);
    }
  }
}
