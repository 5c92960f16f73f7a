/*
 * Exposes an observable stream of 2D collision data.
 */
using System;
using JalneRel;
using UniRx;
namespace JalneRel
{
    public interface ICollisionDetection2DComponent
    {
        /// <summary>
        /// The UniRx prefix is needed because both System and UniRx are imported, and both
        /// namespaces contain an IObservable type.
        /// </summary>
        UniRx.IObservable<CollisionData2D> Collision { get; }
    }
}
