using UnityEngine;
using Zenject;
using UniRx;

namespace JalneRel
{
  /// <summary>
  /// Reports each 2D collision the object enters, with the entity of this object as its source.
  /// </summary>
  public class CollisionDetection2DComponent : ComponentBase, ICollisionDetection2DComponent
  {
    private IEntity _entity;
    private Subject<CollisionData2D> _collision;

    public UniRx.IObservable<CollisionData2D> Collision { get { return _collision; } }

    [Inject]
    public void Setup()
    {
      _entity = GetComponentInParent<Entity>();
      _collision = AddSubscription(new Subject<CollisionData2D>());
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
      if (_collision != null) _collision.OnNext(new CollisionData2D(_entity));
    }
  }
}
