using ModestTree;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Effects
{
    /// <summary>
    /// Binds only a 2D transform, so an exploding airplane effect gets a position and nothing else.
    /// </summary>
    public class ExplodingAirplaneEffect : Effect<ExplodingAirplaneEffect>
    {
        public override void InstallBindings()
        {
            Container.BindComponent<Transform2DComponent>(gameObject);
        }
    }
}
