/*
 * Component contract that accepts a 2D starting velocity for an exploding airplane.
 */
using JalneRel;
using UnityEngine;
namespace Assets.Code.GGJ2017.Presenters
{
    public interface IExplodeAirplanePresenter : IComponent
    {
        void SetInitialVelocity(Vector2 velocity);
    }
}
