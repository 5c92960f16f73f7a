/*
 * Mirrors the transform's 2D position, z rotation and x-y scale as writable reactive properties,
 * synced both ways.
 */
using System;
using UnityEngine;
using Zenject;
using UniRx;

namespace JalneRel
{
  public class Transform2DComponent : ComponentBase, ITransform2DComponent
  {
    public IReactiveProperty<Vector2> Position { get; private set; }
    public IReactiveProperty<float> Rotation { get; private set; }
    public IReactiveProperty<Vector2> Scale { get; private set; }

    [Inject]
    public void Setup()
    {
      Position = AddSubscription(transform.ObserveEveryValueChanged(t => t.position.GetXY(), FrameCountType.FixedUpdate)
        .ToWritableReactiveProperty());

      // Only values that differ from the transform are written back, so values read from it are
      // not echoed; a Vector2 becomes a Vector3 with z set to zero.
      Position.TakeUntilDestroy(this)
        .Where(pos => pos != transform.position.GetXY())
        .Subscribe(pos => transform.position = pos);

      Rotation = AddSubscription(transform.ObserveEveryValueChanged(t => t.rotation.eulerAngles.z, FrameCountType.FixedUpdate)
        .ToWritableReactiveProperty());

      // Quaternion.Euler(0, 0, rot) also zeroes any x and y rotation.
      Rotation.TakeUntilDestroy(this)
        .Where(rot => rot != transform.rotation.eulerAngles.z)
        .Subscribe(rot => transform.rotation = Quaternion.Euler(0, 0, rot));

      Scale = AddSubscription(transform.ObserveEveryValueChanged(t => t.localScale.GetXY(), FrameCountType.FixedUpdate)
        .ToWritableReactiveProperty());

      // Only x and y change; the current z scale is kept.
      Scale.TakeUntilDestroy(this)
        .Where(scale => scale != transform.localScale.GetXY())
        .Subscribe(scale => transform.localScale = new Vector3(scale.x, scale.y, transform.localScale.z));
    }
  }
}
