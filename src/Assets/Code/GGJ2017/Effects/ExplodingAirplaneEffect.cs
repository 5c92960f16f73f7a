using ModestTree;
using Zenject;
using JalneRel;
using Assets.Code.GGJ2017.Presenters;

namespace Assets.Code.GGJ2017.Effects
{
    /// <summary>
    /// Binds a 2D transform and a presenter, so an exploding airplane effect gets a position and a velocity.
    /// </summary>
    public class ExplodingAirplaneEffect : Effect<ExplodingAirplaneEffect>
    {
        public override void InstallBindings()
        {
            Container.BindComponent<Transform2DComponent>(gameObject);
            Container.BindComponent<ExplodeAirplanePresenter>(gameObject);
        }
    }
}
