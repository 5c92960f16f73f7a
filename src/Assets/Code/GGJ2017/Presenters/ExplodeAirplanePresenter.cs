using JalneRel;
using UnityEngine;
using Zenject;

namespace Assets.Code.GGJ2017.Presenters
{
    /// <summary>
    /// Sets the explosion effect's body moving.
    /// </summary>
    public class ExplodeAirplanePresenter : ComponentBase, IExplodeAirplanePresenter
    {
        private Rigidbody2D _rigidbody;

        [Inject]
        public void Setup()
        {
            _rigidbody = GetComponent<Rigidbody2D>();
        }

        public void SetInitialVelocity(Vector2 velocity)
        {
            _rigidbody.velocity = velocity;
        }
    }
}
