/*
 * Destroys an entity once its renderer goes from visible to invisible.
 */
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class DestroyWhenOffscreenControl : SubscriberBase
    {
        [Inject]
        public void Setup(IRendererComponent rendererComponent, IEntity entity)
        {
            rendererComponent.IsVisible
                .TakeUntil(entity)
                .Pairwise((b1, b2) => b1 && !b2)
                .Where(b => b)
                .Subscribe(_ =>
                {
                    entity.Destroy();
                });
        }
    }
}
