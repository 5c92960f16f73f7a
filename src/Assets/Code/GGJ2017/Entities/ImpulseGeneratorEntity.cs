/*
 * Binds only InputToImpulseControl; the generator has no components or models of its own.
 */
using ModestTree;
using Zenject;
using JalneRel;
using Assets.Code.GGJ2017.Controls;

namespace Assets.Code.GGJ2017.Entities
{
    public class ImpulseGeneratorEntity : Entity<ImpulseGeneratorEntity>
    {
        public override void InstallBindings()
        {
            Container.BindControl<InputToImpulseControl>();
        }
    }
}
